/*
 * Draws one textured cube as a game component. LoadContent loads the texture from the Textures
 * folder, builds the PlatformCube mesh and creates a BasicEffect. Each Draw rebuilds the cube's
 * matrix from its Position, chains it with the scene's matrices and renders the mesh once per
 * effect pass. The Position is held by reference, so changes made to it elsewhere show on the next
 * frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lucid0
{
    class CPlatformCube : DrawableGameComponent
    {
        private string texturePath = "Textures/";

        private Position position;
        public bool IsEdited;

        private string textureName;
        private PlatformCube cube;

        private BasicEffect cubeEffect;
        private Texture2D texture;

        private Vector3 size;
        /// <summary>
        /// Identity after Initialize. Draw overwrites it every frame whenever a Position is
        /// attached, so the PositionMatrix setter only has a lasting effect while position is null.
        /// </summary>
        private Matrix positionMatrix;

        public Matrix PositionMatrix
        {
            get { return positionMatrix; }
            set { positionMatrix = value; }
        }

        

        public CPlatformCube(string textureName, Vector3 size, Position position, Game game) : base(game)
        {
            this.textureName = textureName;
            this.size = size;
            this.position = position;
        }


        public void AttachPosition(Position position)
        {
            this.position = position;
        }

        public override void Initialize()
        {
            positionMatrix = Matrix.Identity;
            base.Initialize();            
        }

        protected override void LoadContent()
        {
            texture = base.Game.Content.Load<Texture2D>(texturePath + textureName);
            // A null Position builds the mesh at the origin. The mesh keeps this starting vector
            // even if AttachPosition later swaps the Position.
            cube = new PlatformCube(this.size, position != null ? position.ToVector3() : Vector3.Zero);
            cubeEffect = new BasicEffect(base.Game.GraphicsDevice);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            base.GraphicsDevice.BlendState = BlendState.Opaque;

            if (position != null)
            {
                // Rotation about Z is applied before the translation, so the cube turns about its
                // own origin and then moves. Rotation π/2 with X 3 gives a quarter turn, then a
                // shift of 3 along X.
                positionMatrix = Matrix.CreateRotationZ(position.Rotation);
                positionMatrix *= Matrix.CreateTranslation(new Vector3(position.X, position.Y, position.Z));
            }

            if (IsEdited)
            {
                cubeEffect.AmbientLightColor = Color.Red.ToVector3();
            }
            else
            {
                cubeEffect.AmbientLightColor = Color.White.ToVector3();
            }

            cubeEffect.World = positionMatrix * ((LucidGame)Game).Scene.WorldMatrix;
            cubeEffect.View = ((LucidGame)Game).Scene.Camera.ViewMatrix;
            cubeEffect.Projection = ((LucidGame)Game).Scene.ProjectionMatrix;
            cubeEffect.TextureEnabled = true;
            cubeEffect.Texture = texture;
            cubeEffect.EnableDefaultLighting();

            foreach (EffectPass pass in cubeEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                cube.RenderToDevice(base.GraphicsDevice);
            }
        }
    }
}
