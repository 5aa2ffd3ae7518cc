/*
 * Holds default settings: an 800x600 windowed screen, with music and sound volume at 1.
 */
using Microsoft.Xna.Framework;

namespace Lucid0
{
    public class GameSettings
    {
        private Game game;

        /// <summary>
        /// The public volume fields are not range-checked here, so any limit is up to the code that
        /// writes them.
        /// </summary>
        public float musicVolume;
        public float soundVolume;
        public int screenWidth;
        public int screenHeight;
        public bool fullscreen;

        public GameSettings(Game game)
        {
            this.game = game;

            // LucidGame.Update copies the screen size and fullscreen flag to the device.
            screenWidth = 800;
            screenHeight = 600;

            musicVolume = 1;
            soundVolume = 1;

            fullscreen = false;

        }
    }
}
