// Stand-in for Farseer Physics (no registry serves it): factories for bodies and joints.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Factories
{
    /// <summary>
    /// Makes static bodies in the world; callers set BodyType afterwards.
    /// </summary>
    public static class BodyFactory
    {
        /// <summary>One polygon fixture per (convex) piece.</summary>
        public static Body CreateCompoundPolygon(World world, List<Vertices> list, float density, Vector2 position)
        {
            Body body = new Body(world, position);
            foreach (Vertices vertices in list)
                body.CreateFixture(new PolygonShape(vertices, density));
            return body;
        }

        public static Body CreateCircle(World world, float radius, float density, Vector2 position)
        {
            Body body = new Body(world, position);
            body.CreateFixture(new CircleShape(radius, density));
            return body;
        }

        /// <summary>A rectangle of the full width and height, centred on the origin.</summary>
        public static Body CreateRectangle(World world, float width, float height, float density)
        {
            Body body = new Body(world, Vector2.Zero);
            body.CreateFixture(new PolygonShape(PolygonTools.CreateRectangle(width / 2, height / 2), density));
            return body;
        }
    }

    public static class JointFactory
    {
        /// <summary>Pins bodyAnchor (body coordinates) to worldAnchor and adds the joint to the world.</summary>
        public static FixedRevoluteJoint CreateFixedRevoluteJoint(World world, Body body, Vector2 bodyAnchor, Vector2 worldAnchor)
        {
            FixedRevoluteJoint joint = new FixedRevoluteJoint(body, bodyAnchor, worldAnchor);
            world.AddJoint(joint);
            return joint;
        }

        /// <summary>Lets the body slide along axis through worldAnchor and adds the joint to the world.</summary>
        public static FixedPrismaticJoint CreateFixedPrismaticJoint(World world, Body body, Vector2 worldAnchor, Vector2 axis)
        {
            FixedPrismaticJoint joint = new FixedPrismaticJoint(body, worldAnchor, axis);
            world.AddJoint(joint);
            return joint;
        }
    }
}
