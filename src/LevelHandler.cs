/*
 * Switches the game between the main menu, the in-game and wake-up menus and the playable levels.
 * It does this by adding them to and removing them from the game's components and by activating or
 * deactivating their entities. activeLevel holds the index of the current level, with -1 meaning
 * the main menu is showing. Entering a level clears the physics world and every trigger
 * subscription before the new level is built. Calls that use level assume GoToLevel has already
 * created one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Lucid0
{
    public class LevelHandler
    {
        Game game;
        List<Type> levelsTypes;
        public List<Type> LevelsTypes
        {
            get { return levelsTypes; }
        }

        Level level;
        Level menu;
        Level menuInGame;
        Level menuWakeUp;

        int activeLevel;

        public LevelHandler(Game game)
        {
            this.game = game;
            this.menu = new Menu(game);
            this.menuInGame = new MenuInGame(game);
            this.menuWakeUp = new MenuWakeUp(game);

            levelsTypes = new List<Type>();
            // GoToLevel relies on -1 to decide whether to deactivate the menu or dispose a level.
            activeLevel = -1;
            
            game.Components.Add(this.menu);
        }

        public void RestartLevel()
        {
            deactiveLevel(level);
            level.Dispose();
            activeLevelByIndex(activeLevel);
        }

        public void ShowMenuInGame()
        {
            // Only removes the level from the component list; its entities stay active, so
            // ResumeLevel can add it back as it was.
            game.Components.Remove(level);
            menuInGame.ActiveEntities();
            game.Components.Add(menuInGame);
        }

        public void ResumeLevel()
        {
            menuInGame.DeactiveEntities();
            game.Components.Remove(menuInGame);
            game.Components.Add(level);
        }

        public void SleepAgain()
        {
            menuWakeUp.DeactiveEntities();
            game.Components.Remove(menuWakeUp);
            level.ActiveEntities();
            game.Components.Add(level);
        }

        public void DeactiveMenuInGame()
        {
            menuInGame.DeactiveEntities();
            game.Components.Remove(menuInGame);
        }

        public void DeactiveMenuWakeUp()
        {
            menuWakeUp.DeactiveEntities();
            game.Components.Remove(menuWakeUp);
        }

        public void GoToWakeUpMenu()
        {
            // The level stays in the component list while its entities are deactivated; SleepAgain
            // reactivates them and adds the level again.
            level.DeactiveEntities();
            menuWakeUp.ActiveEntities();
            game.Components.Add(menuWakeUp);
        }

        public void GoToMenu()
        {
            deactiveLevel(level);
            level.Dispose();
            deactiveLevel(menuInGame);
            menu.ActiveEntities();
            game.Components.Add(menu);
            activeLevel = -1;
            MediaPlayer.Play(game.Content.Load<Song>("Music/menu"));
        }

        public void RemoveLevelComponents()
        {
            game.Components.Remove(level);
        }

        private void deactiveLevel(Level level)
        {
            level.DeactiveEntities();
            game.Components.Remove(level);
        }

        public void GoToLevel(int i)
        {
            // Asking for the level already running does nothing; RestartLevel rebuilds the same
            // index instead.
            if (activeLevel == i)
            {
                return;
            }

            if (activeLevel >= 0)
            {
                deactiveLevel(level);
                level.Dispose();
            }
            else
            {
                deactiveLevel(menu);
            }

            activeLevel = i;
            activeLevelByIndex(activeLevel);
        }

        private void activeLevelByIndex(int index)
        {
            // Cleared before the new level is constructed, so its entities start with an empty
            // world and subscribe to triggers after the clear, not before it.
            if ((game as LucidGame).Physics.World != null)
            {
                (game as LucidGame).Physics.World.Clear();
                (game as LucidGame).Physics.World = null;
            }

            TriggerHandler.ClearTriggerHandler();

            // Reads activeLevel, which every caller here sets or passes as index; indexes other
            // than 0 and 1 match no case, so no level is created.
            switch (activeLevel)
            {
                case 0:
                    level = new Story1(game);
                    game.Components.Add(level);                
                    break;
                case 1:
                    level = new Level1(game);
                    game.Components.Add(level);
                    break;
            }
        }
    }
}
