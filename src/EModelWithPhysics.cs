/*
 * Pairs a rendered model with a physics body that share one PhysPosition, built from a start point
 * and rotation. The four constructors differ only in what they pass to CBlockPhysics and in an
 * optional model scale. One passes a plain body type, one passes revJointPosition, and one passes
 * distance, speed and force. Editor moves set the body's transform directly by fixed steps and
 * then call JointChangePosition. When IsPrisJoint is set, the position reported back is
 * prisStartPosition rather than where the body sits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;

using FarseerPhysics.Dynamics;



namespace Lucid0
{
    class EModelWithPhysics : Entity
    {
        CModel model;

        PhysPosition position; 
        CBlockPhysics physics;

        /// <summary>
        /// Each Move call shifts the body by 0.05 units; at X = 2, MoveRight gives X = 2.05.
        /// </summary>
        float movingConstant = 0.05f;
        /// <summary>
        /// Radians per rotate call: RotateLeft adds this value and RotateRight subtracts it.
        /// </summary>
        float rotateConstant = 0.01f;

        #region Constructors
        /// <summary>
        /// Same as the next constructor, with a scale applied to the model.
        /// </summary>
        public EModelWithPhysics(string modelName,Vector2 firstPosition, float rotation, Vector3 scale, Vertices vertices ,BodyType bodyType, string name, Game game, int mass = -1)
            : base(name, game)
        {

            position = new PhysPosition();
            position.X = firstPosition.X;
            position.Y = firstPosition.Y;
            position.Rotation = rotation;

            model = new CModel(Game, modelName);

            model.AttachPosition(position);
            // Copies the entity's edit flag so the model starts in the matching state;
            // IsEditedChanged keeps the two in step afterwards.
            model.IsEdited = IsEdited;
            model.Scale(scale);

            physics = new CBlockPhysics(vertices, bodyType, game, mass);
            physics.AttachPosition(position);

            addComponent(model);
            addComponent(physics);
        }

        public EModelWithPhysics(string modelName, Vector2 firstPosition, float rotation,  Vertices vertices, BodyType bodyType, string name, Game game, int mass = -1)
            : base(name, game)
        {

            position = new PhysPosition();
            position.X = firstPosition.X;
            position.Y = firstPosition.Y;
            position.Rotation = rotation;

            model = new CModel(Game, modelName);

            model.AttachPosition(position);
            model.IsEdited = IsEdited;
         

            physics = new CBlockPhysics(vertices, bodyType, game, mass);
            physics.AttachPosition(position);

            addComponent(model);
            addComponent(physics);
        }

        public EModelWithPhysics(string modelName, Vector2 firstPosition, float rotation, Vertices vertices, Vector2 revJointPosition, string name, Game game)
            : base(name, game)
        {

            position = new PhysPosition();
            position.X = firstPosition.X;
            position.Y = firstPosition.Y;
            position.Rotation = rotation;

            model = new CModel(Game, modelName);

            model.AttachPosition(position);
            model.IsEdited = IsEdited;


            // This overload always builds a dynamic body and hands revJointPosition on to
            // CBlockPhysics.
            physics = new CBlockPhysics(vertices, BodyType.Dynamic, game, revJointPosition,-1);
            physics.AttachPosition(position);

            addComponent(model);
            addComponent(physics);
        }

         public EModelWithPhysics(string modelName, Vector2 firstPosition, float rotation, Vertices vertices, Vector2 distance, float speed, float force, string name, Game game)
            : base(name, game)
        {

            position = new PhysPosition();
            position.X = firstPosition.X;
            position.Y = firstPosition.Y;
            position.Rotation = rotation;

            model = new CModel(Game, modelName);

            model.AttachPosition(position);
            model.IsEdited = IsEdited;


            // Passes the joint distance, speed and force, then mass -1, which keeps the shapes'
            // mass, and friction 5.
            physics = new CBlockPhysics(vertices, BodyType.Dynamic, game, distance, speed,force, -1,5);
            physics.AttachPosition(position);

            addComponent(model);
            addComponent(physics);
        }
        #endregion

        /// <summary>
        /// A second call does nothing more, because both fields are nulled. Scale, GetPosition and
        /// the editor methods need the components and must not run after this.
        /// </summary>
        public void Destroy()
        {
            if (model != null)
            {
                model.Dispose();
                model = null;
            }
            if (physics != null)
            {
                physics.Dispose();
                physics = null;
            }
        }

        public void Scale(float scale)
        {
            model.Scale(scale);
        }
       
        #region Editor
        

        public override void IsEditedChanged()
        {
            model.IsEdited = IsEdited;

            base.IsEditedChanged();
        }


        public override Position GetPosition()
        {
            // The shared position is overwritten with prisStartPosition, so the editor records
            // where the slide begins rather than where the body has moved.
            if (physics.IsPrisJoint)
            {
                position.X = physics.prisStartPosition.X;
                position.Y = physics.prisStartPosition.Y;
               
            }

            return position;
        }
        public override void SetPosition(Position position)
        {
            // Moves the body, then calls JointChangePosition, as each Move step does.
            physics.Body.SetTransform(new Vector2(position.X, position.Y), position.Rotation);
            
            physics.JointChangePosition();
        }

        public override void MoveUp()
        {


            // Keeps the current rotation and moves only Y by movingConstant.
            physics.Body.SetTransform(new Vector2(physics.Body.Position.X, physics.Body.Position.Y + movingConstant), physics.Body.Rotation);
            physics.JointChangePosition();

            base.MoveUp();

        }

        public override void MoveLeft()
        {
            physics.Body.SetTransform(new Vector2(physics.Body.Position.X - movingConstant, physics.Body.Position.Y), physics.Body.Rotation);
            physics.JointChangePosition();

            base.MoveLeft();
        }

        public override void MoveDown()
        {
            physics.Body.SetTransform(new Vector2(physics.Body.Position.X, physics.Body.Position.Y - movingConstant), physics.Body.Rotation);
            physics.JointChangePosition();

            base.MoveDown();
        }

        public override void MoveRight()
        {
            physics.Body.SetTransform(new Vector2(physics.Body.Position.X + movingConstant, physics.Body.Position.Y), physics.Body.Rotation);
            physics.JointChangePosition();

            base.MoveRight();
        }

        public override void RotateLeft()
        {
            // Only the rotation changes here; JointChangePosition is not called for rotations.
            physics.Body.SetTransform(new Vector2(physics.Body.Position.X, physics.Body.Position.Y), physics.Body.Rotation + rotateConstant);

            base.RotateLeft();
        }

        public override void RotateRight()
        {
            physics.Body.SetTransform(new Vector2(physics.Body.Position.X, physics.Body.Position.Y), physics.Body.Rotation - rotateConstant);
            base.RotateRight();

        }
        #endregion
    }
}
