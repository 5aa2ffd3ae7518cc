/*
 * Draws a loaded model through one shared shader effect, placed by an optional attached Position.
 * Each Draw rebuilds the transform from the scale and, if a Position is attached, its Z rotation
 * and X/Y translation. For every mesh part it then swaps in the shader, copies the part's texture
 * and the scene's matrices into it, draws that part alone and restores the part's own effect.
 * IsEdited switches the ambient colour to red.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Lucid0
{
    /// <summary>
    /// A plattform modelek betöltéséhez és rendereléséhez szükséges metódusokat tartalmazza.
    /// DrawableGameComponent osztályból származik le.
    /// </summary>
    public class CPlatformModel : DrawableGameComponent
    {
        private Model model;
        private string modelName;

        private Effect modelEffect;

        private Position position;

        public bool IsEdited;

        private Matrix positionMatrix;
        /// <summary>
        /// Draw overwrites this from the scale and the attached Position every frame, so a value
        /// set here lasts only until the next Draw.
        /// </summary>
        public Matrix PositionMatrix
        {
            get { return positionMatrix; }
            set { positionMatrix = value; }
        }

        private Vector3 scale;

        private Vector3 textureScale;

        //Beárzslt textúrák tárolására szolgál azonosítók szerint.
        private Dictionary<int, Texture2D> textures;
        public CPlatformModel(Game game, string modelName, Vector3 scale)
            : base(game)
        {
            this.modelName = modelName;
            model = ModelManager.LoadModel(modelName);
            positionMatrix = Matrix.Identity;
            this.scale = scale;
            // Once Y is changed below, the texture scale is (1.35, 0.9, 1.35); Draw multiplies it
            // component-wise by the model scale, so a scale of (2, 1, 1) sends (2.7, 0.9, 1.35) to
            // the shader.
            textureScale = new Vector3(1.35f);
            textureScale.Y = 0.9f;
            textures = new Dictionary<int, Texture2D>();           
        }

        public void AttachPosition(Position position)
        {
            this.position = position;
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
            
            modelEffect = this.Game.Content.Load<Effect>("PlatformModelShader");
            base.LoadContent();
        }
        public override void Update(GameTime gameTime)
        {
            
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // A mélység szerint teszteli csak.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            // Átlátszóság nélküli rajzolás.
            GraphicsDevice.BlendState = BlendState.Opaque;
           

            //A renderelendő transzformáció, különböző mátrixok szorzata. Ez a mátrix változik,
            //a világban történő mozgáshoz igazodva.
            positionMatrix = Matrix.CreateScale(scale);
            if (position != null)
            {
                // Scale comes first, then rotation about Z, then translation, so the model turns
                // around its own origin before it is moved to (position.X, position.Y).
                positionMatrix *= Matrix.CreateRotationZ(position.Rotation);
                positionMatrix *= Matrix.CreateTranslation(new Vector3(position.X, position.Y, 0));
            }
        
            Matrix[] boneTransforms = new Matrix[model.Bones.Count];
            // Absolute bone transforms place each mesh relative to the model root; the parent
            // bone's matrix becomes the first factor of the View value below.
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);
            Effect tmpeffect;
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    //Ideiglenesen a saját shaderünket használjuk, rajzolás után visszaállítjuk.
                    tmpeffect = part.Effect;
                    // The part's own effect is kept in tmpeffect because its Texture parameter is
                    // the source for the shader, and every part of every mesh shares the same
                    // modelEffect.
                    part.Effect = modelEffect;

                        part.Effect.Parameters["Texture"].SetValue(tmpeffect.Parameters["Texture"].GetValueTexture2D());
                       
                        //(pozicionalas pozicio worldban) * (pozicionálás helyileg) * (camera) * (world)
                        part.Effect.Parameters["Scale"].SetValue(textureScale * scale);
                        // The shader's View parameter receives the bone, model, scene world and
                        // camera matrices multiplied together, while the projection is passed on
                        // its own.
                        part.Effect.Parameters["View"].SetValue(boneTransforms[mesh.ParentBone.Index] * positionMatrix * ((LucidGame)Game).Scene.WorldMatrix * ((LucidGame)Game).Scene.Camera.ViewMatrix);
                        part.Effect.Parameters["Projection"].SetValue(((LucidGame)Game).Scene.ProjectionMatrix);
                        if(IsEdited)
                            part.Effect.Parameters["AmbientColor"].SetValue(Color.Red.ToVector3());
                        else
                            part.Effect.Parameters["AmbientColor"].SetValue(new Vector3(0.6f));

                    // Only this part is drawn, with its own effect in place.
                    foreach (EffectPass pass in part.Effect.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                        RenderMeshpart(mesh, part);
                    }

                    // Restoring the part's own effect keeps its texture readable on the next Draw;
                    // otherwise that read would come from the shared shader, which holds whichever
                    // texture was set last.
                    part.Effect = tmpeffect;
                }
            }
            
            base.Draw(gameTime);
        }

        /// <summary>
        /// Binds the part's own vertex and index buffers and draws its triangles. VertexOffset
        /// serves as the base vertex, and StartIndex and PrimitiveCount select the part's slice of
        /// the index buffer.
        /// </summary>
        private void RenderMeshpart(ModelMesh mesh, ModelMeshPart part)
        {

            Game.GraphicsDevice.SetVertexBuffer(part.VertexBuffer);
            Game.GraphicsDevice.Indices = part.IndexBuffer;

            Game.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList,
                                                        part.VertexOffset, 0, part.NumVertices,
                                                        part.StartIndex,
                                                        part.PrimitiveCount);
        }
    }
}
