/*
 * Plays level 1 inside a GameRunner, stepping whole frames. Private fields and methods are reached
 * by name through GameRunner.Field and GameRunner.Call, and each check looks at physics bodies,
 * heart sprites, menus or the game's component list. Shared helpers teleport bodies, send damage
 * triggers, count visible hearts, fetch a menu level's LMenu and hold an arrow key for a number of
 * frames. Every test enters the level through start, which deletes the Lucid0.Level1 file first,
 * so positions saved by the editor test cannot change the level the other tests load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using SkinnedModel;
using Xunit;

namespace Lucid0.Tests
{
    /// <summary>
    /// Level 1 as LevelHandler builds it; keys are replaced by the calls their handlers make.
    /// </summary>
    public class Level1Tests
    {
        static Level1 start(GameRunner runner)
        {
            File.Delete("Lucid0.Level1");
            runner.Game.LevelHandler.GoToLevel(1);
            // One frame lets the level handler add the Level1 component; Single fails if there are
            // none or more than one.
            runner.Frames(1);
            return runner.Game.Components.OfType<Level1>().Single();
        }

        static T entity<T>(Level level, string name) where T : Entity
        {
            // Throws if no entity, or more than one, has the name, and throws on the cast if the
            // entity has a different type.
            return (T)level.Entities.Single(e => e.Name == name);
        }

        static CPlayerPhysics playerBody(Level level)
        {
            return GameRunner.Field<CPlayerPhysics>(entity<EPlayer>(level, "player"), "cPlayerPhysics");
        }

        static void teleport(CPhysics physics, float x, float y)
        {
            EditPhysicsMove.SetPosition(physics, physics.Body, x, y, 0);
        }

        static void damage(int times)
        {
            // Each trigger deals one point of damage; callers step frames before checking hearts.
            for (int i = 0; i < times; i++)
                TriggerHandler.Broadcast(new Trigger(null, TriggerType.DamageToPlayer, 1));
        }

        static int hearts(Level level)
        {
            // A heart counts only while its sprite is visible; the tests treat a full bar as 5.
            return GameRunner.Field<List<CSprite>>(entity<EHealthBar>(level, "healthbar"), "lifes").Count(s => s.Visible);
        }

        static LMenu menuOf<T>(GameRunner runner) where T : Level
        {
            // Expects the menu level to hold a single entity, whose first page is its lMenu1
            // field.
            return GameRunner.Field<LMenu>(runner.Game.Components.OfType<T>().Single().Entities.Single(), "lMenu1");
        }

        /// <summary>A held arrow: its first frame, then the held frames, then its release.</summary>
        static void hold(GameRunner runner, CPlayerControler keys, string pressed, string held)
        {
            GameRunner.Call(keys, pressed);
            // The held call comes after each of 40 frames, so a hold lasts 40 frames before the
            // "stop" call.
            for (int i = 0; i < 40; i++)
            {
                runner.Frames(1);
                GameRunner.Call(keys, held);
            }
            GameRunner.Call(keys, "stop");
        }

        [Fact]
        public void PlayerRunsBothWaysJumpsOnlyFromGroundAndCameraFollows()
        {
            using (var runner = new GameRunner())
            {
                Level1 level = start(runner);
                CPlayerControler keys = GameRunner.Field<CPlayerControler>(entity<EPlayer>(level, "player"), "cPlayerControler");
                Body body = playerBody(level).Body;
                // The roof is the one clear floor of the house.
                teleport(playerBody(level), 0, 42.5f);
                // Sixty frames let the player land on the roof before the starting x is read.
                runner.Frames(60);
                float x = body.Position.X;
                hold(runner, keys, "goRight", "moveRightInAir");
                Assert.True(body.Position.X > x + 0.5f, "right " + body.Position.X);
                x = body.Position.X;
                hold(runner, keys, "goLeft", "moveLeftInAir");
                Assert.True(body.Position.X < x - 0.5f, "left " + x + " to " + body.Position.X);

                // The player settles back on the roof before the jump, so the first jump starts
                // from the ground.
                runner.Frames(20);
                float y = body.Position.Y;
                GameRunner.Call(keys, "jump");
                runner.Frames(10);
                Assert.True(body.Position.Y > y + 0.5f, "jump " + body.Position.Y);
                float rising = body.LinearVelocity.Y;
                // A second jump while rising must leave the vertical velocity exactly as it was,
                // which shows jumping works only from the ground.
                GameRunner.Call(keys, "jump");
                Assert.Equal(rising, body.LinearVelocity.Y);
                runner.Frames(1);
                // Camera follow: the view translation's Y must equal 2 minus the player's Y to one
                // decimal place; a player at 43.0 gives -41.0.
                Assert.Equal(body.Position.Y - 2, -runner.Game.Scene.Camera.ViewMatrix.Translation.Y, 1);
            }
        }

        [Fact]
        public void DamageTakesHeartsAndDeathResetsLevelAndWakesAtCheckpoint()
        {
            using (var runner = new GameRunner())
            {
                Level1 level = start(runner);
                CPlayerPhysics player = playerBody(level);
                // checkpoint1 lies on the floor at y 15, away from the origin a player wakes at by default.
                teleport(player, 0, 16.5f);
                // Three frames give the checkpoint time to record the player's position.
                runner.Frames(3);
                Vector2 checkpoint = GameRunner.Field<Vector2>(entity<EPlayer>(level, "player"), "checkpointPosition");
                Assert.InRange(checkpoint.Y, 15.5f, 17f);

                CGhostPhysics ghost = GameRunner.Field<CGhostPhysics>(entity<EGhost1>(level, "ghost4"), "cGhostPhysics");
                // Putting ghost4 on the player costs exactly one heart, taking 5 down to 4.
                ghost.Body.SetTransform(player.Body.Position, 0);
                runner.Frames(2);
                Assert.Equal(4, hearts(level));

                // Boxes are made first so the death reset can be seen to clear them.
                TriggerHandler.Broadcast(new Trigger(null, TriggerType.StartBoxGenerating, null));
                runner.Frames(40);
                EBoxGenerator generator = entity<EBoxGenerator>(level, "boxgenerator");
                Assert.NotEmpty(GameRunner.Field<List<Entity>>(generator, "boxes"));
                teleport(player, 5, 30);
                // After these three hits the player has one heart left, so the hit of two that
                // follows is fatal.
                damage(3);
                // A hit of two at one heart left kills too.
                TriggerHandler.Broadcast(new Trigger(null, TriggerType.DamageToPlayer, 2));
                runner.Frames(2);

                // Death shows the wake-up menu, takes the level out of the components and puts the
                // player back at the checkpoint.
                Assert.Contains(runner.Game.Components, c => c is MenuWakeUp);
                Assert.DoesNotContain(level, runner.Game.Components);
                Assert.Equal(checkpoint, player.Body.Position);
                // After waking the player has two hearts, not a full bar.
                Assert.Equal(2, hearts(level));
                Assert.Empty(GameRunner.Field<List<Entity>>(generator, "boxes"));
                Assert.False(GameRunner.Field<bool>(generator, "isGenerating"));
                // The zombie and the moving platform must be back at the fixed positions asserted,
                // not where they had moved during play.
                Position zombie = entity<EZombie>(level, "zombie1").GetPosition();
                Assert.Equal(7.0f, zombie.X, 3);
                Assert.Equal(-23.43482f, zombie.Y, 3);
                Assert.Equal(new Vector2(-7.44999f, -9.649999f), GameRunner.Field<CBlockPhysics>(entity<EPlatformWithPhysics>(level, "moving5_2"), "physics").Body.Position);
            }
        }

        [Fact]
        public void TouchedBearsDisappearAndBearBarCounts()
        {
            using (var runner = new GameRunner())
            {
                Level1 level = start(runner);
                CText count = GameRunner.Field<CText>(entity<EBearBar>(level, "bearbar"), "cText");
                // Landing at x 8 touches bear1 only, so the bar reads "x1"; dropping three units
                // lower reaches the next bear and the bar reads "x2".
                teleport(playerBody(level), 8, 36.5f);
                runner.Frames(3);
                Assert.False(entity<EBear>(level, "bear1").IsActive);
                Assert.True(entity<EBear>(level, "bear2").IsActive);
                Assert.Equal("x1", count.Text);
                teleport(playerBody(level), 8, 33.5f);
                runner.Frames(3);
                Assert.Equal("x2", count.Text);
            }
        }

        [Fact]
        public void GhostTurnsAtBorderAndDiesWithBurstWhenHitFast()
        {
            using (var runner = new GameRunner())
            {
                Level1 level = start(runner);
                EGhost1 ghost = entity<EGhost1>(level, "ghost2");
                CGhostPhysics physics = GameRunner.Field<CGhostPhysics>(ghost, "cGhostPhysics");
                Body body = physics.Body;
                // Heading right and set just inside x 9, the ghost must have turned left within 15
                // frames and stayed in the x range 8 to 9.1 at a constant height of 5.
                GameRunner.Call(physics, "GoRight");
                body.SetTransform(new Vector2(8.9f, 5), 0);
                runner.Frames(15);
                Assert.True(physics.IsLeftDirection);
                Assert.InRange(body.Position.X, 8f, 9.1f);
                Assert.Equal(5f, body.Position.Y);
                // Past the border but heading back, it keeps its way at its patrol speed.
                body.SetTransform(new Vector2(9.5f, 5), 0);
                runner.Frames(20);
                Assert.True(body.Position.X < 9.2f, "stuck at " + body.Position.X);
                // The patrol velocity is -2 divided by the body's mass; for a mass of 4 that is
                // -0.5, checked to four decimals.
                Assert.Equal(-2f / body.Mass, body.LinearVelocity.X, 4);

                Body crate = GameRunner.Field<CBlockPhysics>(entity<EModelWithPhysics>(level, "box1f4"), "physics").Body;
                // The crate starts 1.5 units to the ghost's right and is pushed left with an
                // impulse of -3.75; a hit that fast kills the ghost, disposes its body and starts
                // the death particle burst.
                crate.SetTransform(body.Position + new Vector2(1.5f, 0), 0);
                crate.ApplyLinearImpulse(new Vector2(-15f * 0.25f, 0));
                runner.Frames(10);
                Assert.False(ghost.IsActive);
                Assert.True(body.IsDisposed);
                var burst = GameRunner.Field<ProjectMercury.ParticleEffect>(GameRunner.Field<CParticleEffect>(ghost, "cDeathEffect"), "particleEffect");
                Assert.NotEmpty(burst.Particles);
            }
        }

        [Fact]
        public void ZombieTurnsToPlayerAndItsSensorStartsBoxGenerator()
        {
            using (var runner = new GameRunner())
            {
                Level1 level = start(runner);
                EZombie zombie = entity<EZombie>(level, "zombie1");
                CZombiePhysics physics = GameRunner.Field<CZombiePhysics>(zombie, "cZombiePhysics");
                Body first = physics.Body;
                // The zombie starts to the player's right at the same height, so within 80 frames
                // it must face left.
                teleport(physics, 4.3f, -23.6f);
                teleport(playerBody(level), -5, -23.6f);
                runner.Frames(80);
                Assert.True(physics.IsLeftDirection);
                // Turning gives the zombie a new Body object, so any reference taken before the
                // turn goes stale.
                Assert.NotSame(first, physics.Body);

                EBoxGenerator generator = entity<EBoxGenerator>(level, "boxgenerator");
                // Waits up to 120 frames for the generator to start rather than relying on an
                // exact frame, then gives two more frames for the first box.
                for (int i = 0; i < 120 && !GameRunner.Field<bool>(generator, "isGenerating"); i++)
                    runner.Frames(1);
                Assert.True(GameRunner.Field<bool>(generator, "isGenerating"));
                runner.Frames(2);
                Assert.NotEmpty(GameRunner.Field<List<Entity>>(generator, "boxes"));
            }
        }

        [Fact]
        public void ZombieAttacksTouchingPlayerHitsHimLateAndWalksAgain()
        {
            using (var runner = new GameRunner())
            {
                Level1 level = start(runner);
                EZombie zombie = entity<EZombie>(level, "zombie1");
                CZombiePhysics physics = GameRunner.Field<CZombiePhysics>(zombie, "cZombiePhysics");
                CAnimatedModel model = GameRunner.Field<CAnimatedModel>(zombie, "cAnimatedModel");
                AnimationClip[] clips = GameRunner.Field<AnimationClip[]>(model, "clips");
                Func<AnimationClip> playing = () => GameRunner.Field<AnimationClip>(GameRunner.Field<AnimationPlayer>(model, "animationPlayer"), "currentClip");
                // The zombie faces right; its attack sensor reaches the player standing beside it.
                teleport(physics, -5, -23.6f);
                teleport(playerBody(level), -3.7f, -23.75f);
                runner.Frames(10);
                // Ten frames after contact the attack clip is playing, and the hearts are still
                // full.
                Assert.Same(clips[2], playing());
                Assert.Equal(5, hearts(level));

                // The hit comes 1.4 s after the attack starts.
                runner.Frames(80);
                // Ninety frames after contact in all, the player has lost exactly one heart.
                Assert.Equal(4, hearts(level));

                // The player gone, the end of ATTACK walks the zombie right again.
                teleport(playerBody(level), 5, 30);
                runner.Frames(20);
                // With the player gone, the walk clip is back and the joint motor speed is -1, the
                // value used for walking right.
                Assert.Same(clips[1], playing());
                Assert.Equal(-1f, GameRunner.Field<RevoluteJoint>(physics, "revJoint").MotorSpeed);
            }
        }

        [Fact]
        public void MovingShelfTravelsToItsLimitAndTurnsBack()
        {
            using (var runner = new GameRunner())
            {
                Level1 level = start(runner);
                Body shelf = GameRunner.Field<CBlockPhysics>(entity<EModelWithPhysics>(level, "movingblock1"), "physics").Body;
                float farthest = 0;
                // Over 330 frames the farthest x is tracked while y must stay at 16 on every
                // frame.
                for (int i = 0; i < 330; i++)
                {
                    runner.Frames(1);
                    farthest = Math.Max(farthest, shelf.Position.X);
                    Assert.Equal(16f, shelf.Position.Y, 3);
                }
                // It starts at x 6 and may travel 5 to the right.
                Assert.Equal(11f, farthest, 1);
                // Ending at least 0.3 left of its farthest point shows that the shelf turned back.
                Assert.True(shelf.Position.X < farthest - 0.3f, "back to " + shelf.Position.X);
            }
        }

        [Fact]
        public void BoxGeneratorDropsEveryIntervalUpToItsLimit()
        {
            using (var runner = new GameRunner())
            {
                // No level is loaded; only the physics world is set up, with gravity -9.8.
                runner.Game.Physics.Initialize(new Vector2(0, -9.8f));
                EBoxGenerator generator = new EBoxGenerator("crate", new Position(0, -15, 0), 500, 1, 1, new Vector2(17, 0.1f), "boxgenerator", runner.Game, 2);
                TriggerHandler.Broadcast(new Trigger(null, TriggerType.StartBoxGenerating, null));
                // No frame runs in this test, so the queued start trigger is delivered by hand.
                TriggerHandler.FireTriggers();
                List<int> counts = new List<int>();
                for (int i = 0; i < 6; i++)
                {
                    // Each Update passes 300 ms of elapsed time; the counts 0, 1, 1, 2, 2, 2 match
                    // one box per 500 ms of accumulated time, capped at two, after which
                    // generation stops.
                    generator.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(300)));
                    counts.Add(GameRunner.Field<List<Entity>>(generator, "boxes").Count);
                }
                Assert.Equal(new[] { 0, 1, 1, 2, 2, 2 }, counts);
                Assert.False(GameRunner.Field<bool>(generator, "isGenerating"));
            }
        }

        [Fact]
        public void InLevelMenuResumesWakesUpAndQuitsToMainMenu()
        {
            using (var runner = new GameRunner())
            {
                Level1 level = start(runner);
                Body body = playerBody(level).Body;
                // Thirty frames let the player settle before the pause.
                runner.Frames(30);
                runner.Game.LevelHandler.ShowMenuInGame();
                runner.Frames(2);
                Vector2 paused = body.Position;
                runner.Frames(10);
                // While the in-game menu is shown the level is out of the components, so its world
                // does not move.
                Assert.Equal(paused, body.Position);
                Assert.DoesNotContain(level, runner.Game.Components);
                // The first in-game item resumes the level.
                menuOf<MenuInGame>(runner).DoAction();
                runner.Frames(1);
                Assert.Contains(level, runner.Game.Components);

                teleport(playerBody(level), 5, 30);
                runner.Game.LevelHandler.ShowMenuInGame();
                LMenu inLevel = menuOf<MenuInGame>(runner);
                // The second in-game item opens the wake-up menu, whose first item puts the player
                // back at the origin.
                inLevel.KeyDown();
                inLevel.DoAction();
                runner.Frames(1);
                Assert.Contains(runner.Game.Components, c => c is MenuWakeUp);
                menuOf<MenuWakeUp>(runner).DoAction();
                runner.Frames(1);
                Assert.Contains(level, runner.Game.Components);
                Assert.InRange(body.Position.Length(), 0f, 0.1f);

                runner.Game.LevelHandler.ShowMenuInGame();
                inLevel.KeyDown();
                // The same item again, chosen now, leaves the main menu as the only level and its
                // music playing; the content manager returns the song instance it already loaded.
                inLevel.DoAction();
                Assert.IsType<Menu>(Assert.Single(runner.Game.Components.OfType<Level>()));
                Assert.Same(runner.Game.Content.Load<Song>("Music/menu"), MediaPlayer.Queue.ActiveSong);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                // A new game from the main menu starts the story in place of the menu.
                runner.StartStory();
                Assert.Empty(runner.Game.Components.OfType<Menu>());
            }
        }

        [Fact]
        public void WakeUpMenuDreamAgainRestartsCleanlyAndKonecQuits()
        {
            using (var runner = new GameRunner())
            {
                Level1 level = start(runner);
                // Three hits leave two hearts before the wake-up menu's second item restarts the
                // level.
                damage(3);
                runner.Frames(1);
                runner.Game.LevelHandler.ShowMenuInGame();
                LMenu inLevel = menuOf<MenuInGame>(runner);
                inLevel.KeyDown();
                inLevel.DoAction();
                LMenu wakeUp = menuOf<MenuWakeUp>(runner);
                wakeUp.KeyDown();
                wakeUp.DoAction();
                runner.Frames(1);

                Level1 again = runner.Game.Components.OfType<Level1>().Single();
                Assert.NotSame(level, again);
                // The restarted level is a new instance with full hearts.
                Assert.Equal(5, hearts(again));
                // The old level's player, two hearts from death, must not die with the new one's hits.
                damage(2);
                runner.Frames(2);
                Assert.Equal(3, hearts(again));
                Assert.Empty(runner.Game.Components.OfType<MenuWakeUp>());

                // Three more hits take the new player from three hearts to zero.
                damage(3);
                runner.Frames(2);
                // Reuses the earlier wakeUp LMenu object; the test expects this to end with the
                // main menu alone.
                wakeUp.KeyDown();
                wakeUp.DoAction();
                Assert.Single(runner.Game.Components.OfType<Menu>());
                Assert.Empty(runner.Game.Components.OfType<MenuWakeUp>());
            }
        }

        [Fact]
        public void EditorFreezesWorldMovesSelectedAndSavesAndLoadsLevelFile()
        {
            using (var runner = new GameRunner())
            {
                Level1 level = start(runner);
                try
                {
                    runner.Frames(30);
                    // Edit mode is switched on by setting the private flag and then calling
                    // modeChanged.
                    typeof(Level).GetField("isEdited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(level, true);
                    GameRunner.Call(level, "modeChanged");
                    int box = level.Entities.FindIndex(e => e.Name == "box1");
                    // Selecting box1 marks its model as edited and leaves entity 0 unselected.
                    GameRunner.Call(level, "changeEntitiesActivness", box);
                    Assert.True(GameRunner.Field<CModel>(level.Entities[box], "model").IsEdited);
                    Assert.False(level.Entities[0].IsEdited);

                    Body body = GameRunner.Field<CBlockPhysics>(level.Entities[box], "physics").Body;
                    Vector2 start = body.Position;
                    // Twenty MoveUp calls add 1 to y, which is 0.05 each; RotateLeft adds 0.01
                    // rad.
                    for (int i = 0; i < 20; i++)
                        level.Entities[box].MoveUp();
                    float rotation = body.Rotation;
                    level.Entities[box].RotateLeft();
                    Vector2 moved = body.Position;
                    Assert.Equal(start.X, moved.X, 3);
                    Assert.Equal(start.Y + 1f, moved.Y, 3);
                    // Ten frames of edit mode leave the box where it is, because the world is
                    // frozen.
                    runner.Frames(10);
                    Assert.Equal(moved, body.Position);
                    Assert.Equal(rotation + 0.01f, body.Rotation, 4);

                    GameRunner.Call(level, "savePositions");
                    level.Entities[box].MoveRight();
                    // loadPositions restores the saved position and undoes the MoveRight made
                    // after saving.
                    GameRunner.Call(level, "loadPositions");
                    Assert.Equal(moved, body.Position);

                    // box1 is deselected before the last MoveLeft, and the restarted level, read
                    // from Lucid0.Level1, must still load the saved position.
                    GameRunner.Call(level, "changeEntitiesActivness", 0);
                    level.Entities[box].MoveLeft();
                    typeof(Level).GetField("isEdited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(level, false);
                    GameRunner.Call(level, "modeChanged");
                    runner.Game.LevelHandler.RestartLevel();
                    Level1 again = runner.Game.Components.OfType<Level1>().Single();
                    Body loaded = GameRunner.Field<CBlockPhysics>(entity<EModelWithPhysics>(again, "box1"), "physics").Body;
                    Assert.Equal(moved, loaded.Position);
                }
                finally
                {
                    // The saved file is removed even when a check fails, so later tests load the
                    // level's default positions.
                    File.Delete("Lucid0.Level1");
                }
            }
        }
    }
}
