/*
 * Assembles a ghost enemy from a patrolling physics body, an animated model and a death particle
 * effect, all sharing one PhysPosition. The physics component reports two kinds of event. Turns
 * rotate the model to face the new heading. Deaths play the effect and tear down the body and
 * model. The ghost type picks the model's tint and is passed to the physics component, which uses
 * it to decide what the body turns on.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;

namespace Lucid0
{
    class EGhost1 : Entity
    {
        CGhostPhysics cGhostPhysics;
        CAnimatedModel cAnimatedModel;
        CParticleEffect cDeathEffect;

        PhysPosition position;

        GhostType ghostType;

        EditPhysicsMove editPhysicsMove;

        public EGhost1(PhysPosition position, string name, GhostType ghostType, Game game)
            : base(name,game)
        {
            

            this.ghostType = ghostType;
            this.position = position;

            // Builds a seven-point outline, narrow at the bottom and wide at the top; the physics
            // component splits it into convex parts.
            Vertices deathVertices = new Vertices();
            deathVertices.Add(new Vector2(0.0f, -0.8f));    // Bottom
            deathVertices.Add(new Vector2(-0.5f, 0.3f));    // Left
            deathVertices.Add(new Vector2(-0.55f, 0.5f));   // Side left 
            deathVertices.Add(new Vector2(-0.25f, 0.9f));   // Side
            deathVertices.Add(new Vector2(0.25f, 0.9f));    // Side
            deathVertices.Add(new Vector2(0.55f, 0.5f));    // Side right
            deathVertices.Add(new Vector2(0.5f, 0.3f));     // Right


            cGhostPhysics = new CGhostPhysics(deathVertices, BodyType.Dynamic,ghostType, Game);
            cGhostPhysics.AttachPosition(position);
            // Both callbacks are assigned before the body exists, since creating the body already
            // fires a direction change.
            cGhostPhysics.DirectionChanged = directionChanged;
            cGhostPhysics.Death = death;

            editPhysicsMove = new EditPhysicsMove(cGhostPhysics);

            // Model
            string[] animations = {"IDLE"};
            cAnimatedModel = new CAnimatedModel(Game, "enemy_ghost_ANIMATIONS", animations, 0);
            cAnimatedModel.AttachPosition(position);
            cAnimatedModel.Scale = 0.03f;
            cAnimatedModel.Offset.Y = -0.7f;
            // The tint marks the type: blue for ghosts that turn on any body, green-yellow for the
            // rest.
            if (ghostType == GhostType.CollideWithEverything)
            {
                cAnimatedModel.Color = Color.CornflowerBlue;
            }
            else
            {
                cAnimatedModel.Color = Color.GreenYellow;
            }

            // Particle Effect
            cDeathEffect = new CParticleEffect("ghostdeath", position, Game);

            // Add stuff
            addComponent(cGhostPhysics);
            addComponent(cAnimatedModel);
            addComponent(cDeathEffect);

           
        }
      
        public void death()
        {
            // Reads the body position before Destroy, since the body is gone afterwards.
            cDeathEffect.Trigger(cGhostPhysics.Body.Position);
            IsActive = false;
            // The death effect is not removed here; only the physics and model components leave
            // the game.
            Game.Components.Remove(cGhostPhysics);
            Game.Components.Remove(cAnimatedModel);

            // Destroy leaves the body null, which makes SetPosition and the physics Update skip
            // it.
            cGhostPhysics.Destroy();
            cAnimatedModel.Dispose();
        }

        /************************************************************************/
        /* Direction Changed                                                    */
        /************************************************************************/
        private void directionChanged()
        {
            // Turns the model about Y: 270 degrees while heading left, 90 degrees while heading
            // right.
            if (cGhostPhysics.IsLeftDirection)
            {
                cAnimatedModel.YRotation = 3 * MathHelper.PiOver2;
            }
            else
            {
                cAnimatedModel.YRotation = MathHelper.PiOver2;
            }
        }

        #region Editing

        public override Position GetPosition()
        {
            return position;
        }

        public override void SetPosition(Position position)
        {

            // A dead ghost has no body, so only the base position is updated.
            if (cGhostPhysics.Body != null)
            {
                cGhostPhysics.Body.SetTransform(new Vector2(position.X, position.Y), position.Rotation);
            }

            base.SetPosition(position);
        }

        #region LevelEditor

        public override void IsEditedChanged()
        {
            cAnimatedModel.IsEdited = IsEdited;

            base.IsEditedChanged();
        }

        public override void MoveUp()
        {
            // Each edit step moves the physics body first, then runs the base entity's handling.
            editPhysicsMove.MoveUp();

            base.MoveUp();
        }

        public override void MoveLeft()
        {
            editPhysicsMove.MoveLeft();

            base.MoveLeft();
        }

        public override void MoveDown()
        {
            editPhysicsMove.MoveDown();

            base.MoveDown();
        }

        public override void MoveRight()
        {
            editPhysicsMove.MoveRight();

            base.MoveRight();
        }

        public override void RotateLeft()
        {
            editPhysicsMove.RotateLeft();

            base.RotateLeft();
        }

        public override void RotateRight()
        {
            editPhysicsMove.RotateRight();

            base.RotateRight();
        }

        #endregion LevelEditor

        #endregion



    }
}
