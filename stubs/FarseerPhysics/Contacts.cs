// Stand-in for Farseer Physics (no registry serves it): contacts and their non-penetration and friction impulses.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;

namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>
    /// One link of a body's list of touching contacts.
    /// </summary>
    public class ContactEdge
    {
        public Contact Contact;
        public ContactEdge Next;
        internal ContactEdge Previous;
    }

    internal struct ContactPoint
    {
        public Vector2 Position;
        public float Separation;
        public int Id;
        public float NormalImpulse, TangentImpulse;
        public Vector2 ArmA, ArmB;
        public float NormalMass, TangentMass, Bias;
        /// <summary>Speed that pushes an overlap apart, and the impulse so far that gives it.</summary>
        public float PushSpeed, PushImpulse;
    }

    /// <summary>
    /// Two fixtures whose boxes overlap; Touching once their shapes meet.
    /// </summary>
    public class Contact
    {
        public Fixture FixtureA;
        public Fixture FixtureB;

        internal long Key;
        internal int Stamp;
        internal bool Touching, Destroyed;

        /// <summary>False when an OnCollision handler declined the contact.</summary>
        internal bool Enabled = true;
        internal Vector2 Normal;
        internal ContactPoint[] Points = new ContactPoint[2];
        internal int PointCount;
        internal ContactEdge EdgeA, EdgeB;

        float friction;
        float invMassA, invMassB, invInertiaA, invInertiaB;

        internal Contact(Fixture a, Fixture b, long key)
        {
            FixtureA = a;
            FixtureB = b;
            Key = key;
            EdgeA = new ContactEdge { Contact = this };
            EdgeB = new ContactEdge { Contact = this };
        }

        /// <summary>
        /// Recomputes the points; impulses of points that persist (same features) are kept for warm starting.
        /// </summary>
        internal void Update()
        {
            ContactPoint old0 = Points[0], old1 = Points[1];
            int oldCount = PointCount;
            Collision.Narrowphase.Collide(this);
            for (int i = 0; i < PointCount; i++)
            {
                Points[i].NormalImpulse = Points[i].TangentImpulse = 0;
                if (oldCount > 0 && matches(old0, Points[i]))
                {
                    Points[i].NormalImpulse = old0.NormalImpulse;
                    Points[i].TangentImpulse = old0.TangentImpulse;
                }
                else if (oldCount > 1 && matches(old1, Points[i]))
                {
                    Points[i].NormalImpulse = old1.NormalImpulse;
                    Points[i].TangentImpulse = old1.TangentImpulse;
                }
            }
        }

        static bool matches(ContactPoint old, ContactPoint p)
        {
            return old.Id == p.Id || Vector2.DistanceSquared(old.Position, p.Position) < 0.0004f;
        }

        internal bool Solid
        {
            get
            {
                return Touching && Enabled && !FixtureA.IsSensor && !FixtureB.IsSensor;
            }
        }

        internal void Prepare(float invDt)
        {
            Body a = FixtureA.Body, b = FixtureB.Body;
            invMassA = a.InvMass;
            invMassB = b.InvMass;
            invInertiaA = a.InvInertia;
            invInertiaB = b.InvInertia;
            friction = (float)Math.Sqrt(FixtureA.Friction * FixtureB.Friction);
            Vector2 tangent = new Vector2(Normal.Y, -Normal.X);
            for (int i = 0; i < PointCount; i++)
            {
                ContactPoint p = Points[i];
                p.ArmA = p.Position - a.center;
                p.ArmB = p.Position - b.center;
                float rnA = MathUtils.Cross(p.ArmA, Normal), rnB = MathUtils.Cross(p.ArmB, Normal);
                float rtA = MathUtils.Cross(p.ArmA, tangent), rtB = MathUtils.Cross(p.ArmB, tangent);
                float k = invMassA + invMassB + invInertiaA * rnA * rnA + invInertiaB * rnB * rnB;
                p.NormalMass = k > 0 ? 1 / k : 0;
                k = invMassA + invMassB + invInertiaA * rtA * rtA + invInertiaB * rtB * rtB;
                p.TangentMass = k > 0 ? 1 / k : 0;
                // A gap may close within this step. An overlap deeper than the slop is pushed out
                // over a few steps by a separate push that moves the bodies but leaves their velocities,
                // so nothing bounces off.
                p.Bias = Math.Max(p.Separation, 0) * -invDt;
                p.PushSpeed = Math.Min(World.Baumgarte * invDt * Math.Max(0, -p.Separation - World.Slop), World.MaxPushSpeed);
                p.PushImpulse = 0;
                Points[i] = p;
                apply(p, p.NormalImpulse * Normal + p.TangentImpulse * tangent);
            }
        }

        internal void Solve()
        {
            Body a = FixtureA.Body, b = FixtureB.Body;
            Vector2 tangent = new Vector2(Normal.Y, -Normal.X);
            // Friction first, bounded by the normal impulse so far (Coulomb).
            for (int i = 0; i < PointCount; i++)
            {
                ContactPoint p = Points[i];
                float lambda = -p.TangentMass * Vector2.Dot(relativeVelocity(a, b, p), tangent);
                float limit = friction * p.NormalImpulse;
                float total = MathHelper.Clamp(p.TangentImpulse + lambda, -limit, limit);
                apply(p, (total - p.TangentImpulse) * tangent);
                Points[i].TangentImpulse = total;
            }
            if (PointCount == 2 && solvePair(a, b))
                return;
            for (int i = 0; i < PointCount; i++)
            {
                ContactPoint p = Points[i];
                float lambda = -p.NormalMass * (Vector2.Dot(relativeVelocity(a, b, p), Normal) - p.Bias);
                float total = Math.Max(p.NormalImpulse + lambda, 0);
                apply(p, (total - p.NormalImpulse) * Normal);
                Points[i].NormalImpulse = total;
            }
        }

        /// <summary>
        /// Solves both normal impulses of a two-point contact at once, so a resting box is not tipped
        /// by solving one corner before the other. False when the pair is too ill-conditioned.
        /// </summary>
        bool solvePair(Body a, Body b)
        {
            ContactPoint p = Points[0], q = Points[1];
            float pA = MathUtils.Cross(p.ArmA, Normal), pB = MathUtils.Cross(p.ArmB, Normal);
            float qA = MathUtils.Cross(q.ArmA, Normal), qB = MathUtils.Cross(q.ArmB, Normal);
            float k11 = invMassA + invMassB + invInertiaA * pA * pA + invInertiaB * pB * pB;
            float k22 = invMassA + invMassB + invInertiaA * qA * qA + invInertiaB * qB * qB;
            float k12 = invMassA + invMassB + invInertiaA * pA * qA + invInertiaB * pB * qB;
            float det = k11 * k22 - k12 * k12;
            if (k11 * k11 >= 1000 * det || det <= 0)
                return false;
            // With x the new impulses: speed minus bias = K x + c must be >= 0, x >= 0, and zero where x > 0.
            float c1 = Vector2.Dot(relativeVelocity(a, b, p), Normal) - p.Bias - (k11 * p.NormalImpulse + k12 * q.NormalImpulse);
            float c2 = Vector2.Dot(relativeVelocity(a, b, q), Normal) - q.Bias - (k12 * p.NormalImpulse + k22 * q.NormalImpulse);
            float x1 = (k12 * c2 - k22 * c1) / det, x2 = (k12 * c1 - k11 * c2) / det;
            if (x1 < 0 || x2 < 0)
            {
                x1 = -c1 / k11;
                x2 = 0;
                if (x1 < 0 || k12 * x1 + c2 < 0)
                {
                    x1 = 0;
                    x2 = -c2 / k22;
                    if (x2 < 0 || k12 * x2 + c1 < 0)
                    {
                        if (c1 < 0 || c2 < 0)
                            return false;
                        x2 = 0;
                    }
                }
            }
            apply(p, (x1 - p.NormalImpulse) * Normal);
            apply(q, (x2 - q.NormalImpulse) * Normal);
            Points[0].NormalImpulse = x1;
            Points[1].NormalImpulse = x2;
            return true;
        }

        /// <summary>Solves the push apart of overlapping points on the bodies' push velocities.</summary>
        internal void SolvePush()
        {
            Body a = FixtureA.Body, b = FixtureB.Body;
            for (int i = 0; i < PointCount; i++)
            {
                ContactPoint p = Points[i];
                if (p.PushSpeed <= 0)
                    continue;
                Vector2 speed = b.pushVelocity + MathUtils.Cross(b.pushAngularVelocity, p.ArmB) - a.pushVelocity - MathUtils.Cross(a.pushAngularVelocity, p.ArmA);
                float total = Math.Max(p.PushImpulse - p.NormalMass * (Vector2.Dot(speed, Normal) - p.PushSpeed), 0);
                apply(p, (total - p.PushImpulse) * Normal, ref a.pushVelocity, ref a.pushAngularVelocity, ref b.pushVelocity, ref b.pushAngularVelocity);
                Points[i].PushImpulse = total;
            }
        }

        static Vector2 relativeVelocity(Body a, Body b, ContactPoint p)
        {
            return b.velocity + MathUtils.Cross(b.angularVelocity, p.ArmB) - a.velocity - MathUtils.Cross(a.angularVelocity, p.ArmA);
        }

        /// <summary>Pushes B by the impulse and A by its opposite.</summary>
        void apply(ContactPoint p, Vector2 impulse)
        {
            Body a = FixtureA.Body, b = FixtureB.Body;
            apply(p, impulse, ref a.velocity, ref a.angularVelocity, ref b.velocity, ref b.angularVelocity);
        }

        /// <summary>The same on the given velocities, such as the push velocities.</summary>
        void apply(ContactPoint p, Vector2 impulse, ref Vector2 vA, ref float wA, ref Vector2 vB, ref float wB)
        {
            vA -= invMassA * impulse;
            wA -= invInertiaA * MathUtils.Cross(p.ArmA, impulse);
            vB += invMassB * impulse;
            wB += invInertiaB * MathUtils.Cross(p.ArmB, impulse);
        }
    }
}
