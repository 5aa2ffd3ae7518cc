using System.Linq;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Lucid0.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsMainMenuWithMusic()
        {
            using (var runner = new GameRunner())
            {
                runner.Frames(2);
                Menu menu = runner.Game.Components.OfType<Menu>().Single();
                EMenu eMenu = (EMenu)menu.Entities.Single();
                LMenu main = GameRunner.Field<LMenu>(eMenu, "lMenu1");
                Assert.Equal(new[] { "Začít hrát", "Nastavení", "Autoři", "Konec" }, main.items.Select(i => i.text));
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }
    }
}
