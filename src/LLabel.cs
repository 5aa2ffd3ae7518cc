/*
 * A text label for menus. LoadContent loads the font and measures the text once. Update places the
 * label each frame from its given position, with optional horizontal and vertical centering, and
 * picks white when focused or blue otherwise. Draw writes the text in that color.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lucid0
{
    public class LLabel : DrawableGameComponent
    {
        Game game;
        protected SpriteBatch spriteBatch;
        SpriteFont font;
        Color color;
        Vector2 position;
        /// <summary>
        /// Measured once in LoadContent, so later changes to the public text are drawn but not
        /// re-measured for centering.
        /// </summary>
        Vector2 dimensions;

        public String text;
        String font_name;
        Vector2 position_xy;
        bool hcenter;
        bool vcenter;
        bool hover;
        bool focus;
        bool clickable;

        Color ncolor;
        Color hcolor;
        Color ccolor;

        bool hovered;
        bool clicked;

        public LLabel(Game _game, string _text, string _font, Vector2 _position, bool _hc, bool _vc, bool _hover = true, bool _clickable = true) : base(_game)
        {
            game = _game;

            text = _text;
            font_name = _font;
            position_xy = _position;
            hcenter = _hc;
            vcenter = _vc;
            hover = _hover;
            focus = false;
            clickable = _clickable;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(base.Game.GraphicsDevice);
            font = base.Game.Content.Load<SpriteFont>(font_name);

            ncolor = Color.Blue;
            hcolor = Color.White;
            ccolor = Color.Yellow;

            // Only a starting value: Update overwrites it from position_xy, so a Draw before the
            // first Update puts the text at the viewport center.
            position = new Vector2(game.GraphicsDevice.Viewport.Width / 2, game.GraphicsDevice.Viewport.Height / 2);
            dimensions = font.MeasureString(text);

            hovered = false;
            clicked = false;
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            position.X = position_xy.X;
            position.Y = position_xy.Y;

            // Centering replaces the given coordinate: a viewport width of 800 and a text width of
            // 200 give X = 300, and the given X is ignored.
            if (hcenter) position.X = (game.GraphicsDevice.Viewport.Width - dimensions.X) / 2;
            if (vcenter) position.Y = (game.GraphicsDevice.Viewport.Height - dimensions.Y) / 2;

            clicked = false;
            if (focus)
            {
                color = hcolor;
            }
            else
            {
                color = ncolor;
            }

            hovered = false;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            spriteBatch.DrawString(font, text, position, color, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            spriteBatch.End();

            base.Draw(gameTime);
        }
        public bool isClicked()
        {
            return clicked;
        }

        public bool isClickable()
        {
            return clickable;
        }

        /// <summary>
        /// LMenu sets focus through this. The color change shows from the next Update.
        /// </summary>
        public void setFocus(bool _focus)
        {
            focus = _focus;
        }
        public bool isFocused()
        {
            return focus;
        }

        public void setHover(bool _hover)
        {
            hover = _hover;
        }
    }
}
