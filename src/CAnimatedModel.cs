/*
 * Loads a skinned model and its named animation clips, advances the animation on each update, and
 * draws the meshes with the current bone transforms. The model is placed by an optional shared
 * Position. LoadContent must run before Update or Draw, because it creates the animation player
 * and the clip array that both of them use. The clip indices used by StartAnimation and reported
 * by AnimationReachedEnd are positions in the animations array given to the constructor. Draw
 * rebuilds the placement matrix every frame from yRotation, the attached Position, Offset and
 * scale, then combines it with the scene's world and camera matrices.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SkinnedModel;

namespace Lucid0
{
    class CAnimatedModel : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Model currentModel;
        AnimationPlayer animationPlayer;
        Effect skinnedEffect;
        AnimationClip[] clips;
        /// <summary>
        /// Shared with other components; while it is null the model stays at the origin with only
        /// its Y rotation and scale applied.
        /// </summary>
        Position position;
        public Color Color;
        /// <summary>
        /// Overwritten at the start of every Draw, so a value set through PositionMatrix lasts only
        /// until the next frame is drawn.
        /// </summary>
        Matrix positionMatrix;
        public Matrix PositionMatrix
        {
            get { return positionMatrix; }
            set { positionMatrix = value; }
        }
        float scale;
        public float Scale
        {
            set { scale = value; }
        }
        float yRotation;
        public float YRotation
        {
            get { return yRotation; }
            set { yRotation = value; }
        }
        public Vector2 Offset;

        /// <summary>
        /// While true, Draw uses red as the ambient colour in place of Color.
        /// </summary>
        public bool IsEdited;

        int startClip;
        string modelName;
        string[] animations;

        public delegate void Method(int i);
        /// <summary>
        /// Handlers receive the index of the finished clip in the animations array, not the clip
        /// itself.
        /// </summary>
        public event Method AnimationReachedEnd;

        public CAnimatedModel(Game game, string modelName, string[] animations, int startClip)
            : base(game)
        {
            this.modelName = modelName;
            this.animations = animations;
            this.Color = Color.White;
            this.scale = 1f;
            this.yRotation = 0f;
            this.Offset = new Vector2();
            this.startClip = startClip;
            this.IsEdited = false;
        }

        /// <summary>
        /// Maps the finished clip back to its array index by reference comparison; if a name
        /// appears twice in animations, both slots hold the same clip and the event fires once for
        /// each slot.
        /// </summary>
        private void animationReachedEnd(AnimationClip clip)
        {
            if (AnimationReachedEnd != null)
            {
                for (int i = 0; i < clips.Length; i++)
                {
                    if (clips[i] == clip)
                    {
                        AnimationReachedEnd(i);
                    }
                }
            }
        }

        public void AttachPosition(Position position)
        {
            this.position = position;
        }

        public void StartAnimation(int i)
        {
            // Before LoadContent clips is null and this call does nothing; an index outside the
            // animations array throws.
            if (clips != null)
            {
                animationPlayer.StartClip(clips[i]);
            }
        }

        protected override void LoadContent()
        {
            currentModel = ModelManager.LoadModel(modelName);

            SkinningData skinningData = currentModel.Tag as SkinningData;
            if (skinningData == null)
                throw new InvalidOperationException
                    ("This model does not contain a SkinningData tag.");

            animationPlayer = new AnimationPlayer(skinningData);
            animationPlayer.AnimationReachedEnd = new AnimationPlayer.Method(animationReachedEnd);
            clips = new AnimationClip[animations.Length];
            int i = 0;
            foreach (string animation in animations)
            {
                clips[i] = skinningData.AnimationClips[animation];
                i++;
            }

            // Called only after clips is filled, since StartAnimation ignores calls while clips is
            // null.
            StartAnimation(startClip);
            skinnedEffect = Game.Content.Load<Effect>("SkinnedModel");


            base.LoadContent();
        }


        public override void Update(GameTime gameTime)
        {
            // The root transform stays identity here because all world placement is applied in
            // Draw.
            animationPlayer.Update(gameTime.ElapsedGameTime, true, Matrix.Identity);
            
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // These are device-wide states that other drawing can leave changed; the skinned mesh
            // needs depth testing and opaque blending.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            GraphicsDevice.BlendState = BlendState.Opaque;

            Matrix[] bones = animationPlayer.GetSkinTransforms();
            // Row-vector order: the Y rotation comes first, then the Position's Z rotation, then
            // the translation, then the scale.
            positionMatrix = Matrix.CreateRotationY(yRotation);
            if (position != null)
            {
                positionMatrix *= Matrix.CreateRotationZ(position.Rotation);
                // The translation is divided by scale because the scale matrix is multiplied in
                // after it and scales the translation too. For scale 2 and X plus Offset.X of 3,
                // the translation is 1.5 and ends at 3 after scaling, so the mesh size changes
                // while its placement does not.
                positionMatrix *= Matrix.CreateTranslation(new Vector3((position.X + Offset.X) * (1.0f / scale),
                    (position.Y + Offset.Y) * (1.0f / scale), 0.0f));
            }
            positionMatrix *= Matrix.CreateScale(scale);

            Matrix[] parents = new Matrix[currentModel.Bones.Count];
            // These are the mesh bone transforms from the model's own hierarchy, applied before
            // the placement matrix.
            currentModel.CopyAbsoluteBoneTransformsTo(parents);

            Matrix viewMatrix = (Game as LucidGame).Scene.Camera.ViewMatrix;
            Matrix projectionMatrix = (Game as LucidGame).Scene.ProjectionMatrix;

            foreach (ModelMesh mesh in currentModel.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    effect.Parameters["Bones"].SetValue(bones);
                    // The world and view transforms are folded together into the View parameter:
                    // mesh parent bone, then placement, then scene world, then camera view.
                    effect.Parameters["View"].SetValue(parents[mesh.ParentBone.Index] * positionMatrix * (Game as LucidGame).Scene.WorldMatrix * viewMatrix);
                    effect.Parameters["Projection"].SetValue(projectionMatrix);
                    if (IsEdited)
                    {
                        effect.Parameters["AmbientColor"].SetValue(Microsoft.Xna.Framework.Color.Red.ToVector3());
                    }
                    else
                    {
                        effect.Parameters["AmbientColor"].SetValue(this.Color.ToVector3());
                    }
                }

                mesh.Draw();
            }

            base.Draw(gameTime);
        }
    }
}
