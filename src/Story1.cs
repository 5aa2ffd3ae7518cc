/*
 * A story level with two screens, each pairing an image with a dialog text file. The screens are
 * added as a single story entity when content loads.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace Lucid0
{
    class Story1 : Level
    {
        public Story1(Game game) : base(game)
        {  
        }

        protected override void LoadContent()
        {
            List<StoryScreen> screens = new List<StoryScreen>();

            screens.Add(new StoryScreen("screens/doktor", "storydialogs1_1.txt"));
            screens.Add(new StoryScreen("screens/lucid", "storydialogs1_2.txt"));

            addEntity(new EStoryScreen("story1", screens, Game));

            // Activates the newly added entity before base.LoadContent runs.
            ActiveEntities();

            base.LoadContent();
        }

    }
}
