// Stand-in for Farseer Physics (no registry serves it): the world, its step, contact events and broad phase.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Bodies under gravity, stepped with a sequential-impulse solver: contacts are found by a sweep
    /// over the fixtures' boxes and told to their fixtures, then joints and contacts are solved on the
    /// velocities, overlaps and joint drift are closed by a separate push, and positions integrated.
    /// </summary>
    public class World
    {
        /// <summary>Shapes closer than this are touching.</summary>
        internal const float Skin = 0.01f;
        /// <summary>Overlap left alone, so resting contacts stay touching.</summary>
        internal const float Slop = 0.005f;
        internal const float Baumgarte = 0.2f;
        /// <summary>Fastest push out of an overlap, in units per second.</summary>
        internal const float MaxPushSpeed = 3f;
        const int Iterations = 8;

        /// <summary>Raised at the start of the first step after a body is made, once its fixtures are in place.</summary>
        public BodyDelegate BodyAdded;
        public BodyDelegate BodyRemoved;
        public List<Body> BodyList = new List<Body>();

        Vector2 gravity;
        List<Body> newBodies = new List<Body>();
        List<Joint> joints = new List<Joint>();
        Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
        List<Fixture> fixtures = new List<Fixture>();
        List<Contact> begun = new List<Contact>(), ended = new List<Contact>(), solid = new List<Contact>();
        int fixtureCount, stamp;

        public World(Vector2 gravity)
        {
            this.gravity = gravity;
        }

        internal int NextFixtureId()
        {
            return fixtureCount++;
        }

        internal void AddBody(Body body)
        {
            BodyList.Add(body);
            newBodies.Add(body);
        }

        public void AddJoint(Joint joint)
        {
            joints.Add(joint);
            joint.BodyA.Joints.Add(joint);
            if (joint.BodyB != null)
                joint.BodyB.Joints.Add(joint);
        }

        public void RemoveJoint(Joint joint)
        {
            joints.Remove(joint);
            joint.BodyA.Joints.Remove(joint);
            if (joint.BodyB != null)
                joint.BodyB.Joints.Remove(joint);
        }

        internal void RemoveBody(Body body)
        {
            body.IsDisposed = true;
            foreach (Joint joint in body.Joints.ToArray())
                RemoveJoint(joint);
            List<Contact> own = new List<Contact>();
            foreach (Contact contact in contacts.Values)
                if (contact.FixtureA.Body == body || contact.FixtureB.Body == body)
                    own.Add(contact);
            foreach (Contact contact in own)
                if (!contact.Destroyed)
                {
                    separate(contact);
                    destroy(contact);
                }
            BodyList.Remove(body);
            newBodies.Remove(body);
            if (BodyRemoved != null)
                BodyRemoved(body);
        }

        /// <summary>
        /// Removes every body and joint; each body is disposed and reported through BodyRemoved.
        /// </summary>
        public void Clear()
        {
            Body[] bodies = BodyList.ToArray();
            BodyList.Clear();
            newBodies.Clear();
            joints.Clear();
            contacts.Clear();
            foreach (Body body in bodies)
            {
                body.IsDisposed = true;
                body.Joints.Clear();
                body.contactHead = null;
                if (BodyRemoved != null)
                    BodyRemoved(body);
            }
        }

        public void Step(float dt)
        {
            Body[] added = newBodies.ToArray();
            newBodies.Clear();
            foreach (Body body in added)
                if (BodyAdded != null && !body.IsDisposed)
                    BodyAdded(body);

            updateContacts();
            solve(dt);
        }

        /// <summary>
        /// Finds the fixture pairs whose boxes overlap, updates their contacts, then tells the
        /// fixtures which started and which stopped touching.
        /// </summary>
        void updateContacts()
        {
            stamp++;
            fixtures.Clear();
            foreach (Body body in BodyList)
                foreach (Fixture fixture in body.FixtureList)
                {
                    fixture.UpdateGeometry();
                    fixtures.Add(fixture);
                }
            fixtures.Sort((f, g) => f.AabbMin.X.CompareTo(g.AabbMin.X));
            for (int i = 0; i < fixtures.Count; i++)
            {
                Fixture a = fixtures[i];
                for (int j = i + 1; j < fixtures.Count && fixtures[j].AabbMin.X <= a.AabbMax.X + Skin; j++)
                {
                    Fixture b = fixtures[j];
                    if (b.AabbMin.Y > a.AabbMax.Y + Skin || a.AabbMin.Y > b.AabbMax.Y + Skin || !shouldCollide(a.Body, b.Body))
                        continue;
                    // The fixture made first is A, so a pair always keeps the same contact.
                    Fixture first = a.Id < b.Id ? a : b, second = a.Id < b.Id ? b : a;
                    long key = (long)first.Id << 32 | (uint)second.Id;
                    Contact contact;
                    if (!contacts.TryGetValue(key, out contact))
                        contacts.Add(key, contact = new Contact(first, second, key));
                    contact.Stamp = stamp;
                    contact.Update();
                }
            }

            begun.Clear();
            ended.Clear();
            foreach (Contact contact in contacts.Values)
            {
                bool touching = contact.Stamp == stamp && contact.PointCount > 0;
                if (touching && !contact.Touching)
                    begun.Add(contact);
                else if (!touching && (contact.Touching || contact.Stamp != stamp))
                    ended.Add(contact);
            }

            // Handlers may dispose, create or move bodies: each event checks what is still there.
            foreach (Contact contact in ended)
                if (!contact.Destroyed)
                {
                    separate(contact);
                    if (contact.Stamp != stamp)
                        destroy(contact);
                    else
                        setTouching(contact, false);
                }
            foreach (Contact contact in begun)
                if (!contact.Destroyed)
                {
                    setTouching(contact, true);
                    bool enabled = contact.FixtureA.RaiseCollision(contact.FixtureB, contact);
                    contact.Enabled = contact.FixtureB.RaiseCollision(contact.FixtureA, contact) && enabled;
                }
        }

        /// <summary>
        /// Pairs collide when one body is dynamic and no joint that forbids it connects them.
        /// </summary>
        static bool shouldCollide(Body a, Body b)
        {
            if (a == b || (a.BodyType != BodyType.Dynamic && b.BodyType != BodyType.Dynamic))
                return false;
            foreach (Joint joint in a.Joints)
                if (!joint.CollideConnected && (joint.BodyA == b || joint.BodyB == b))
                    return false;
            return true;
        }

        /// <summary>Tells both fixtures of a touching contact that it ends; it stays linked meanwhile.</summary>
        static void separate(Contact contact)
        {
            if (!contact.Touching)
                return;
            contact.FixtureA.RaiseSeparation(contact.FixtureB);
            if (!contact.Destroyed)
                contact.FixtureB.RaiseSeparation(contact.FixtureA);
        }

        void destroy(Contact contact)
        {
            setTouching(contact, false);
            contact.Destroyed = true;
            contacts.Remove(contact.Key);
        }

        /// <summary>Links a touching contact into both bodies' lists, or unlinks it.</summary>
        static void setTouching(Contact contact, bool touching)
        {
            if (contact.Touching == touching)
                return;
            contact.Touching = touching;
            link(contact.FixtureA.Body, contact.EdgeA, touching);
            link(contact.FixtureB.Body, contact.EdgeB, touching);
        }

        static void link(Body body, ContactEdge edge, bool add)
        {
            if (add)
            {
                edge.Previous = null;
                edge.Next = body.contactHead;
                if (body.contactHead != null)
                    body.contactHead.Previous = edge;
                body.contactHead = edge;
                return;
            }
            if (edge.Previous != null)
                edge.Previous.Next = edge.Next;
            else
                body.contactHead = edge.Next;
            if (edge.Next != null)
                edge.Next.Previous = edge.Previous;
            edge.Next = edge.Previous = null;
        }

        void solve(float dt)
        {
            float invDt = 1 / dt;
            foreach (Body body in BodyList)
            {
                if (body.BodyType == BodyType.Dynamic)
                {
                    if (!body.IgnoreGravity)
                        body.velocity += gravity * dt;
                    body.angularVelocity += body.InvInertia * body.torque * dt;
                }
                body.torque = 0;
            }

            solid.Clear();
            foreach (Contact contact in contacts.Values)
                if (contact.Solid)
                {
                    contact.Prepare(invDt);
                    solid.Add(contact);
                }
            foreach (Joint joint in joints)
                joint.Prepare(dt);
            // Contacts go last, so a motor pushing a body against another is left with what they allow.
            for (int i = 0; i < Iterations; i++)
            {
                foreach (Joint joint in joints)
                    joint.Solve();
                foreach (Contact contact in solid)
                    contact.Solve();
            }
            for (int i = 0; i < Iterations; i++)
            {
                foreach (Contact contact in solid)
                    contact.SolvePush();
                foreach (Joint joint in joints)
                    joint.SolvePush();
            }

            foreach (Body body in BodyList)
            {
                if (body.BodyType == BodyType.Dynamic)
                {
                    body.center += (body.velocity + body.pushVelocity) * dt;
                    body.angle += (body.angularVelocity + body.pushAngularVelocity) * dt;
                    body.cos = (float)Math.Cos(body.angle);
                    body.sin = (float)Math.Sin(body.angle);
                    body.position = body.center - Common.MathUtils.Rotate(body.localCenter, body.cos, body.sin);
                }
                body.pushVelocity = Vector2.Zero;
                body.pushAngularVelocity = 0;
            }
        }
    }
}
