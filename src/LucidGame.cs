using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Lucid0
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class LucidGame : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public GameSettings settings;
        private Physics physics;
        public Physics Physics
        {
            get { return physics; }
        }
        private Scene scene;
        public Scene Scene
        {
            get { return scene; }
        }

        private LevelHandler levelHandler;
        public LevelHandler LevelHandler
        {
            get
            {
                return levelHandler;
            }
        }
        public bool DebugView;

        public LucidGame()
        {
            graphics = new GraphicsDeviceManager(this);
            this.Content.RootDirectory = "Content";
            graphics.IsFullScreen = false;
            // 800x600 windowed is only the start value; Update overwrites it from settings every
            // frame.
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            DebugView = false;
           
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // ModelManager needs the game before any CPlatformModel constructor calls LoadModel.
            ModelManager.Game = this;

            physics = new Physics();
            scene = new Scene(this);
            settings = new GameSettings(this);
            // Created once the graphics device exists, since its menus load fonts at once, and
            // before base.Initialize, so the main menu it adds is initialized with the rest.
            levelHandler = new LevelHandler(this);
            // Physics, Scene and settings are built before base.Initialize, because that call
            // initializes the components that use them.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {

            // Allows the game to exit

            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            // Compares with the preferred size, so a new size is copied over only when settings
            // changed.
            if (graphics.PreferredBackBufferWidth != settings.screenWidth || graphics.PreferredBackBufferHeight != settings.screenHeight)
            {
                graphics.PreferredBackBufferWidth = settings.screenWidth;
                graphics.PreferredBackBufferHeight = settings.screenHeight;
            }
            if (graphics.IsFullScreen != settings.fullscreen)
                graphics.IsFullScreen = settings.fullscreen;

            // Called every frame even when nothing changed.
            graphics.ApplyChanges();
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            base.Draw(gameTime);
        }
    }
}
