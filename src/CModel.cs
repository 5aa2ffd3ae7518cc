/*
 * Loads a 3D model by name, measures its width and height from the mesh bounding spheres, and
 * draws it each frame with lighting. Per-model calibration offsets are fetched once in the
 * constructor. Each Draw combines them with the caller's scale and an optional attached Position
 * into a world matrix. That matrix is then chained with each bone transform and the scene's world,
 * view and projection. Edit mode turns the diffuse colour red.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lucid0
{
    public class CModel : DrawableGameComponent
    {
        /// <summary>
        /// Loaded in the constructor, so it is ready before calculateSize runs and before any Draw.
        /// </summary>
        private Model model;
        private string modelName;
        /// <summary>
        /// Optional; while null, Draw applies only the scale.
        /// </summary>
        private Position position;
        public bool IsEdited;
        private float width;
        public float Width{ get{ return width; } }
        private float height;
        public float Height{ get{ return height; } }
        /// <summary>
        /// Rebuilt from scratch at the start of every Draw, so a value written through the setter
        /// lasts only until the next Draw.
        /// </summary>
        private Matrix positionMatrix;
        public Matrix PositionMatrix
        {
            get { return positionMatrix; }
            set { positionMatrix = value; }
        }
        /// <summary>
        /// Calibration offsets for this model name, filled by ModelCalibrator.Calibrate in the
        /// constructor.
        /// </summary>
        private Vector3 offsetScale;
        private Vector3 offsetMove;
        private Vector3 offsetRotation;
        /// <summary>
        /// Multiplied component-wise with offsetScale; starts at (1,1,1) so the calibrated scale is
        /// used unchanged.
        /// </summary>
        private Vector3 scale;

        public CModel(Game game, string modelName) : base(game)
        {
            this.modelName = modelName;
            // The model must load before calculateSize, which reads model.Meshes.
            model = ModelManager.LoadModel(modelName);
            calculateSize();
            positionMatrix = Matrix.Identity;
            ModelCalibrator.Calibrate(modelName, out offsetScale, out offsetMove, out offsetRotation);
            scale = new Vector3(1);
        }

        public void AttachPosition(Position position)
        {
            this.position = position;
        }

        public void Scale(float scale)
        {
            this.scale = new Vector3(scale);
        }

        public void Scale(Vector3 scale)
        {
            this.scale = scale;
        }

        public override void Initialize()
        {
            base.Initialize();
        } 

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        /// <summary>
        /// Takes the union of each mesh's bounding sphere in X and Y only. For example, one mesh
        /// centred at (1,0) with radius 2 gives minX -1 and maxX 3, so width is 4. With no meshes
        /// the sentinel values stay, and the width and height overflow to negative infinity.
        /// </summary>
        private void calculateSize()
        {
            float maxX, minX, maxY, minY;
            maxX = maxY = float.MinValue;
            minX = minY = float.MaxValue;

            foreach(ModelMesh mesh in model.Meshes){
                if (mesh.BoundingSphere.Center.X - mesh.BoundingSphere.Radius < minX)
                    minX = mesh.BoundingSphere.Center.X - mesh.BoundingSphere.Radius;
                if (mesh.BoundingSphere.Center.X + mesh.BoundingSphere.Radius > maxX)
                    maxX = mesh.BoundingSphere.Center.X + mesh.BoundingSphere.Radius;

                if (mesh.BoundingSphere.Center.Y - mesh.BoundingSphere.Radius < minY)
                    minY = mesh.BoundingSphere.Center.Y - mesh.BoundingSphere.Radius;
                if (mesh.BoundingSphere.Center.Y + mesh.BoundingSphere.Radius > maxY)
                    maxY = mesh.BoundingSphere.Center.Y + mesh.BoundingSphere.Radius;
            }

            width = maxX - minX;
            height = maxY - minY;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {

            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            GraphicsDevice.BlendState = BlendState.Opaque;

            // For example, an offsetScale of (2,2,2) times a scale of (0.5,0.5,0.5) gives a
            // uniform scale of 1.
            positionMatrix = Matrix.CreateScale(offsetScale*scale);
            if (position != null)
            {
                // Matrices compose left to right, so the model is scaled, then turned about Y, X
                // and Z, and moved last. The Z angle adds the Position's rotation to the
                // calibrated one.
                positionMatrix *= Matrix.CreateRotationY(offsetRotation.Y);
                positionMatrix *= Matrix.CreateRotationX(offsetRotation.X);
                positionMatrix *= Matrix.CreateRotationZ(position.Rotation + offsetRotation.Z);

                // Z takes only the calibrated offset, so every model sits at the Position's X and
                // Y on the same depth plane.
                positionMatrix *= Matrix.CreateTranslation(new Vector3(position.X + offsetMove.X, position.Y + offsetMove.Y , 0 + offsetMove.Z));
            }

            Matrix[] transforms = new Matrix[model.Bones.Count];
            // Absolute bone transforms place each mesh relative to the model root before the
            // instance transform is applied.
            model.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (var mesh in model.Meshes)
            {
                // Every effect on the model must be a BasicEffect, or this cast throws.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();

                    // The Game must be a LucidGame for these casts to succeed.
                    effect.World = transforms[mesh.ParentBone.Index] * positionMatrix * ((LucidGame)this.Game).Scene.WorldMatrix;
                    effect.View = ((LucidGame)this.Game).Scene.Camera.ViewMatrix;
                    effect.Projection = ((LucidGame)this.Game).Scene.ProjectionMatrix;

                    if (IsEdited)
                    {
                        effect.DiffuseColor = Color.Red.ToVector3();
                    }
                    else
                    {
                        effect.DiffuseColor = Color.White.ToVector3();
                    }
                }

                mesh.Draw();
            }

            base.Draw(gameTime);
        }
    }
}
