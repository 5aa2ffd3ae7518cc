/*
 * Places a pickable teddy bear, whose body and point sprite both follow one PhysPosition. Every
 * bear listens for the BearPicked trigger and reacts only when the trigger's body is its own. It
 * then removes and disposes its components. Editor moves and rotations go through EditPhysicsMove
 * before the base entity handles them.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using FarseerPhysics.Dynamics;

namespace Lucid0
{
    class EBear : Entity
    {
        PhysPosition position;

        CSensor cPhysics;
        CPointSprite cPointSprite;

        EditPhysicsMove editPhysicsMove;

        public EBear(Vector2 position, string name, Microsoft.Xna.Framework.Game game) : base(name,game)
        {
            this.position = new PhysPosition();
            this.position.X = position.X;
            this.position.Y = position.Y;

            // The body is static, so only the editor's moves change its place.
            cPhysics = new CSensor(new VerticesRectangle(0.5f, 0.5f).Vertices, BodyType.Static, "bear", game);
            cPhysics.AttachPosition(this.position);

            cPointSprite = new CPointSprite("teddy", this.position, new Vector2(1, 1), Game);

            editPhysicsMove = new EditPhysicsMove(cPhysics);

            addComponent(cPhysics);
            addComponent(cPointSprite);

            TriggerHandler.Subscribe(TriggerType.BearPicked, bearPicked);
        }

        private void bearPicked(object sender, object args)
        {
            // Every bear receives each BearPicked trigger, so the body passed as args selects the
            // one picked. The args value must be a Body.
            if ((Body)args == cPhysics.Body)
            {
                IsActive = false;
                // Unsubscribing here keeps a picked bear from handling later triggers.
                TriggerHandler.UnSubscribe(TriggerType.BearPicked, bearPicked);

                // Removal from the game's components stops their updates and drawing before they
                // are disposed.
                Game.Components.Remove(cPhysics);
                Game.Components.Remove(cPointSprite);

                cPointSprite.Dispose();
                cPhysics.Dispose();
            }
        }

        #region Editing

        public override Position GetPosition()
        {
            return position;
        }

        public override void SetPosition(Position position)
        {
                cPhysics.Body.SetTransform(new Vector2(position.X, position.Y), position.Rotation);

            base.SetPosition(position);
        }

        #region LevelEditor

        public override void IsEditedChanged()
        {
            cPointSprite.IsEdited = IsEdited;

            base.IsEditedChanged();

        }

        public override void MoveUp()
        {
            // Each edit step moves the physics body through EditPhysicsMove, then lets the base
            // entity do its own handling.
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
