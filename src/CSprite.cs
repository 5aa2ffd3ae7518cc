using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lucid0
{
    /// <summary>
    /// Draws a whole texture from Textures/ stretched into a fixed screen rectangle, tinted wheat.
    /// </summary>
    class CSprite : DrawableGameComponent
    {
        private string texturePath = "Textures/";
        private Texture2D texture;
        private string textureName;
        private Rectangle destRectangle;

        protected SpriteBatch spriteBatch;

        public CSprite(string textureName, Rectangle destRectangle, Game game)
            : base(game)
        {
            this.textureName = textureName;

            this.destRectangle = destRectangle;
        }

        public void ChangeTexture(string textureName)
        {
            this.textureName = textureName;
            // Before LoadContent the texture is null, so only the name changes and LoadContent
            // later loads the new one.
            if (texture != null)
            {
                // The old texture stays: the content manager shares it with every other user of the
                // asset.
                texture = Game.Content.Load<Texture2D>(texturePath + textureName);
            }
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            texture = Game.Content.Load<Texture2D>(texturePath + textureName);
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            spriteBatch.Dispose();
            // The texture stays: the content manager shares it with every other user of the asset,
            // and a sprite of a finished level is unloaded whenever it is collected.
            base.UnloadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(texture, destRectangle, new Rectangle(0, 0, texture.Width, texture.Height), Color.Wheat);
            spriteBatch.End();
            
            base.Draw(gameTime);
        }


    }
}
