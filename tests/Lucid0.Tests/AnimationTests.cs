using System;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;
using SkinnedModel;
using Xunit;

namespace Lucid0.Tests
{
    public class AnimationTests
    {
        /// <summary>Updates the model, as the game does each frame, just past the clip's end.</summary>
        static void passEnd(CAnimatedModel model, int clip)
        {
            TimeSpan duration = GameRunner.Field<AnimationClip[]>(model, "clips")[clip].Duration;
            model.Update(new GameTime(TimeSpan.Zero, duration + TimeSpan.FromMilliseconds(10)));
        }

        static AnimationClip playing(CAnimatedModel model)
        {
            return GameRunner.Field<AnimationClip>(GameRunner.Field<AnimationPlayer>(model, "animationPlayer"), "currentClip");
        }

        [Fact]
        public void PlayerIdleToRunEndStartsRunAndRunsRight()
        {
            using (var runner = new GameRunner())
            {
                runner.Game.Physics.Initialize(new Vector2(0, -9.8f));
                EPlayer player = new EPlayer("player", runner.Game);
                runner.Join(player);
                runner.Frames(1);
                CAnimatedModel model = GameRunner.Field<CAnimatedModel>(player, "cAnimatedModel");

                model.StartAnimation((int)Animations.IDLE_TO_RUN);
                passEnd(model, (int)Animations.IDLE_TO_RUN);

                Assert.Same(GameRunner.Field<AnimationClip[]>(model, "clips")[(int)Animations.RUN], playing(model));
                RevoluteJoint joint = GameRunner.Field<RevoluteJoint>(GameRunner.Field<CPlayerPhysics>(player, "cPlayerPhysics"), "revJoint");
                Assert.Equal(-14f, joint.MotorSpeed);
            }
        }

        [Fact]
        public void ZombieAttackEndWalksAgainAndTellsPhysics()
        {
            using (var runner = new GameRunner())
            {
                runner.Game.Physics.Initialize(new Vector2(0, -9.8f));
                EZombie zombie = new EZombie(new PhysPosition(4, -15, 0), "zombie1", runner.Game);
                runner.Join(zombie);
                runner.Frames(1);
                CAnimatedModel model = GameRunner.Field<CAnimatedModel>(zombie, "cAnimatedModel");

                GameRunner.Call(zombie, "attack");
                passEnd(model, 2);

                Assert.Same(GameRunner.Field<AnimationClip[]>(model, "clips")[1], playing(model));
                // attackReachedEnd with no player in reach sends the zombie walking right again.
                CZombiePhysics physics = GameRunner.Field<CZombiePhysics>(zombie, "cZombiePhysics");
                Assert.Equal(-1f, GameRunner.Field<RevoluteJoint>(physics, "revJoint").MotorSpeed);
            }
        }
    }
}
