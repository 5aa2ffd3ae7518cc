/*
 * Keeps keyboard and mouse snapshots from this frame and the last so subclasses can react to
 * presses and releases instead of held keys. Update must run each frame before clicked or released
 * are asked.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Lucid0
{
    public class CControler : GameComponent
    {
        protected KeyboardState keyboardState, prevKeyboardState;
        protected MouseState mouseState, prevMouseState;

        public CControler(Game game)
            : base(game)
        {
        }
        public override void Initialize()
        {

        }
        public override void Update(GameTime gameTime)
        {
            prevKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();
            prevMouseState = mouseState;
            mouseState = Mouse.GetState();
        }

        /// <summary>
        /// True only on the frame a key goes down: a key held for three frames reports true once.
        /// </summary>
        protected bool clicked(Keys key)
        {
            return !prevKeyboardState.IsKeyDown(key) && keyboardState.IsKeyDown(key);
        }
        protected bool released(Keys key)
        {
            return prevKeyboardState.IsKeyDown(key) && !keyboardState.IsKeyDown(key);
        }
    }
}
