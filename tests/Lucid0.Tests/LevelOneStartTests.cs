using System.Linq;
using Xunit;

namespace Lucid0.Tests
{
    public class LevelOneStartTests
    {
        [Fact]
        public void StoryEndStartsLevelOneThatLoadsAndRuns()
        {
            using (var runner = new GameRunner())
            {
                EMenu eMenu = (EMenu)runner.Game.Components.OfType<Menu>().Single().Entities.Single();
                GameRunner.Field<LMenu>(eMenu, "lMenu1").DoAction();
                GameRunner.Field<LMenu>(eMenu, "lMenu2").DoAction();
                runner.Frames(1);
                Story1 story = runner.Game.Components.OfType<Story1>().Single();
                EStoryScreen screen = (EStoryScreen)story.Entities.Single();

                // Space through every dialogue line of both screens.
                for (int i = 0; i < 50 && !runner.Game.Components.OfType<Level1>().Any(); i++)
                    GameRunner.Call(screen, "next");

                Level1 level = runner.Game.Components.OfType<Level1>().Single();
                Assert.DoesNotContain(story, runner.Game.Components);
                Assert.Equal(5, level.Entities.OfType<EGhost1>().Count());
                Assert.Equal(6, level.Entities.OfType<EBear>().Count());
                Assert.Single(level.Entities.OfType<EZombie>());

                // The world steps: the player falls and a floor of the house holds it.
                EPlayer player = level.Entities.OfType<EPlayer>().Single();
                float startY = player.GetPosition().Y;
                runner.Frames(60);
                Assert.InRange(player.GetPosition().Y, 28f, startY - 1f);
            }
        }
    }
}
