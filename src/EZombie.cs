/*
 * A physics-driven zombie enemy built from three components: a physics body, an animated model and
 * a death particle effect. The physics component decides when the zombie turns, attacks or dies
 * and calls back into this entity. The entity then switches animations and facing to match. Editor
 * moves act on the physics bodies, so the model follows the body rather than being moved directly.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;
namespace Lucid0
{
    class EZombie : Entity
    {
        private CZombiePhysics cZombiePhysics;
        private CAnimatedModel cAnimatedModel;
        private CParticleEffect cDeathEffect;
        private PhysPosition position;
        private EditPhysicsMove editPhysicsMove;


        public EZombie(PhysPosition position, string name, Game game)
            : base(name, game)
        {
            this.position = position;

            // Seven-point collision outline, about 1.1 units wide, running from y -0.8 at the
            // bottom to 0.9 at the top.
            Vertices vertices = new Vertices();
            vertices.Add(new Vector2(0, -0.8f));
            vertices.Add(new Vector2(-0.5f, 0.3f));
            vertices.Add(new Vector2(-0.55f, 0.5f));
            vertices.Add(new Vector2(-0.25f, 0.9f));
            vertices.Add(new Vector2(0.25f, 0.9f));
            vertices.Add(new Vector2(0.55f, 0.5f));
            vertices.Add(new Vector2(0.5f, 0.3f));

            cZombiePhysics = new CZombiePhysics(vertices, FarseerPhysics.Dynamics.BodyType.Dynamic, game);
            cZombiePhysics.AttachPosition(position);
            // Physics raises these callbacks; each one drives the model or the death effect.
            cZombiePhysics.DirectionChanged = new CZombiePhysics.Method(directionChanged);
            cZombiePhysics.Death = new CZombiePhysics.Method(death);
            cZombiePhysics.Attack = new CZombiePhysics.Method(attack);

            editPhysicsMove = new EditPhysicsMove(cZombiePhysics);

            // The array order fixes the indices used below: 0 IDLE, 1 WALK, 2 ATTACK.
            string[] animations = { 
                "IDLE",
                "WALK",
                "ATTACK"
            };
            
            
            cAnimatedModel = new CAnimatedModel(Game, "enemy_zombie_ANIMATIONS", animations, 0);
            cAnimatedModel.AttachPosition(position);
            // A yaw of 270 degrees matches the left-facing pose used in directionChanged.
            cAnimatedModel.YRotation = MathHelper.ToRadians(270.0f);
            cAnimatedModel.Scale = 0.017f;
            // Lowers the model so its feet line up with the physics outline.
            cAnimatedModel.Offset.Y = -1.35f;
            cAnimatedModel.AnimationReachedEnd += new CAnimatedModel.Method(animationReachedEnd);

            cDeathEffect = new CParticleEffect("ghostdeath", position, Game);

            addComponent(cZombiePhysics);
            addComponent(cAnimatedModel);
            addComponent(cDeathEffect);

        }



        public void Reset()
        {
            cZombiePhysics.Reset();
        }

        public void death()
        {
            // The effect is triggered first, because it reads Body.Position before the body is
            // destroyed.
            cDeathEffect.Trigger(cZombiePhysics.Body.Position);
            IsActive = false;
            // The death effect stays registered so it can keep playing after the body and model
            // are gone.
            Game.Components.Remove(cZombiePhysics);
            Game.Components.Remove(cAnimatedModel);
            cZombiePhysics.Destroy();
            cAnimatedModel.Dispose();

        }

        private void animationReachedEnd(int animationIndex)
        {
            switch (animationIndex)
            {
                // Only the end of ATTACK (2) is handled. The zombie goes back to WALK (1) and
                // physics is told the attack finished.
                case 2:
                    {
                        cAnimatedModel.StartAnimation(1);
                        cZombiePhysics.attackReachedEnd();
                        break;
                    }
            }
        }

        private void attack()
        {
            cAnimatedModel.StartAnimation(2);
        }


        private void directionChanged()
        {
            // Left faces 270 degrees and right faces 90 degrees; both directions walk.
            if (cZombiePhysics.IsLeftDirection)
            {
                cAnimatedModel.YRotation = MathHelper.ToRadians(270.0f); 
                cAnimatedModel.StartAnimation(1);
            }
            else 
            {
                cAnimatedModel.StartAnimation(1);
                cAnimatedModel.YRotation =  MathHelper.ToRadians(90.0f);     
            }

            // Reattaches the model to the physics component's current Position.
            cAnimatedModel.AttachPosition(cZombiePhysics.Position);
        }

        public override Position GetPosition()
        {
            return position;
        }

        public override void SetPosition(Position position)
        {
            // Moves every body so the main body lands on the requested X and Y, and resets its
            // rotation to 0.
            EditPhysicsMove.SetPosition(cZombiePhysics, cZombiePhysics.Body, position.X, position.Y, 0);
            base.SetPosition(position);
        }

        public override void IsEditedChanged()
        {
            cAnimatedModel.IsEdited = IsEdited;
            base.IsEditedChanged();
        }

        public override void MoveUp()
        {

            // Shifts the bodies themselves; the model follows through the attached position.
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

    }
}
