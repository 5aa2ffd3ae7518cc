/*
 * Moves every body of a physics component together for editor use. Transform shifts all bodies by
 * the same offset and angle. SetPosition moves them so a chosen main body reaches a target,
 * keeping the others at their offsets from it. The directional methods are fixed steps that go
 * through Transform.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;


namespace Lucid0
{
    public class EditPhysicsMove
    {
        CPhysics cPhysics;
        private float movingConstant = 0.05f;
        private float rotateConstant = 0.01f;

        public EditPhysicsMove(CPhysics cPhysics)
        {
            this.cPhysics = cPhysics;
        }

        public void Transform(float x, float y, float rotation)
        {
            // Null entries are skipped so the rest of the bodies still move.
            foreach(var body in cPhysics.GetBodies())
            {
                if(body != null)
                {
                    body.SetTransform(new Vector2(body.Position.X + x, body.Position.Y + y), body.Rotation + rotation);
                }
            }
        }

        public static void SetPosition(CPhysics cPhysics, Body mainBody, float x, float y, float rotation)
        {
            // Without a main body there is no reference point, so nothing moves.
            if (mainBody == null)
                return;
            // mainBody's place before the move, read once, since mainBody may move before the others.
            Vector2 mainPosition = mainBody.Position;
            float mainRotation = mainBody.Rotation;
            foreach (var body in cPhysics.GetBodies())
            {
                if (body != null)
                {
                    // Each body gets the same delta, so offsets are kept but not rotated about the
                    // main body. For example, with the main body at (2,3) and a target of (5,3), a
                    // body at (2.5,3) moves to (5.5,3).
                    body.SetTransform(new Vector2(body.Position.X + x - mainPosition.X, body.Position.Y + y - mainPosition.Y), body.Rotation + rotation - mainRotation);
                }
            }
        }

        public void MoveUp()
        {
            Transform(0, movingConstant, 0);
        }

        public void MoveLeft()
        {
            Transform(-movingConstant, 0, 0);
        }

        public void MoveDown()
        {
            Transform(0, -movingConstant, 0);
        }

        public void MoveRight()
        {
            Transform(movingConstant, 0, 0);
        }

        public void RotateLeft()
        {
            // A positive angle turns left and a negative one turns right, matching EPointSprite.
            Transform(0, 0, rotateConstant);
        }

        public void RotateRight()
        {
            Transform(0, 0, -rotateConstant);
        }
    }
}
