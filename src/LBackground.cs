/*
 * Draws one texture from the Textures folder, stretched over the whole back buffer each frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lucid0
{
    public class LBackground:DrawableGameComponent
    {
        Game game;
        protected SpriteBatch spriteBatch;
        Texture2D texture;
        /// <summary>
        /// Set once content is loaded. If Update runs before LoadContent has, Update loads the
        /// content itself, and this flag keeps that to once.
        /// </summary>
        bool init;
        String backgroundFile;

        public LBackground(String backgroundFile, Game _game):base(_game)
        {
            game = _game;
            init = false;
            this.backgroundFile = backgroundFile;
            
        }

        protected override void LoadContent()
        {
            init = true;
            spriteBatch = new SpriteBatch(base.Game.GraphicsDevice);
            texture = base.Game.Content.Load<Texture2D>("Textures/" + backgroundFile);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (!init)
            {
                init = true;
                LoadContent();
            }
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            // The rectangle is read from the back buffer on every draw, so the image keeps filling
            // the screen after a resolution change.
            Rectangle screenSize = new Rectangle(0, 0, game.GraphicsDevice.PresentationParameters.BackBufferWidth, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            spriteBatch.Draw(texture, screenSize, Color.White);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
