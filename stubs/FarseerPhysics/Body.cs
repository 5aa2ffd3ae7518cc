// Stand-in for Farseer Physics (no registry serves it): rigid bodies and their fixtures.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Dynamics
{
    public enum BodyType { Static, Dynamic }

    public delegate void BodyDelegate(Body body);

    /// <summary>
    /// Told when its fixture starts touching another; fixtureA is always the handler's own fixture.
    /// Returning false switches off the contact's push.
    /// </summary>
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);

    /// <summary>
    /// A shape fastened to a body, with its friction, sensor flag and contact handlers.
    /// </summary>
    public class Fixture
    {
        public Body Body;
        public Shape Shape;
        public ShapeType ShapeType { get { return Shape.ShapeType; } }

        /// <summary>A sensor reports contacts but never pushes.</summary>
        public bool IsSensor;
        public OnCollisionEventHandler OnCollision;
        public OnSeparationEventHandler OnSeparation;

        internal float Friction = 0.2f;
        internal int Id;

        // World geometry, refreshed before each collision pass.
        internal Vector2[] WorldVertices, WorldNormals;
        internal Vector2 WorldCenter, AabbMin, AabbMax;

        internal Fixture(Body body, Shape shape, int id)
        {
            Body = body;
            Shape = shape;
            Id = id;
            PolygonShape polygon = shape as PolygonShape;
            if (polygon != null)
            {
                WorldVertices = new Vector2[polygon.Vertices.Count];
                WorldNormals = new Vector2[polygon.Vertices.Count];
            }
        }

        internal void UpdateGeometry()
        {
            PolygonShape polygon = Shape as PolygonShape;
            if (polygon == null)
            {
                float r = ((CircleShape)Shape).Radius;
                WorldCenter = Body.GetWorldPoint(((CircleShape)Shape).Position);
                AabbMin = WorldCenter - new Vector2(r);
                AabbMax = WorldCenter + new Vector2(r);
                return;
            }
            AabbMin = new Vector2(float.MaxValue);
            AabbMax = new Vector2(float.MinValue);
            for (int i = 0; i < WorldVertices.Length; i++)
            {
                WorldVertices[i] = Body.GetWorldPoint(polygon.Vertices[i]);
                WorldNormals[i] = MathUtils.Rotate(polygon.Normals[i], Body.cos, Body.sin);
                AabbMin = Vector2.Min(AabbMin, WorldVertices[i]);
                AabbMax = Vector2.Max(AabbMax, WorldVertices[i]);
            }
        }

        /// <summary>
        /// Calls every handler in turn, stopping when the body leaves the world; false if any said false.
        /// </summary>
        internal bool RaiseCollision(Fixture other, Contact contact)
        {
            bool enabled = true;
            if (OnCollision != null)
                foreach (OnCollisionEventHandler handler in OnCollision.GetInvocationList())
                    if (!Body.IsDisposed && !contact.Destroyed)
                        enabled &= handler(this, other, contact);
            return enabled;
        }

        internal void RaiseSeparation(Fixture other)
        {
            if (OnSeparation != null && !Body.IsDisposed)
                OnSeparation(this, other);
        }
    }

    /// <summary>
    /// A rigid body: Position is its origin, the fixtures' shapes are given around it.
    /// </summary>
    public class Body
    {
        internal World World;
        internal Vector2 position, localCenter, center, velocity, pushVelocity;
        internal float angle, cos = 1, sin, angularVelocity, pushAngularVelocity, torque;
        internal float mass, inertia;
        internal List<Joint> Joints = new List<Joint>();
        internal ContactEdge contactHead;

        BodyType bodyType = BodyType.Static;
        bool fixedRotation;

        public List<Fixture> FixtureList = new List<Fixture>();
        public object UserData { get; set; }
        public bool IgnoreGravity { get; set; }

        /// <summary>Nothing puts a body to sleep here: every body is stepped.</summary>
        public bool Awake { get; set; }
        public bool IsDisposed { get; internal set; }

        internal Body(World world, Vector2 position)
        {
            World = world;
            Awake = true;
            SetTransform(position, 0);
            world.AddBody(this);
        }

        /// <summary>The world's fixed ground, which joints to the world pull against; it is in no world.</summary>
        internal Body()
        {
        }

        public Vector2 Position { get { return position; } }
        public Vector2 WorldCenter { get { return center; } }

        public float Rotation
        {
            get { return angle; }
            set { SetTransform(position, value); }
        }

        public Vector2 LinearVelocity
        {
            get { return velocity; }
        }

        /// <summary>
        /// Overrides the mass the shapes give; the rotational inertia is scaled with it.
        /// </summary>
        public float Mass
        {
            get { return mass; }
            set
            {
                if (bodyType != BodyType.Dynamic)
                    return;
                inertia *= value / mass;
                mass = value;
            }
        }

        /// <summary>Sets the friction of every fixture the body has now.</summary>
        public float Friction { set { foreach (Fixture fixture in FixtureList) fixture.Friction = value; } }

        /// <summary>Makes every fixture the body has now a sensor, or not.</summary>
        public bool IsSensor { set { foreach (Fixture fixture in FixtureList) fixture.IsSensor = value; } }

        public BodyType BodyType
        {
            get { return bodyType; }
            set
            {
                bodyType = value;
                if (value == BodyType.Static)
                {
                    velocity = Vector2.Zero;
                    angularVelocity = 0;
                }
                ResetMass();
            }
        }

        public bool FixedRotation
        {
            get { return fixedRotation; }
            set
            {
                fixedRotation = value;
                if (value)
                    angularVelocity = 0;
            }
        }

        /// <summary>The first of the contacts the body is touching with; follow Next for the rest.</summary>
        public ContactEdge ContactList { get { return contactHead; } }

        /// <summary>Handlers are added to (and removed from) every fixture the body has now.</summary>
        public event OnCollisionEventHandler OnCollision
        {
            add { foreach (Fixture fixture in FixtureList) fixture.OnCollision += value; }
            remove { foreach (Fixture fixture in FixtureList) fixture.OnCollision -= value; }
        }

        public void SetTransform(Vector2 position, float angle)
        {
            this.position = position;
            this.angle = angle;
            cos = (float)Math.Cos(angle);
            sin = (float)Math.Sin(angle);
            center = GetWorldPoint(localCenter);
        }

        public void ApplyLinearImpulse(Vector2 impulse)
        {
            if (bodyType != BodyType.Dynamic)
                return;
            velocity += InvMass * impulse;
        }

        /// <summary>The torque acts during the next step.</summary>
        public void ApplyTorque(float torque)
        {
            if (bodyType != BodyType.Dynamic)
                return;
            this.torque += torque;
        }

        public Fixture CreateFixture(Shape shape)
        {
            Fixture fixture = new Fixture(this, shape, World.NextFixtureId());
            FixtureList.Add(fixture);
            ResetMass();
            return fixture;
        }

        /// <summary>
        /// Takes the body, its joints and its contacts out of the world; fixtures it touched hear
        /// OnSeparation.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
                World.RemoveBody(this);
        }

        internal Vector2 GetWorldPoint(Vector2 local)
        {
            return position + MathUtils.Rotate(local, cos, sin);
        }

        internal float InvMass { get { return mass > 0 ? 1 / mass : 0; } }

        /// <summary>None for a body that may not turn.</summary>
        internal float InvInertia { get { return inertia > 0 && !fixedRotation ? 1 / inertia : 0; } }

        /// <summary>
        /// Mass, centre of mass and rotational inertia from the fixtures' shapes.
        /// </summary>
        void ResetMass()
        {
            mass = 0;
            inertia = 0;
            localCenter = Vector2.Zero;
            if (bodyType == BodyType.Dynamic)
            {
                float originInertia = 0;
                foreach (Fixture fixture in FixtureList)
                {
                    float m = fixture.Shape.MassData.Mass;
                    if (m <= 0)
                        continue;
                    mass += m;
                    localCenter += m * fixture.Shape.Centroid;
                    originInertia += m * (fixture.Shape.UnitInertia + fixture.Shape.Centroid.LengthSquared());
                }
                if (mass > 0)
                {
                    localCenter /= mass;
                    inertia = originInertia - mass * localCenter.LengthSquared();
                }
                else
                    mass = 1;
            }
            center = GetWorldPoint(localCenter);
        }
    }
}
