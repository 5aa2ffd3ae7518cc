/*
 * Holds what a menu item does when chosen. performAction dispatches on id: it runs the stored
 * delegate for -1, exits the game for 0, or switches menus for 1.
 */
using System;
using Microsoft.Xna.Framework;

namespace Lucid0
{
    public class LAction
    {
        Game game;
        int id;
        int pid;
        String parameters;
        Object obj;

        public enum actionType { quit = 0, menu = 1 }

        public delegate void Action();
        Action action;

        public LAction(Game _game, Action _action = null)
        {
            game = _game;
            action = _action;
            id = -1;
            pid = 0;
            parameters = "";
            obj = null;
        }

        public LAction(Game _game, actionType _id, int _pid, String _parameters, Object _obj)
        {
            game = _game;
            id = (int)_id;
            pid = _pid;
            parameters = _parameters;
            obj = _obj;
        }

        public void setAction(int _id, int _pid, String _parameters, Object _obj)
        {
            id = _id;
            pid = _pid;
            parameters = _parameters;
            obj = _obj;
        }

        public LMenu performAction()
        {
            switch (id)
            {
                case -1:
                    if (action != null)
                        action();
                    break;
                case 0: game.Exit(); break;
                // Hides whichever menu last became visible, shows the menu stored in obj and
                // returns it, which MenuHandler then makes its active menu. obj must be an LMenu.
                case 1: LMenu.active.setVisible(false); LMenu m = (LMenu)obj; m.setVisible(true); return m;
                case 2: Console.Out.WriteLine("penis++1"); break;
                case 3: Console.Out.WriteLine("penis--1"); break;
            }

            return null;
        }

    }
}
