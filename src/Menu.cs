/*
 * Title-screen level that holds a single EMenu entity, created in LoadContent rather than in the
 * constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;


namespace Lucid0
{
    /// <summary>
    /// uvodni menu
    /// </summary>
    public class Menu : Level
    {
        EMenu eMenu;

        public Menu(Game game) : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            eMenu = new EMenu("menu",Game);
            // The entity is added and activated before base.LoadContent runs, so it is already in
            // place during the base level's loading.
            addEntity(eMenu);
            ActiveEntities();
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
