using System;
using Microsoft.Xna.Framework;
using ProjectMercury;
using Xunit;

namespace Lucid0.Tests
{
    public class ParticleEffectTests
    {
        [Fact]
        public void GhostDeathBurstMovesFadesAndAgesOut()
        {
            using (var runner = new GameRunner())
            {
                CParticleEffect death = new CParticleEffect("ghostdeath", new Position(), runner.Game);
                runner.Game.Components.Add(death);
                ParticleEffect effect = GameRunner.Field<ParticleEffect>(death, "particleEffect");
                Assert.NotNull(effect.ParticleTexture);

                death.Trigger(new Vector2(0, 0));
                Vector2 start = effect.Particles[0].Position;
                death.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.25)));
                runner.Frames(1);

                Assert.Equal(effect.ReleaseQuantity, effect.Particles.Count);
                Assert.All(effect.Particles, p => Assert.InRange(p.Opacity, 0.01f, 0.99f));
                Assert.Contains(effect.Particles, p => Vector2.Distance(p.Position, start) > 1f);

                death.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(effect.Lifetime)));
                Assert.Empty(effect.Particles);
            }
        }
    }
}
