// Stand-in for Farseer Physics (no registry serves it): revolute and prismatic joints solved with impulses.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;

namespace FarseerPhysics.Dynamics.Joints
{
    public abstract class Joint
    {
        /// <summary>False keeps the joined bodies from colliding with each other.</summary>
        public bool CollideConnected;

        /// <summary>The joined bodies; BodyB is null for a joint to the world.</summary>
        internal Body BodyA, BodyB;

        /// <summary>The fixed world that joints to the world pull against.</summary>
        internal static readonly Body Ground = new Body();

        /// <summary>Sets up a step and applies last step's impulses again (warm start).</summary>
        internal abstract void Prepare(float dt);

        internal abstract void Solve();

        /// <summary>Closes the drift from the joint's positions with push velocities.</summary>
        internal abstract void SolvePush();
    }

    /// <summary>
    /// Keeps a point of body B on a point of body A (each given in its body's coordinates). Velocities
    /// are held together; a drift apart is closed by the push that moves bodies without speeding them.
    /// </summary>
    internal class PointConstraint
    {
        Vector2 armA, armB, pushTarget, impulse, pushImpulse;
        float massA, massB, inertiaA, inertiaB, k11, k12, k22;

        public void Prepare(Body a, Body b, Vector2 localA, Vector2 localB, float dt)
        {
            massA = a.InvMass;
            massB = b.InvMass;
            inertiaA = a.InvInertia;
            inertiaB = b.InvInertia;
            armA = MathUtils.Rotate(localA - a.localCenter, a.cos, a.sin);
            armB = MathUtils.Rotate(localB - b.localCenter, b.cos, b.sin);
            float m11 = massA + massB + inertiaA * armA.Y * armA.Y + inertiaB * armB.Y * armB.Y;
            float m12 = -inertiaA * armA.X * armA.Y - inertiaB * armB.X * armB.Y;
            float m22 = massA + massB + inertiaA * armA.X * armA.X + inertiaB * armB.X * armB.X;
            float det = m11 * m22 - m12 * m12;
            det = det != 0 ? 1 / det : 0;
            k11 = det * m22;
            k12 = -det * m12;
            k22 = det * m11;
            pushTarget = -World.Baumgarte / dt * (b.center + armB - a.center - armA);
            pushImpulse = Vector2.Zero;
            apply(ref a.velocity, ref a.angularVelocity, ref b.velocity, ref b.angularVelocity, impulse);
        }

        public void Solve(Body a, Body b)
        {
            impulse += solve(ref a.velocity, ref a.angularVelocity, ref b.velocity, ref b.angularVelocity, Vector2.Zero);
        }

        public void SolvePush(Body a, Body b)
        {
            pushImpulse += solve(ref a.pushVelocity, ref a.pushAngularVelocity, ref b.pushVelocity, ref b.pushAngularVelocity, pushTarget);
        }

        Vector2 solve(ref Vector2 vA, ref float wA, ref Vector2 vB, ref float wB, Vector2 target)
        {
            Vector2 error = target - (vB + MathUtils.Cross(wB, armB) - vA - MathUtils.Cross(wA, armA));
            Vector2 lambda = new Vector2(k11 * error.X + k12 * error.Y, k12 * error.X + k22 * error.Y);
            apply(ref vA, ref wA, ref vB, ref wB, lambda);
            return lambda;
        }

        void apply(ref Vector2 vA, ref float wA, ref Vector2 vB, ref float wB, Vector2 p)
        {
            vA -= massA * p;
            wA -= inertiaA * MathUtils.Cross(armA, p);
            vB += massB * p;
            wB += inertiaB * MathUtils.Cross(armB, p);
        }
    }

    /// <summary>
    /// Pins two bodies together at a point they turn about; the motor drives B's spin relative to A.
    /// </summary>
    public class RevoluteJoint : Joint
    {
        public float MotorTorque, MaxMotorTorque, MotorSpeed;
        public bool MotorEnabled;

        Vector2 localAnchorA, localAnchorB;
        PointConstraint point = new PointConstraint();
        float motorImpulse, motorMass, inertiaA, inertiaB, dt;

        public RevoluteJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB)
        {
            BodyA = bodyA;
            BodyB = bodyB;
            this.localAnchorA = localAnchorA;
            this.localAnchorB = localAnchorB;
        }

        internal override void Prepare(float dt)
        {
            this.dt = dt;
            inertiaA = BodyA.InvInertia;
            inertiaB = BodyB.InvInertia;
            motorMass = inertiaA + inertiaB > 0 ? 1 / (inertiaA + inertiaB) : 0;
            if (!MotorEnabled)
                motorImpulse = 0;
            BodyA.angularVelocity -= inertiaA * motorImpulse;
            BodyB.angularVelocity += inertiaB * motorImpulse;
            point.Prepare(BodyA, BodyB, localAnchorA, localAnchorB, dt);
        }

        internal override void Solve()
        {
            if (MotorEnabled && motorMass > 0)
            {
                float lambda = -motorMass * (BodyB.angularVelocity - BodyA.angularVelocity - MotorSpeed);
                float old = motorImpulse;
                motorImpulse = MathHelper.Clamp(old + lambda, -MaxMotorTorque * dt, MaxMotorTorque * dt);
                BodyA.angularVelocity -= inertiaA * (motorImpulse - old);
                BodyB.angularVelocity += inertiaB * (motorImpulse - old);
            }
            point.Solve(BodyA, BodyB);
        }

