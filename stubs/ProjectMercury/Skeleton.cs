// Stand-in for the Mercury particle engine (no registry serves it): the members the game calls.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectMercury
{
    public class ParticleEffect
    {
        public void LoadContent(ContentManager content) { throw new NotImplementedException(); }
        public void Initialise() { throw new NotImplementedException(); }
        public void Trigger(Vector2 position) { throw new NotImplementedException(); }
        public void Update(float deltaSeconds) { throw new NotImplementedException(); }
    }
}

namespace ProjectMercury.Renderers
{
    public abstract class Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService { get; set; }
        public abstract void LoadContent(ContentManager content);
        public abstract void RenderEffect(ParticleEffect effect);
    }

    public class SpriteBatchRenderer : Renderer
    {
        public override void LoadContent(ContentManager content) { throw new NotImplementedException(); }
        public override void RenderEffect(ParticleEffect effect) { throw new NotImplementedException(); }
    }
}
