/*
 * Entity that wraps one static sensor body built from the given vertices and can be moved and
 * rotated while editing. Its position lives in a PhysPosition attached to the sensor component,
 * and GetPosition returns that same object. Each move and rotate override acts on the physics body
 * through EditPhysicsMove first and then calls the Entity base version. SetPosition likewise sets
 * the body transform, rotation included, before the base update.
 */
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

namespace Lucid0
{
    class ESensor:Entity
    {
        CSensor cSensor;
        PhysPosition position;
        EditPhysicsMove editPhysicsMove;

        public ESensor(String name,string userData,Vertices vertices, Vector2 position,Game game)
            :base(name,game)
        {
            // Only X and Y of the 2D start position are set here.
            this.position = new PhysPosition();
            this.position.X = position.X;
            this.position.Y = position.Y;
            cSensor = new CSensor(vertices,BodyType.Static,userData,game);
            cSensor.AttachPosition(this.position);
            // EditPhysicsMove is given the sensor component, so edit moves act on the sensor's
            // body.
            editPhysicsMove = new EditPhysicsMove(cSensor);
            addComponent(cSensor);
        }

        public override void SetPosition(Position position)
        {
            cSensor.Body.SetTransform(new Vector2(position.X, position.Y), position.Rotation);
            base.SetPosition(position);
        }

        public override Position GetPosition()
        {
            return position;
        }

        public override void IsEditedChanged()
        {
            base.IsEditedChanged();
        }


        public override void MoveUp()
        {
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

        /// <summary>
        /// The rotate overrides call the base rotate after rotating the body.
        /// </summary>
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



    }
}
