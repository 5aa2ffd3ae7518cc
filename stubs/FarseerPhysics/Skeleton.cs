// Stand-in for Farseer Physics (no registry serves it): the members the game calls.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Common
{
    public class Vertices : List<Vector2>
    {
        public Vertices() { }
        public Vertices(IEnumerable<Vector2> vertices) : base(vertices) { }
        public void Translate(ref Vector2 vector) { for (int i = 0; i < Count; i++) this[i] += vector; }
        public void Translate(Vector2 vector) { Translate(ref vector); }
    }

    public static class PolygonTools
    {
        public static Vertices CreateRectangle(float hx, float hy)
        {
            return new Vertices { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) };
        }
    }
}

namespace FarseerPhysics.Common.Decomposition
{
    public static class BayazitDecomposer
    {
        public static List<Vertices> ConvexPartition(Vertices vertices) { throw new NotImplementedException(); }
    }
}

namespace FarseerPhysics.Collision.Shapes
{
    public enum ShapeType { Circle, Polygon }

    public struct MassData { public float Mass; }

    public abstract class Shape
    {
        public MassData MassData;
        public abstract ShapeType ShapeType { get; }
    }

    public class PolygonShape : Shape
    {
        public Vertices Vertices;
        public PolygonShape(Vertices vertices, float density) { Vertices = vertices; }
        public override ShapeType ShapeType { get { return ShapeType.Polygon; } }
    }

    public class CircleShape : Shape
    {
        public float Radius;
        public Vector2 Position;
        public override ShapeType ShapeType { get { return ShapeType.Circle; } }
    }
}

namespace FarseerPhysics.Dynamics
{
    public enum BodyType { Static, Kinematic, Dynamic }
    public delegate void BodyDelegate(Body body);
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);
    public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);

    public class World
    {
        public BodyDelegate BodyAdded;
        public BodyDelegate BodyRemoved;
        public List<Body> BodyList = new List<Body>();
        public World(Vector2 gravity) { }
        public void Step(float dt) { throw new NotImplementedException(); }
        public void Clear() { throw new NotImplementedException(); }
        public void AddJoint(Joint joint) { throw new NotImplementedException(); }
        public void RemoveJoint(Joint joint) { throw new NotImplementedException(); }
    }

    public class Fixture
    {
        public Body Body;
        public Shape Shape;
        public ShapeType ShapeType { get { return Shape.ShapeType; } }
        public bool IsSensor;
        public OnCollisionEventHandler OnCollision;
        public OnSeparationEventHandler OnSeparation;
    }

    public class Body
    {
        public Vector2 Position { get { throw new NotImplementedException(); } }
        public float Rotation { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Vector2 LinearVelocity { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Vector2 WorldCenter { get { throw new NotImplementedException(); } }
        public float Mass { set { throw new NotImplementedException(); } }
        public float Friction { set { throw new NotImplementedException(); } }
        public bool IsSensor { set { throw new NotImplementedException(); } }
        public BodyType BodyType { get; set; }
        public bool FixedRotation { get; set; }
        public bool IgnoreGravity { get; set; }
        public object UserData { get; set; }
        public bool Awake { get; set; }
        public bool IsDisposed { get; private set; }
        public List<Fixture> FixtureList = new List<Fixture>();
        public ContactEdge ContactList { get { throw new NotImplementedException(); } }
        public event OnCollisionEventHandler OnCollision { add { throw new NotImplementedException(); } remove { } }
        public void SetTransform(Vector2 position, float angle) { throw new NotImplementedException(); }
        public void ApplyLinearImpulse(Vector2 impulse) { throw new NotImplementedException(); }
        public void ApplyTorque(float torque) { throw new NotImplementedException(); }
        public Fixture CreateFixture(Shape shape) { throw new NotImplementedException(); }
        public void Dispose() { throw new NotImplementedException(); }
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    public class Contact
    {
        public Fixture FixtureA;
        public Fixture FixtureB;
    }

    public class ContactEdge
    {
        public Contact Contact;
        public ContactEdge Next;
    }
}

namespace FarseerPhysics.Dynamics.Joints
{
    public abstract class Joint
    {
        public bool CollideConnected;
    }

    public class RevoluteJoint : Joint
    {
        public float MotorTorque, MaxMotorTorque, MotorSpeed;
        public bool MotorEnabled;
        public RevoluteJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB) { }
    }

    public class FixedRevoluteJoint : Joint
    {
    }

    public class FixedPrismaticJoint : Joint
    {
        public float LowerLimit, UpperLimit, MaxMotorForce, MotorForce, MotorSpeed;
        public bool LimitEnabled, MotorEnabled;
    }
}

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        public static Body CreateCompoundPolygon(World world, List<Vertices> list, float density, Vector2 position) { throw new NotImplementedException(); }
        public static Body CreateCircle(World world, float radius, float density, Vector2 position) { throw new NotImplementedException(); }
        public static Body CreateRectangle(World world, float width, float height, float density) { throw new NotImplementedException(); }
    }

    public static class JointFactory
    {
        public static FixedRevoluteJoint CreateFixedRevoluteJoint(World world, Body body, Vector2 bodyAnchor, Vector2 worldAnchor) { throw new NotImplementedException(); }
        public static FixedPrismaticJoint CreateFixedPrismaticJoint(World world, Body body, Vector2 worldAnchor, Vector2 axis) { throw new NotImplementedException(); }
    }
}
