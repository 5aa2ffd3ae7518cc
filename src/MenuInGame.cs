/*
 * A level holding a single entity, the in-game menu, which it creates and adds when constructed.
 */
using Microsoft.Xna.Framework;

namespace Lucid0
{
    class MenuInGame : Level
    {
        private EMenuInGame eMenuInGame;

        public MenuInGame(Game game) : base(game)
        {
            eMenuInGame = new EMenuInGame("menuInGame", Game);
            this.addEntity(eMenuInGame);
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            
        }
    }
}
