using System;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Xunit;

namespace Lucid0.Tests
{
    /// <summary>
    /// Level 1's physics jobs through the game's physics components in the world LucidGame's
    /// Physics makes, stepped each frame as Level1.Update steps it.
    /// </summary>
    public class PhysicsTests
    {
        /// <summary>Steps the world, then fires the queued triggers, as Level1.Update does.</summary>
        class WorldStepper : GameComponent
        {
            public WorldStepper(Game game) : base(game) { }

            public override void Update(GameTime gameTime)
            {
                ((LucidGame)Game).Physics.World.Step(Math.Min((float)gameTime.ElapsedGameTime.TotalSeconds, 1f / 30f));
                TriggerHandler.FireTriggers();
            }
        }

        static GameRunner start()
        {
            GameRunner runner = new GameRunner();
            runner.Game.Physics.Initialize(new Vector2(0, -9.8f));
            runner.Game.Components.Add(new WorldStepper(runner.Game));
            return runner;
        }

        static T add<T>(GameRunner runner, T physics, float x, float y) where T : CPhysics
        {
            physics.AttachPosition(new PhysPosition(x, y, 0));
            runner.Game.Components.Add(physics);
            return physics;
        }

        static Body bodyOf(Entity entity)
        {
            return GameRunner.Field<CBlockPhysics>(entity, "physics").Body;
        }

        static void floor(GameRunner runner, float y = 0)
        {
            runner.Join(new EPlatformWithPhysics("platform_test", new Vector2(0, y), 0, new Vector3(20, 0.2f, 1), new VerticesRectangle(20, 0.2f).Vertices, BodyType.Static, "floor", runner.Game));
        }

        /// <summary>The player as EPlayer builds it; standing on the floor its body is at y 1.26.</summary>
        static CPlayerPhysics player(GameRunner runner, float x, float y)
        {
            PhysPosition position = new PhysPosition(x, y, 0);
            CPlayerPhysics player = new CPlayerPhysics(runner.Game, position, 0.5f, 1.8f, 14f, 1f, 7f);
            runner.Game.Components.Add(player);
            return player;
        }

        [Fact]
        public void BoxFallsOntoFloorAndRests()
        {
            using (GameRunner runner = start())
            {
                floor(runner);
                Body box = bodyOf(runner.Join(new EModelWithPhysics("box", new Vector2(0, 3), 0, new Vector3(1.5f, 1.5f, 1), new VerticesRectangle(1.5f, 1.5f).Vertices, BodyType.Dynamic, "box1", runner.Game, 1)));
                runner.Frames(90);
                Assert.InRange(box.Position.Y, 0.83f, 0.851f);
                Assert.InRange(box.LinearVelocity.Length(), 0f, 0.01f);
                Assert.InRange(Math.Abs(box.Rotation), 0f, 0.001f);
            }
        }

        [Fact]
        public void PlayerRunsRightUprightUnderGoRight()
        {
            using (GameRunner runner = start())
            {
                floor(runner);
                CPlayerPhysics p = player(runner, 0, 1.3f);
                runner.Frames(20);
                p.GoRight();
                runner.Frames(40);
                Assert.True(p.Body.Position.X > 1.5f, "x " + p.Body.Position.X);
                Assert.True(p.Body.LinearVelocity.X > 2f, "vx " + p.Body.LinearVelocity.X);
                Assert.Equal(0f, p.Body.Rotation);
                Assert.InRange(p.Body.Position.Y, 1.2f, 1.3f);
            }
        }

        [Fact]
        public void JumpLiftsOnlyFromGroundAndFallDownFiresOnLanding()
        {
            using (GameRunner runner = start())
            {
                floor(runner);
                CPlayerPhysics p = player(runner, 0, 1.3f);
                int landings = 0;
                p.FallDown = () => landings++;
                runner.Frames(20);
                p.Jump();
                runner.Frames(10);
                Assert.True(p.IsJumping);
                Assert.True(p.Body.Position.Y > 1.8f, "y " + p.Body.Position.Y);
                float speed = p.Body.LinearVelocity.Y;
                p.Jump();
                Assert.Equal(speed, p.Body.LinearVelocity.Y);
                Assert.Equal(0, landings);
                runner.Frames(90);
                Assert.Equal(1, landings);
                Assert.False(p.IsJumping);
                p.Jump();
                Assert.True(p.Body.LinearVelocity.Y > 4f);
            }
        }

