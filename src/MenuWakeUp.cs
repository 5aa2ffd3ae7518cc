/*
 * A level made of one wake-up menu entity, added when the level is constructed.
 */
using Microsoft.Xna.Framework;

namespace Lucid0
{
    public class MenuWakeUp : Level
    {
        private EMenuWakeUp eMenu;

        public MenuWakeUp(Game game)
            : base(game)
        {
          
            eMenu = new EMenuWakeUp("wakeupmenu", Game);
            addEntity(eMenu);

        }
    }
}
