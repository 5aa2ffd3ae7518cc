/*
 * Lays out a vertical menu of LLabels and tracks which one has focus. LMenu is not a game
 * component: it creates, initializes, updates and draws its labels itself, and MenuHandler drives
 * it by calling UpdateItems, KeyDown, KeyUp, DoAction and Draw. The static active field points at
 * the menu most recently made visible, which menu-switching actions hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Lucid0
{
    public struct MenuItem
    {
        public string text;
        public bool clickable;
        public MenuItem(string text) { this.text = text; this.clickable = true; }
        public MenuItem(string text, bool clickable) { this.text = text; this.clickable = clickable; }
    }
    


    public class LMenu
    {
        public static LMenu active;
        public List<LLabel> items;
        protected List<LAction> actions;
        public List<MenuItem> strings;
        int vspace;
        String font;
        int y;
        bool visible;
        int focus;
        Game game;

        public LMenu(Game game, List<MenuItem> _strings, int _vspace, String _font, int _y)
        {
            this.game = game;
            this.strings = _strings;
            this.actions = null;
            this.vspace = _vspace;
            this.font = _font;
            this.y = _y;
            this.visible = false;
            this.focus = 0;
            LoadContent();

            // Running KeyDown then KeyUp moves the initial focus from item 0 onto the first
            // clickable item. With items [title, A, B] and the title not clickable, KeyDown lands
            // on A, and KeyUp finds nothing clickable above it. A menu needs at least one item, or
            // KeyDown indexes past the end.
            KeyDown();
            KeyUp();
        }

        public void UpdateItems(GameTime gameTime)
        {
            for (int i = 0; i < items.Count; i++)
            {
                LLabel item = items[i];
                item.Update(gameTime);
            }
        }

        /// <summary>
        /// Moves focus to the next clickable item below, skipping unclickable ones. At the end of
        /// the list focus stays put; there is no wrap.
        /// </summary>
        public void KeyDown()
        {
            int t = focus;

            do
            {
                t++;
                if (t == items.Count) return;
            } while (!items[t].isClickable());

            items[focus].setFocus(false);
            focus = t;
            items[focus].setFocus(true);
            
        }
        public void KeyUp()
        {
            int t = focus;

            do
            {
                t--;
                if (t < 0) return;
            } while (!items[t].isClickable());

            items[focus].setFocus(false);
            focus = t;
            items[focus].setFocus(true);
        }

        public LMenu DoAction()
        {
            // Uses the action at the focused index, so updateActions must supply one action per
            // item, in item order, before Enter is handled.
            return actions[focus].performAction();
        }

        public void LoadContent()
        {
            items = new List<LLabel>();
            for (int i = 0; i < strings.Count; i++)
            {
                LLabel item = new LLabel(game, strings[i].text, font, new Vector2(0, y + i * vspace), true, false, true, strings[i].clickable);
                if (i == focus) item.setFocus(true);
                item.Initialize();
                items.Add(item);
            }
        }

        public void Update(GameTime gameTime)
        {

        }

        public void Draw(GameTime gameTime)
        {
            if (!visible) return;
            for (int i = 0; i < items.Count; i++)
                items[i].Draw(gameTime);
        }

        public void setVisible(bool _visible)
        {
            visible = _visible;
            if(visible)active = this;
        }

        public void updateActions(List<LAction> _actions)
        {
            actions = _actions;
        }

        public void setHovers(bool hover, int from, int to)
        {
            for (int i = from; i <= to; i++)
            {
                LLabel item = items[i];
                item.setHover(hover);

            }
        }
    }

}
