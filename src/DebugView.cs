/*
 * Draws debug outlines for physics bodies. They are hidden until Y is pressed, and each further
 * press toggles them. Bodies are registered through BodyAdded and dropped when the physics world
 * removes them. Every view draws itself inside one shared sprite batch pass.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

using FarseerPhysics.Dynamics;

namespace Lucid0
{
    public class DebugView : DrawableGameComponent
    {
        List<BodyDebugView> debugViews;
        Game game;
        SpriteBatch spriteBatch;

        BasicEffect basicEffect;

        public DebugView(Game game)
            : base(game)
        {

            Visible = false;

            this.game = game;

            debugViews = new List<BodyDebugView>();


        }
        protected override void LoadContent()
        {

            spriteBatch = new SpriteBatch(Game.GraphicsDevice);

            basicEffect = new BasicEffect(Game.GraphicsDevice);
            basicEffect.VertexColorEnabled = true;
            // The transforms are read from the scene once, at load time.
            basicEffect.World = (Game as LucidGame).Scene.WorldMatrix;
            basicEffect.View = (Game as LucidGame).Scene.Camera.ViewMatrix;
            basicEffect.Projection = (Game as LucidGame).Scene.ProjectionMatrix;

            (Game as LucidGame).Physics.World.BodyRemoved += BodyRemoved;

            base.LoadContent();
        }

        /// <summary>
        /// Must run after LoadContent, since each view receives the sprite batch and effect created
        /// there.
        /// </summary>
        public void BodyAdded(Body body)
        {
            debugViews.Add(new BodyDebugView(body, Color.Green, spriteBatch, basicEffect, game));
        }
        public void BodyRemoved(Body body)
        {
            for (int i = 0; i < debugViews.Count; i++)
            {
                // Views are matched to the removed body by reference.
                if(body == debugViews[i].body)
                    debugViews.Remove(debugViews[i]);
            }
        }
        KeyboardState keyboardState, prevkeyboardState;
        public override void Update(GameTime gameTime)
        {
            keyboardState = Keyboard.GetState();
            // Toggles on the press edge only, so holding Y flips visibility once.
            if (keyboardState.IsKeyDown(Keys.Y) && !prevkeyboardState.IsKeyDown(Keys.Y))
                Visible = !Visible;
            prevkeyboardState = keyboardState;
            

            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            // DrawableGameComponent calls Draw only while Visible is true.
            spriteBatch.Begin();
            foreach (BodyDebugView debugView in debugViews)
            {
                debugView.Draw();
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
