using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Lucid0.Tests
{
    public class LevelOneStartTests
    {
        /// <summary>Starts the story from the main menu and spaces through all its lines.</summary>
        static void playStory(GameRunner runner)
        {
            EStoryScreen screen = runner.StartStory();
            for (int i = 0; i < 50 && !runner.Game.Components.OfType<Level1>().Any(); i++)
                GameRunner.Call(screen, "next");
        }

        [Fact]
        public void StoryEndStartsLevelOneThatLoadsAndRuns()
        {
            using (var runner = new GameRunner())
            {
                playStory(runner);
                Level1 level = runner.Game.Components.OfType<Level1>().Single();
                Assert.Empty(runner.Game.Components.OfType<Story1>());
                Assert.Equal(5, level.Entities.OfType<EGhost1>().Count());
                Assert.Equal(6, level.Entities.OfType<EBear>().Count());
                Assert.Single(level.Entities.OfType<EZombie>());

                // The world steps: the player falls and a floor of the house holds it.
                EPlayer player = level.Entities.OfType<EPlayer>().Single();
                float startY = player.GetPosition().Y;
                runner.Frames(60);
                Assert.InRange(player.GetPosition().Y, 28f, startY - 1f);

                // Collected story sprites leave the shared screen texture to the wake-up menu.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Assert.False(runner.Game.Content.Load<Texture2D>("Textures/screens/lucid").IsDisposed);
            }
        }
    }
}