        internal override void SolvePush()
        {
            point.SolvePush(BodyA, BodyB);
        }
    }

    /// <summary>
    /// Pins a point of a body to a point of the world; the body may turn about it.
    /// </summary>
    public class FixedRevoluteJoint : Joint
    {
        Vector2 bodyAnchor, worldAnchor;
        PointConstraint point = new PointConstraint();

        internal FixedRevoluteJoint(Body body, Vector2 bodyAnchor, Vector2 worldAnchor)
        {
            BodyA = body;
            this.bodyAnchor = bodyAnchor;
            this.worldAnchor = worldAnchor;
        }

        internal override void Prepare(float dt)
        {
            point.Prepare(Ground, BodyA, worldAnchor, bodyAnchor, dt);
        }

        internal override void Solve()
        {
            point.Solve(Ground, BodyA);
        }

        internal override void SolvePush()
        {
            point.SolvePush(Ground, BodyA);
        }
    }

    /// <summary>
    /// Lets a body slide, without turning, only along an axis through a world point; the
    /// translation is measured from that point along the axis.
    /// </summary>
    public class FixedPrismaticJoint : Joint
    {
        public float LowerLimit, UpperLimit, MaxMotorForce, MotorForce, MotorSpeed;
        public bool LimitEnabled, MotorEnabled;

        Vector2 worldAnchor, localAnchor, axis, arm;
        float referenceAngle, invMass, invInertia, dt, translation, sideError, angleError;
        float axialMass, sideMass, angularMass;
        float motorImpulse, lowerImpulse, upperImpulse, sideImpulse, angularImpulse;
        float lowerPush, upperPush, sidePush, angularPush;

        internal FixedPrismaticJoint(Body body, Vector2 worldAnchor, Vector2 axis)
        {
            BodyA = body;
            this.worldAnchor = worldAnchor;
            this.axis = axis;
            localAnchor = MathUtils.Rotate(worldAnchor - body.position, body.cos, -body.sin);
            referenceAngle = body.angle;
        }

        Vector2 side { get { return new Vector2(-axis.Y, axis.X); } }

        internal override void Prepare(float dt)
        {
            Body body = BodyA;
            this.dt = dt;
            invMass = body.InvMass;
            invInertia = body.InvInertia;
            arm = MathUtils.Rotate(localAnchor - body.localCenter, body.cos, body.sin);
            float armAxis = MathUtils.Cross(arm, axis), armSide = MathUtils.Cross(arm, side);
            axialMass = inverse(invMass + invInertia * armAxis * armAxis);
            sideMass = inverse(invMass + invInertia * armSide * armSide);
            angularMass = inverse(invInertia);
            Vector2 offset = body.center + arm - worldAnchor;
            translation = Vector2.Dot(axis, offset);
            sideError = Vector2.Dot(side, offset);
            angleError = body.angle - referenceAngle;
            // Motor and limits start afresh each step, so a reversed motor is not held back by the
            // limit's push of the step before.
            motorImpulse = lowerImpulse = upperImpulse = 0;
            lowerPush = upperPush = sidePush = angularPush = 0;
            apply(ref body.velocity, ref body.angularVelocity, side, sideImpulse);
            body.angularVelocity += invInertia * angularImpulse;
        }

        internal override void Solve()
        {
            Body body = BodyA;
            if (MotorEnabled)
                row(ref body.velocity, ref body.angularVelocity, axis, axialMass, MotorSpeed, ref motorImpulse, -MaxMotorForce * dt, MaxMotorForce * dt);
            if (LimitEnabled)
            {
                // A limit lets the body reach it within this step, but not pass it.
                row(ref body.velocity, ref body.angularVelocity, axis, axialMass, Math.Min(LowerLimit - translation, 0) / dt, ref lowerImpulse, 0, float.MaxValue);
                row(ref body.velocity, ref body.angularVelocity, axis, axialMass, Math.Max(UpperLimit - translation, 0) / dt, ref upperImpulse, float.MinValue, 0);
            }
            row(ref body.velocity, ref body.angularVelocity, side, sideMass, 0, ref sideImpulse, float.MinValue, float.MaxValue);
            body.angularVelocity += angle(body.angularVelocity, 0, ref angularImpulse);
        }

        internal override void SolvePush()
        {
            Body body = BodyA;
            float rate = World.Baumgarte / dt;
            if (LimitEnabled && translation < LowerLimit)
                row(ref body.pushVelocity, ref body.pushAngularVelocity, axis, axialMass, rate * (LowerLimit - translation), ref lowerPush, 0, float.MaxValue);
            if (LimitEnabled && translation > UpperLimit)
                row(ref body.pushVelocity, ref body.pushAngularVelocity, axis, axialMass, rate * (UpperLimit - translation), ref upperPush, float.MinValue, 0);
            row(ref body.pushVelocity, ref body.pushAngularVelocity, side, sideMass, -rate * sideError, ref sidePush, float.MinValue, float.MaxValue);
            body.pushAngularVelocity += angle(body.pushAngularVelocity, -rate * angleError, ref angularPush);
        }

        /// <summary>
        /// Drives the anchor's speed along a direction toward target, the total impulse kept between
        /// min and max.
        /// </summary>
        void row(ref Vector2 v, ref float w, Vector2 direction, float mass, float target, ref float total, float min, float max)
        {
            float old = total;
            total = MathHelper.Clamp(old - mass * (Vector2.Dot(direction, v + MathUtils.Cross(w, arm)) - target), min, max);
            apply(ref v, ref w, direction, total - old);
        }

        /// <summary>The change of spin that drives w to target.</summary>
        float angle(float w, float target, ref float total)
        {
            float lambda = -angularMass * (w - target);
            total += lambda;
            return invInertia * lambda;
        }

        void apply(ref Vector2 v, ref float w, Vector2 direction, float lambda)
        {
            v += invMass * lambda * direction;
            w += invInertia * lambda * MathUtils.Cross(arm, direction);
        }

        static float inverse(float k)
        {
            return k > 0 ? 1 / k : 0;
        }
    }
}
