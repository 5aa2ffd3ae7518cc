/*
 * An editor-movable entity that wraps one textured point sprite. The entity and its CPointSprite
 * hold the same Position object. Each edit command changes that object in place, and the sprite
 * shows the change on its next Draw. Every override then calls the base implementation.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Lucid0
{
    public class EPointSprite : Entity
    {
        private CPointSprite cPointSprite;
        /// <summary>
        /// Edit step per command, in world units.
        /// </summary>
        private float movingConstant = 0.05f;
        /// <summary>
        /// Rotation step per command in radians, because the sprite feeds Rotation into
        /// Matrix.CreateRotationZ.
        /// </summary>
        private float rotateConstant = 0.01f;
        private Position position;

        public EPointSprite(string textureName, Position position, Vector2 size, string name, Game game)
            : base(name, game)
        {
            this.position = position;
            cPointSprite = new CPointSprite(textureName, position, size, game);
            addComponent(cPointSprite);
        }

        public override void IsEditedChanged()
        {
            // Passes the edit flag to the sprite so it draws tinted red.
            cPointSprite.IsEdited = IsEdited;
            base.IsEditedChanged();
        }

        public override void MoveUp()
        {
            position.Y += movingConstant;
            base.MoveUp();
        }

        public override void MoveLeft()
        {
            position.X -= movingConstant;
            base.MoveLeft();
        }

        public override void MoveDown()
        {
            position.Y -= movingConstant;
            base.MoveDown();
        }

        public override void MoveRight()
        {
            position.X += movingConstant;
            base.MoveRight();
        }

        public override void RotateLeft()
        {
            position.Rotation += rotateConstant;

            base.RotateLeft();
        }

        public override void RotateRight()
        {
            position.Rotation -= rotateConstant;

            base.RotateRight();
        }


    }
}
