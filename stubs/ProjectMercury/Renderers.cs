// Stand-in for the Mercury particle engine (no registry serves it): renderers of particle effects.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectMercury.Renderers
{
    /// <summary>
    /// Draws the live particles of an effect on the device of GraphicsDeviceService.
    /// </summary>
    public abstract class Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService { get; set; }
        public abstract void LoadContent(ContentManager content);
        public abstract void RenderEffect(ParticleEffect effect);
    }

    /// <summary>
    /// Draws each particle as its effect's texture, centred on the particle, tinted and faded.
    /// </summary>
    public class SpriteBatchRenderer : Renderer
    {
        SpriteBatch spriteBatch;

        public override void LoadContent(ContentManager content)
        {
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        public override void RenderEffect(ParticleEffect effect)
        {
            if (effect.Particles.Count == 0)
                return;

            Texture2D texture = effect.ParticleTexture;
            Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            foreach (Particle particle in effect.Particles)
                spriteBatch.Draw(texture, particle.Position, null, effect.Colour * particle.Opacity, 0f, origin, effect.Scale, SpriteEffects.None, 0f);
            spriteBatch.End();
        }
    }
}