        [Fact]
        public void TouchingBearBroadcastsBearPickedWithItsBody()
        {
            using (GameRunner runner = start())
            {
                object picked = null;
                TriggerHandler.triggerDelegate handler = (sender, args) => picked = args;
                TriggerHandler.Subscribe(TriggerType.BearPicked, handler);
                try
                {
                    floor(runner);
                    CSensor bear = add(runner, new CSensor(new VerticesRectangle(0.5f, 0.5f).Vertices, BodyType.Static, "bear", runner.Game), 2, 1.5f);
                    CPlayerPhysics p = player(runner, 0, 1.3f);
                    runner.Frames(10);
                    Assert.Null(picked);
                    p.GoRight();
                    runner.Frames(60);
                    Assert.Same(bear.Body, picked);
                    Assert.True(p.Body.Position.X > 2.5f, "a sensor does not stop the player");
                }
                finally
                {
                    TriggerHandler.UnSubscribe(TriggerType.BearPicked, handler);
                }
            }
        }

        static Vertices ghostOutline()
        {
            return new Vertices { new Vector2(0.0f, -0.8f), new Vector2(-0.5f, 0.3f), new Vector2(-0.55f, 0.5f),
                new Vector2(-0.25f, 0.9f), new Vector2(0.25f, 0.9f), new Vector2(0.55f, 0.5f), new Vector2(0.5f, 0.3f) };
        }

        [Fact]
        public void GhostTurnsAtWallAndDiesWhenHitFast()
        {
            using (GameRunner runner = start())
            {
                runner.Join(new EPlatformWithPhysics("platform_test", new Vector2(-2, 3), 0, new Vector3(0.2f, 4, 1), new VerticesRectangle(0.2f, 4f).Vertices, BodyType.Static, "wall", runner.Game));
                EGhost1 ghost = runner.Join(new EGhost1(new PhysPosition(0, 3, 0), "ghost", GhostType.CollideWithEverything, runner.Game));
                CGhostPhysics physics = GameRunner.Field<CGhostPhysics>(ghost, "cGhostPhysics");
                Body body = physics.Body;
                Assert.True(physics.IsLeftDirection);
                runner.Frames(60);
                Assert.False(physics.IsLeftDirection);
                Assert.True(body.LinearVelocity.X > 0);
                Assert.InRange(body.Position.Y, 2.99f, 3.01f);
                Assert.True(ghost.IsActive);

                Body rock = bodyOf(runner.Join(new EModelWithPhysics("crate", new Vector2(6, 3), 0, new Vector3(0.4f, 0.4f, 1), new VerticesRectangle(0.4f, 0.4f).Vertices, BodyType.Dynamic, "rock", runner.Game)));
                rock.ApplyLinearImpulse(new Vector2(-20 * 0.16f, 0));
                runner.Frames(20);
                Assert.False(ghost.IsActive);
                Assert.True(body.IsDisposed);
                Assert.DoesNotContain(body, runner.Game.Physics.World.BodyList);
                Assert.True(rock.LinearVelocity.X < -19.9f, "a sensor ghost does not slow the rock");
            }
        }

        [Fact]
        public void PrismaticPlatformTravelsToLimitAndReturns()
        {
            using (GameRunner runner = start())
            {
                Body platform = bodyOf(runner.Join(new EPlatformWithPhysics("platform_test", new Vector2(0, 5), 0, new Vector3(2.4f, 0.1f, 1), new VerticesRectangle(2.4f, 0.1f).Vertices, new Vector2(1, 0), 2f, 80f, "shelf", runner.Game)));
                float farthest = 0, back = 1;
                for (int i = 0; i < 60; i++)
                {
                    runner.Frames(1);
                    farthest = Math.Max(farthest, platform.Position.X);
                    if (farthest > 0.99f)
                        back = Math.Min(back, platform.Position.X);
                    Assert.InRange(platform.Position.Y, 4.999f, 5.001f);
                }
                Assert.InRange(farthest, 0.99f, 1.001f);
                Assert.InRange(back, -0.001f, 0.2f);
            }
        }

        [Fact]
        public void ZombieAttackSensorReportsPlayerAndDelayedHitDamagesHim()
        {
            using (GameRunner runner = start())
            {
                int damage = 0;
                TriggerHandler.triggerDelegate handler = (sender, args) => damage += (int)args;
                TriggerHandler.Subscribe(TriggerType.DamageToPlayer, handler);
                try
                {
                    floor(runner);
                    CZombiePhysics zombie = new CZombiePhysics(ghostOutline(), BodyType.Dynamic, runner.Game);
                    int attacks = 0, damageAtAttack = -1;
                    zombie.Attack = () => { attacks++; damageAtAttack = damage; };
                    add(runner, zombie, 0, 1.5f);
                    CPlayerPhysics p = player(runner, 1.3f, 1.3f);
                    runner.Frames(10);
                    Assert.Equal(1, attacks);
                    Assert.Equal(0, damageAtAttack);
                    runner.Frames(100);
                    Assert.Equal(1, damage);
                    Assert.True(p.Body.Position.X > 1.35f, "the hit pushes the player away, x " + p.Body.Position.X);
                }
                finally
                {
                    TriggerHandler.UnSubscribe(TriggerType.DamageToPlayer, handler);
                }
            }
        }
    }
}
