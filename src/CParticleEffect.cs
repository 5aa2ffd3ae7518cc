/*
 * Wraps a particle effect from the EffectLibrary content folder as a drawable game component that
 * fires at world positions. LoadContent replaces the empty effect made in the constructor, so
 * triggers made before content is loaded go to an effect that is then discarded. Trigger turns a
 * world point into screen pixels through the scene's projection, camera view and world matrices,
 * since the sprite-batch renderer draws in screen space. With EmitContinuously set, Update
 * triggers at the stored position every frame before advancing the effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury;
using ProjectMercury.Renderers;
using System;

namespace Lucid0
{
    class CParticleEffect : DrawableGameComponent
    {
        ParticleEffect particleEffect;
        Renderer particleRenderer;

        SpriteBatch spriteBatch;
        /// <summary>
        /// tylko pro kontinualní emetor
        /// </summary>
        public bool EmitContinuously;
        String effectName;
        String effectRoot = "EffectLibrary/";
        Position position;

        public CParticleEffect(String effectName, Position position, Game game)
            : base(game)
        {
            EmitContinuously = false;
            this.effectName =  effectName;
            // The Position object is kept by reference, so later changes to its X and Y move where
            // Trigger() fires.
            this.position = position;
            
            // The graphics device service must already be registered in Game.Services when this
            // constructor runs.
            IGraphicsDeviceService graphicsDeviceService = (IGraphicsDeviceService)base.Game.Services.GetService(typeof(IGraphicsDeviceService));
            particleRenderer = new SpriteBatchRenderer { GraphicsDeviceService = graphicsDeviceService };
            particleEffect = new ParticleEffect();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            particleEffect = base.Game.Content.Load<ParticleEffect>(effectRoot + effectName);
            particleEffect.LoadContent(base.Game.Content);
            particleEffect.Initialise();

            particleRenderer.LoadContent(base.Game.Content);
            base.LoadContent();
        }

        public void Trigger(Vector2 position)
        {
            Matrix viewMatrix = ((LucidGame)Game).Scene.Camera.ViewMatrix;
            Matrix projectionMatrix = ((LucidGame)Game).Scene.ProjectionMatrix;
            Matrix worldMatrix = ((LucidGame)Game).Scene.WorldMatrix;

            Vector3 newPosition = Game.GraphicsDevice.Viewport.Project(new Vector3(position.X, position.Y, 0), projectionMatrix, viewMatrix, worldMatrix);

            particleEffect.Trigger(new Vector2(newPosition.X, newPosition.Y));
        }

        public void Trigger()
        {
            Trigger(position.ToVector2());
        }

        public override void Update(GameTime gameTime)
        {
            if (EmitContinuously)
                Trigger(); 

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Elapsed time goes in as seconds, e.g. about 0.0167 at 60 updates per second.
            particleEffect.Update(elapsedTime);


            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            particleRenderer.RenderEffect(particleEffect);
            base.Draw(gameTime);
        }

        
    }
}
