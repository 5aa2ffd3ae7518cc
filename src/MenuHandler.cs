/*
 * Feeds keyboard input to one active LMenu. Each Update refreshes its labels and moves focus on a
 * new Down or Up press. On a new Enter it runs the focused action and switches to the menu that
 * action returns, if any.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Lucid0
{
    public class MenuHandler : DrawableGameComponent
    {
        List<LMenu> menus;
        LMenu activeMenu;
        KeyboardState keyboardState;
        KeyboardState prevKeyboardState;


        public MenuHandler(Game game) : base(game)
        {
            menus = new List<LMenu>();
            activeMenu = null;
        }

        public void AddMenu(LMenu menu)
        {
            menus.Add(menu);
        }

        public void SetActiveMenu(LMenu menu)
        {
            activeMenu = menu;
        }

        public override void Initialize()
        {
            // Runs each time the menu is added to the game, so a key still held from the screen
            // before, like the Enter that opened this menu, is not read as a new press.
            prevKeyboardState = Keyboard.GetState();
            base.Initialize();
        }

        protected override void LoadContent()
        {

            base.LoadContent();


        }

        public override void Update(GameTime gameTime)
        {
            if (activeMenu != null)
            {
                keyboardState = Keyboard.GetState();
                activeMenu.UpdateItems(gameTime);

                // A press counts only when the key is down now and was up in the previous state,
                // so holding a key moves focus once.
                if (keyboardState.IsKeyDown(Keys.Down) && prevKeyboardState.IsKeyUp(Keys.Down))
                    activeMenu.KeyDown();
                if (keyboardState.IsKeyDown(Keys.Up) && prevKeyboardState.IsKeyUp(Keys.Up))
                    activeMenu.KeyUp();
                if(keyboardState.IsKeyDown(Keys.Enter) && prevKeyboardState.IsKeyUp(Keys.Enter))
                {
                    LMenu active = activeMenu.DoAction();
                    if (active != null) activeMenu = active;
                }
                    

                // The previous state advances only while a menu is active.
                prevKeyboardState = keyboardState;
            }
            base.Update(gameTime);
            
        }
        
        public override void Draw(GameTime gameTime)
        {
            // Draw has no null check, so SetActiveMenu must be called before the first draw.
            activeMenu.Draw(gameTime);
            base.Draw(gameTime);
        }
    }
}
