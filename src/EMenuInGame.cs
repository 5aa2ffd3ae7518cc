/*
 * Builds the in-game menu: a title label and a three-item menu whose entries resume the level,
 * wake up, or leave to the main menu. Every entry is routed through the LucidGame level handler,
 * so the game must be a LucidGame.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace Lucid0
{
    class EMenuInGame : Entity
    {
        LLabel lLabel;
        LMenu lMenu1;

        public EMenuInGame(String name, Game game)
            : base(name,game)
        {
            lLabel = new LLabel(Game, "MENU", "Fonts/title", new Vector2(0, 20), true, false, false, false);
            List<MenuItem> items = new List<MenuItem>();
            items.Add(new MenuItem("Pokračovat"));
            items.Add(new MenuItem("Probudit se"));
            items.Add(new MenuItem("Konec"));

            lMenu1 = new LMenu(Game, items, 30, "Fonts/text", 100);
            lMenu1.setVisible(true);


            // Actions are added in the same order as the menu items, so each item sits at the same
            // position as its action.
            List<LAction> actions = new List<LAction>();
            actions.Add(new LAction(Game, resume));
            actions.Add(new LAction(Game, wakeUp));
            actions.Add(new LAction(Game, goToMenu));

            lMenu1.updateActions(actions);

            MenuHandler menuHandler = new MenuHandler(Game);
            menuHandler.AddMenu(lMenu1);
            menuHandler.SetActiveMenu(lMenu1);

            addComponent(lLabel);
            addComponent(menuHandler);

        }

        private void resume()
        {
            (Game as LucidGame).LevelHandler.ResumeLevel();
        }

        private void goToMenu()
        {
            (Game as LucidGame).LevelHandler.GoToMenu();
        }

        /// <summary>
        /// Runs in this order: the in-game menu is deactivated, a WakeUp trigger is broadcast with
        /// this entity as source and a null third argument, then the wake-up menu is shown.
        /// </summary>
        private void wakeUp()
        {
            (Game as LucidGame).LevelHandler.DeactiveMenuInGame();
            TriggerHandler.Broadcast(new Trigger(this, TriggerType.WakeUp, null));
            (Game as LucidGame).LevelHandler.GoToWakeUpMenu();
        }

    }
}
