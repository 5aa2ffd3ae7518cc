/*
 * Drives a ghost's physics body as a sensor that patrols horizontally at constant speed and
 * reports turns and deaths through two callbacks. Create builds the body and starts it moving
 * left. The collision handler and Update flip direction through changeDirection, which stops the
 * body and applies a fresh impulse the other way. A collision with a body moving faster than 10
 * units per second fires Death. Callers assign DirectionChanged before the body is created,
 * because the first GoLeft already invokes it.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;

using FarseerPhysics.Dynamics.Contacts;

namespace Lucid0
{
    class CGhostPhysics : CPhysics
    {
        private GhostType ghostType;

        public bool IsLeftDirection;

        public Method DirectionChanged;
        public Method Death;

        public CGhostPhysics(Vertices vertices, BodyType bodyType, GhostType ghostType, Game game)
            : base(vertices, bodyType, game)
        {
            this.ghostType = ghostType;
        }
        protected override void Create()
        {
            base.Create();

            // The tag lets this handler, and the handlers of other bodies, tell ghosts apart from
            // everything else.
            body.UserData = "ghost";

            body.OnCollision += body_OnCollision;

            body.FixedRotation = true;
            body.IgnoreGravity = true;
            // As a sensor the ghost overlaps other bodies instead of pushing them, while its
            // collision callbacks still fire.
            body.IsSensor = true;
            

            GoLeft();
        }

        bool body_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (ghostType == GhostType.CollideWithEverything)
            {
                // Only the other-body test matters here, since this body is tagged "ghost".
                // Touching any untagged or non-ghost body turns it, while two ghosts pass through
                // each other.
                if (fixtureA.Body.UserData == null
                    ||
                    fixtureB.Body.UserData == null
                    ||
                    (fixtureA.Body.UserData != null && fixtureA.Body.UserData.ToString() != "ghost"
                    ||
                    fixtureB.Body.UserData != null && fixtureB.Body.UserData.ToString() != "ghost")
                    )
                    changeDirection();

            }

            Fixture fixture;

            // Find the entity and check if the velocity is larger then 10
            if (fixtureA.Body.UserData != null && fixtureA.Body.UserData.ToString() == "ghost")
            {
                fixture = fixtureB;
            }
            else
            {
                fixture = fixtureA;
            }

            // Speed is compared squared to avoid a square root. A velocity of (8, 7) gives 113 >
            // 100 and kills the ghost; (6, 7) gives 85 and does not.
            if (fixture.Body.LinearVelocity.LengthSquared() > 10f * 10f)
            {
                if (Death != null)
                {
                    Death();
                }
            }
            



            // Returning true keeps the contact.
            return true;
        }

        private void changeDirection()
        {
            if (!IsLeftDirection)
            {
                GoLeft();
            }
            else if (IsLeftDirection)
            {
                GoRight();
            }
        }

        public override void Update(GameTime gameTime)
        {
            // A ghost that died during this frame's step has no body left.
            if (ghostType == GhostType.CollideWithEverything && body != null)
            {
                // Ghosts that collide with everything also turn back outside x = ±9, once each
                // time they head further out.
                if (body.Position.X > 9f && !IsLeftDirection || body.Position.X < -9f && IsLeftDirection)
                {
                    changeDirection();
                }
            }

            base.Update(gameTime);
        }
        private void stop()
        {
            if(body != null)
            {
               // The impulse is minus the momentum, so the body stops whatever its mass.
               body.ApplyLinearImpulse(-body.LinearVelocity * body.Mass);
            }
        }

        private void GoRight()
        {
            
            IsLeftDirection = false;

            stop();
            body.ApplyLinearImpulse(new Vector2(2,0));

            if (DirectionChanged != null)
            {
                DirectionChanged();
            }

        }

        private void GoLeft()
        {
            
            IsLeftDirection = true;
            
            stop();
            body.ApplyLinearImpulse(new Vector2(-2, 0));

            if (DirectionChanged != null)
            {
                DirectionChanged();
            }

        }

        public delegate void Method();
    }
}
