/*
 * Draws one string at a fixed screen position, using a SpriteFont loaded by name from the Fonts
 * folder, in red unless Color is changed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Lucid0
{
    /// <summary>
    /// A texthez szükséges funkciókat tartalmazza.
    /// </summary>
    public class CText : DrawableGameComponent
    {
        /// <summary>
        /// Prefixed to fontName in LoadContent, so a fontName of "Menu" loads the asset
        /// "Fonts/Menu".
        /// </summary>
        private string fontPath = "Fonts/";

        private SpriteFont spriteFont;
        private string fontName;
  
        private string text;
        public string Text 
        { 
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }
        
        public Color color;
        public Color Color 
        { 
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        private Vector2 position;

        protected SpriteBatch spriteBatch;

        public CText(string text, string fontName, Vector2 position, Game game)
            : base(game)
        {
            
            color = Color.Red;
            this.fontName = fontName;
            this.text = text;
            this.position = position;
            
        }
        
        //A szöveg szélessége az aktuális betűtípussal.
        //Csak akkor működik ha már be van töltve a betűtípusunk.
        public float GetTextWidth()
        {
            // Before LoadContent the width is reported as 0 rather than measured; afterwards it is
            // the pixel width of the whole current text.
            if (spriteFont != null)
                return spriteFont.MeasureString(text).X;
            else
                return 0f;
        }


        protected override void LoadContent()
        {
            // Each CText creates its own SpriteBatch and begins and ends it inside its own Draw.
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            
            spriteFont = Game.Content.Load<SpriteFont>(fontPath + fontName);
            base.LoadContent();
        }
        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            // Text and Color may change between frames; each Draw uses their current values.
            spriteBatch.DrawString(spriteFont, text, position, color);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
