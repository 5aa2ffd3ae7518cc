/*
 * Ties a platform model and a block physics component to one shared PhysPosition, so the model
 * draws wherever the physics body is. The constructors differ only in how CBlockPhysics is built:
 * with a body type and mass, with revJointPosition, or with distance, speed, force and friction.
 * The edit-mode overrides move the body directly by a fixed step through SetTransform rather than
 * by forces. The translation moves then call JointChangePosition on the physics component.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Collision.Shapes;

namespace Lucid0
{
    class EPlatformWithPhysics : Entity
    {
        CPlatformModel platformModel;
        PhysPosition position;
        CBlockPhysics physics;
        /// <summary>
        /// The distance in world units added or subtracted on each MoveUp, MoveDown, MoveLeft or
        /// MoveRight call.
        /// </summary>
        float movingConstant = 0.05f;
        /// <summary>
        /// The angle in radians per rotation call; RotateLeft adds it and RotateRight subtracts it.
        /// </summary>
        float rotateConstant = 0.01f;

        public EPlatformWithPhysics(string modelName, Vector2 firstPosition, float rotation, Vector3 size,
            Vertices vertices, BodyType bodyType, string name, Game game, int mass = -1) : base(name, game)
        {
            // The first placement is stored in PhysPosition's own fields, which it reports until a
            // body is attached; after that it reports the body's position and rotation.
            this.position = new PhysPosition();
            this.position.X = firstPosition.X;
            this.position.Y = firstPosition.Y;
            this.position.Rotation = rotation;
            
            this.platformModel = new CPlatformModel(this.Game, modelName, size);
            this.platformModel.AttachPosition(this.position);

            // A mass of -1 is the default and is passed through unchanged.
            this.physics = new CBlockPhysics(vertices, bodyType, game, mass);
            this.physics.AttachPosition(this.position);

            this.addComponent(this.platformModel);
            this.addComponent(this.physics);
        }

        public EPlatformWithPhysics(string modelName, Vector2 firstPosition, float rotation, Vector3 size,
            Vertices vertices, Vector2 revJointPosition, string name, Game game)
            : base(name, game)
        {
            this.position = new PhysPosition();
            this.position.X = firstPosition.X;
            this.position.Y = firstPosition.Y;
            this.position.Rotation = rotation;

            this.platformModel = new CPlatformModel(this.Game, modelName, size);
            this.platformModel.AttachPosition(this.position);

            // This constructor always builds a dynamic body.
            this.physics = new CBlockPhysics(vertices, BodyType.Dynamic, game, revJointPosition);
            this.physics.AttachPosition(this.position);

            this.addComponent(this.platformModel);
            this.addComponent(this.physics);
        }

        public EPlatformWithPhysics(string modelName, Vector2 firstPosition, float rotation, Vector3 size,
            Vertices vertices, Vector2 distance, float speed, float force, string name, Game game, float friction = 5f)
            : base(name, game)
        {
            this.position = new PhysPosition();
            this.position.X = firstPosition.X;
            this.position.Y = firstPosition.Y;
            this.position.Rotation = rotation;

            this.platformModel = new CPlatformModel(this.Game, modelName, size);
            this.platformModel.AttachPosition(this.position);

            // Friction is passed as a named optional argument and defaults to 5.
            this.physics = new CBlockPhysics(vertices, BodyType.Dynamic, game, distance, speed, force, friction: friction);
            this.physics.AttachPosition(this.position);

            this.addComponent(this.platformModel);
            this.addComponent(this.physics);
        }

        public void SetFriction(float friction)
        {
            physics.SetFriction(friction);
        }

        public override void  IsEditedChanged()
        {
            // Copies this entity's IsEdited flag onto the platform model before the base handling
            // runs.
            platformModel.IsEdited = this.IsEdited;
            base.IsEditedChanged();
        }

        public override Position GetPosition()
        {
            // When IsPrisJoint is set, X and Y are first written from prisStartPosition before the
            // shared position is returned.
            if (physics.IsPrisJoint)
            {
                position.X = physics.prisStartPosition.X;
                position.Y = physics.prisStartPosition.Y;
            }
            return position;
        }

        public override void SetPosition(Position position)
        {
            // Places the body directly at the given position and rotation, then calls
            // JointChangePosition, as the translation moves do.
            this.physics.Body.SetTransform(new Vector2(position.X, position.Y), position.Rotation);
            physics.JointChangePosition();
        }

        public override void MoveUp()
        {
            // With movingConstant at 0.05, twenty calls move the body up by 1 unit.
            this.physics.Body.SetTransform(new Vector2(
                this.physics.Body.Position.X,
                this.physics.Body.Position.Y + this.movingConstant),
                this.physics.Body.Rotation);
            physics.JointChangePosition();
            base.MoveUp();
        }

        public override void MoveLeft()
        {
            this.physics.Body.SetTransform(new Vector2(
                this.physics.Body.Position.X - this.movingConstant,
                this.physics.Body.Position.Y),
                this.physics.Body.Rotation);
            physics.JointChangePosition();
            base.MoveLeft();
        }

        public override void MoveDown()
        {
            this.physics.Body.SetTransform(new Vector2(
                this.physics.Body.Position.X,
                this.physics.Body.Position.Y - this.movingConstant),
                this.physics.Body.Rotation);
            physics.JointChangePosition();
            base.MoveDown();
        }

        public override void MoveRight()
        {
            this.physics.Body.SetTransform(new Vector2(
                this.physics.Body.Position.X + this.movingConstant,
                this.physics.Body.Position.Y),
                this.physics.Body.Rotation);
            physics.JointChangePosition();
            base.MoveRight();
        }

        public override void RotateLeft()
        {
            // Rotation keeps the body's position unchanged and, unlike the translation moves, does
            // not call JointChangePosition.
            this.physics.Body.SetTransform(new Vector2(
                this.physics.Body.Position.X,
                this.physics.Body.Position.Y),
                this.physics.Body.Rotation + this.rotateConstant);
            base.RotateLeft();
        }
        public override void RotateRight()
        {
            this.physics.Body.SetTransform(new Vector2(
                this.physics.Body.Position.X,
                this.physics.Body.Position.Y),
                this.physics.Body.Rotation - this.rotateConstant);
            base.RotateRight();
        }
    }
}
