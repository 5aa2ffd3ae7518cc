/*
 * Builds the wake-up screen: a background, a title and a three-item menu driven by its own
 * MenuHandler, with each item wired to a LevelHandler call on the game.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Lucid0
{
    class EMenuWakeUp : Entity
    {
        LBackground lBackground;
        LLabel lLabel;
        LMenu lMenu1;
     

        public EMenuWakeUp(string name, Game game) : base(name, game)
        {
            lBackground = new LBackground("screens/lucid", Game);

            lLabel = new LLabel(Game, "Probuzení", "Fonts/title", new Vector2(0, 20), true, false, false, false);

            List<MenuItem> items = new List<MenuItem>();
            items.Add(new MenuItem("Rychle znovu zaspat"));
            items.Add(new MenuItem("Nechat si zdát sen odznovu"));
            items.Add(new MenuItem("Konec"));
            lMenu1 = new LMenu(Game, items, 30, "Fonts/text", 100);
            lMenu1.setVisible(true);
            List<LAction> actions = new List<LAction>();
            // Actions pair with items by index, so this order must match the item list: the first
            // item calls SleepAgain, the second restarts the level, the third calls GoToMenu.
            actions.Add(new LAction(Game, sleep));
            actions.Add(new LAction(Game, repeat));
            actions.Add(new LAction(Game, goToMenu));
            lMenu1.updateActions(actions);

            MenuHandler menuHandler = new MenuHandler(Game);
            menuHandler.AddMenu(lMenu1);
            menuHandler.SetActiveMenu(lMenu1);

            addComponent(lBackground);
            addComponent(lLabel);
            addComponent(menuHandler);
        }

        /// <summary>
        /// The wake-up menu is deactivated before the level restarts or the game goes to the menu,
        /// while sleep calls only SleepAgain.
        /// </summary>
        void repeat()
        {
            ((LucidGame) Game).LevelHandler.DeactiveMenuWakeUp();
            ((LucidGame) Game).LevelHandler.RestartLevel();
        }

        void sleep()
        {
            ((LucidGame)Game).LevelHandler.SleepAgain();
        }

        void goToMenu()
        {
            ((LucidGame) Game).LevelHandler.DeactiveMenuWakeUp();
            ((LucidGame) Game).LevelHandler.GoToMenu();
        }
    }
}
