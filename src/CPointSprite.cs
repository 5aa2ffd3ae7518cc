/*
 * Draws a textured, alpha-blended quad in the 3D scene at a Position it shares with its owner. The
 * quad and effect are built once in LoadContent from the loaded texture's dimensions and the
 * requested size. Each Draw refreshes the view and world matrices from the current camera and
 * Position. Edit mode tints the quad red.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Lucid0
{
    class CPointSprite : DrawableGameComponent
    {
        /// <summary>
        /// Prefix joined to textureName to form the content path.
        /// </summary>
        string texturePath = "Textures/";
        string textureName;

        public Position Position
        {
            get { return position; }
            set { position = value; }
        }

        public bool IsEdited;

        Texture2D texture;
        protected SpriteBatch spriteBatch;
        /// <summary>
        /// Read on every Draw, so it must be non-null by then.
        /// </summary>
        private Position position;
        private BasicEffect basicEffect;
        private TexturedQuad texturedQuad;
        private Vector2 size;

        public CPointSprite(string textureName, Position position, Vector2 size, Game game)
            : base(game)
        {
            this.textureName = textureName;
            this.position = position;
            this.size = size;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            texture = Game.Content.Load<Texture2D>(texturePath + textureName);
            // The quad sits at the local origin, facing +Z with +Y up. It covers the whole texture
            // and is sized by the constructor's size argument.
            texturedQuad = new TexturedQuad(new Vector3(0, 0, 0), Vector3.Backward, Vector3.Up, new Rectangle(0, 0, texture.Width, texture.Height), new Vector2(texture.Width, texture.Height), new Vector2(size.X, size.Y));

            basicEffect = new BasicEffect(Game.GraphicsDevice);
            basicEffect.World = ((LucidGame)this.Game).Scene.WorldMatrix;
            basicEffect.View = ((LucidGame)this.Game).Scene.Camera.ViewMatrix;
            // Projection is set only here, while Draw refreshes the view and world matrices.
            basicEffect.Projection = ((LucidGame)this.Game).Scene.ProjectionMatrix;
            basicEffect.Texture = texture;
            basicEffect.TextureEnabled = true;


            base.LoadContent();

        }



        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.BlendState = BlendState.AlphaBlend;
            // Depth testing is off, so the quad draws over whatever is already in the buffer, and
            // alpha blending keeps its transparent texels see-through.
            GraphicsDevice.DepthStencilState = DepthStencilState.None;
            GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            GraphicsDevice.SamplerStates[0] = SamplerState.LinearClamp;
    
            basicEffect.View = ((LucidGame)this.Game).Scene.Camera.ViewMatrix;
            // Position is applied before the scene world matrix; each frame uses the current
            // Position.
            basicEffect.World = Matrix.CreateRotationZ(position.Rotation) * Matrix.CreateTranslation(new Vector3(position.X, position.Y, position.Z)) * ((LucidGame)this.Game).Scene.WorldMatrix;

            if (IsEdited)
            {
                basicEffect.DiffuseColor = Color.Red.ToVector3();
            }
            else
            {
                basicEffect.DiffuseColor = Color.White.ToVector3();
            }
           

            foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Four vertices and two triangles make up the quad.
                GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, texturedQuad.Vertices, 0, 4, texturedQuad.Indexes, 0, 2);
            }

            base.Draw(gameTime);
        }
    }
}
