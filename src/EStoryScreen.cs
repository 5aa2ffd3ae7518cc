/*
 * Plays a sequence of story screens, each a full-screen image with dialogs that are typed out one
 * character at a time into three text rows. The CStoryControler's Next event drives next(). next()
 * fetches the active screen's next dialog; when the screen has none left, it hides that image,
 * shows the following one and tries again. Update does the typing on a timer, and once every
 * screen has run out of dialog, next() sends the game to level 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lucid0
{
    class EStoryScreen : Entity
    {
        Position position;
        List<CSprite> cSprites;
        List<CText> textRows;
        CText nameText;
        CStoryControler cStoryControler;
        List<StoryScreen> screens;
        int activeScreen;
        int leftMargin;
        int rightMargin;
        int activeRow;

        /// <summary>
        /// Set to true once a dialog has been requested; Update still types nothing while newDialog
        /// is null.
        /// </summary>
        bool writeNewDialog;
        string newDialog;
        string written;

        /// <summary>
        /// The game time in milliseconds between typed characters.
        /// </summary>
        double typeInterval;
        double lastTime;

        public EStoryScreen(string name, List<StoryScreen> screens, Microsoft.Xna.Framework.Game game)
            : base(name, game)
        {
            this.screens = screens;
            activeRow = 0;
            leftMargin = 30;
            rightMargin = 60;

            writeNewDialog = false;
            newDialog = null;
            typeInterval = 10f;
            lastTime = 0f;

            cSprites = new List<CSprite>();
            bool first = true;
            foreach (StoryScreen s in screens)
            {
                // Each image is stretched to the full viewport, and only the first one starts
                // visible.
                CSprite cSprite = new CSprite(s.Image, new Microsoft.Xna.Framework.Rectangle(0, 0, Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height), Game);
                cSprites.Add(cSprite);
                addComponent(cSprite);

                if (first)
                {
                    first = false;
                }
                else
                {
                    cSprite.Visible = false;
                }
            }

            cStoryControler = new CStoryControler(Game);
            cStoryControler.Next += new CStoryControler.Method(next);

            textRows = new List<CText>();
            for (int i = 0; i < 3; i++ )
            {
                // The three rows sit 80, 60 and 40 pixels above the bottom of the viewport.
                CText text = new CText("", "Story", new Microsoft.Xna.Framework.Vector2(leftMargin,
                    Game.GraphicsDevice.Viewport.Height - (80 - i * 20)), Game);
                text.Color = Microsoft.Xna.Framework.Color.WhiteSmoke;
                textRows.Add(text);
                addComponent(text);
            }

            addComponent(cStoryControler);
            initScreens();
        }

        private void resetRows()
        {
            foreach (CText text in textRows)
            {
                text.Text = string.Empty;
            }

            activeRow = 0;
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (writeNewDialog)
            {
                TimeSpan time = gameTime.TotalGameTime;
                // At most one character is typed per update, so with updates about 16.7 ms apart
                // the 10 ms interval has always passed and typing runs at one character per frame.
                if (time.TotalMilliseconds > lastTime + typeInterval)
                {
                    if(newDialog != null && written.Length < newDialog.Length)
                    {
                        written += newDialog[written.Length];
                        textRows[activeRow].Text += newDialog[written.Length - 1];
                        // Wraps to the next row only at a space once the row is wider than the
                        // screen minus both margins, so words are never split; the last row
                        // takes the rest.
                        if (activeRow < textRows.Count - 1 && textRows[activeRow].GetTextWidth() + leftMargin + rightMargin >
                            (Game as LucidGame).settings.screenWidth && newDialog[written.Length - 1] == ' ')
                        {
                            activeRow++;
                        }
                    }
                    // lastTime advances even after the whole dialog has been written.
                    lastTime = gameTime.TotalGameTime.TotalMilliseconds;
                }
            }
        }

        private void initScreens()
        {
            activeScreen = 0;
            next();
        }

        private void next()
        {
            // An empty screen list reaches this branch on the first call, made from the
            // constructor.
            if (activeScreen == screens.Count)
            {
                (Game as LucidGame).LevelHandler.GoToLevel(1);
            }
            else
            {

                resetRows();
                newDialog = screens[activeScreen].GetNextDialog();
                written = string.Empty;
                writeNewDialog = true;

                // A null dialog means the active screen is exhausted; the recursion stops at the
                // first screen that still has a dialog, or at the end of the list.
                if (newDialog == null)
                {
                    cSprites[activeScreen].Visible = false;
                    activeScreen++;
                    if (activeScreen < cSprites.Count)
                    {
                        cSprites[activeScreen].Visible = true;
                    }
                    next();
                }
            }
        }
    }
}
