/*
 * Builds the player character from three components (physics, animated model and input controller)
 * that share one PhysPosition and talk through callbacks. Controller events drive the physics
 * directly and also reach handlers here that turn the model, choose animations and track the
 * isRunning flag. Physics callbacks report falls, mid-air state and picked checkpoints. Health
 * drops through Injure, reached from the DamageToPlayer trigger or the controller's HealthChanged
 * event. Hitting zero resets the player to the last checkpoint, broadcasts PlayerDeath and hands
 * over to the level handler's wake-up menu. Editor moves go to an EditPhysicsMove wrapped around
 * the same physics component.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Factories;


namespace Lucid0
{
    public class EPlayer : Entity
    {
        CPlayerPhysics cPlayerPhysics;
        CAnimatedModel cAnimatedModel;
        CPlayerControler cPlayerControler;

        /// <summary>
        /// A single instance is passed to the physics component, attached to the model and returned
        /// by GetPosition, so all three share the same coordinates.
        /// </summary>
        PhysPosition position;
        EditPhysicsMove editPhysicsMove;
        /// <summary>
        /// Starts at 5 and is set to 2 after each death.
        /// </summary>
        int health;
        float walkSpeed;
        float walkStrength;
        float jumpStrength;

        /// <summary>
        /// Records that walk input is held. It is set even while jumping, so fallDown can choose
        /// RUN instead of IDLE.
        /// </summary>
        bool isRunning;

        /// <summary>
        /// The respawn point. As a Vector2 field it stays (0, 0) until a checkpoint is picked or
        /// SetPosition runs.
        /// </summary>
        Vector2 checkpointPosition;

        public EPlayer(string name, Game game)
            : base(name, game)
        {
            //konstanty nastavení pohybu
            walkSpeed=14f;
            walkStrength=1f;
            jumpStrength=7f;
            // LoadContent runs after the three movement constants are set because it passes them
            // into the CPlayerPhysics constructor. Calling it earlier would hand the physics
            // zeros.
            LoadContent();
            health = 5;
            isRunning = false;
            //registrování triggeru
            TriggerHandler.Subscribe(TriggerType.DamageToPlayer, Injure);
            TriggerHandler.Subscribe(TriggerType.WakeUp, wakeUp);
        }

        /// <summary>
        /// načítání, inicializace prvků entity
        /// </summary>
        protected void LoadContent()
        {
            // The spawn coordinates (-4, 36) are set on the shared position before the physics
            // component is built from it.
            position = new PhysPosition();
            position.Y = 36f;
            position.X = -4f;
            cPlayerPhysics = new CPlayerPhysics(Game, position, 0.5f, 1.8f, walkSpeed, walkStrength, jumpStrength);
            cPlayerPhysics.FallDown = new CPlayerPhysics.Method(fallDown);
            cPlayerPhysics.CheckpointPicked = new CPlayerPhysics.MethodVec2(checkpointPicked);
            cPlayerPhysics.InAirAnimation = new CPlayerPhysics.Method(inAirAnimation);
            editPhysicsMove = new EditPhysicsMove(cPlayerPhysics);

            //načtení modelu pro jeho animaci
            string[] animationModels = { "RUN_TO_JUMP", "IDLE_TO_RUN", 
                                         "RUN", "RUN_TO_IDLE", "JUMP_MID_AIR",
                                         "JUMP_TO_IDLE", "JUMP_TO_RUN", "IDLE", 
                                       };
            // Animations are chosen by the int value of an Animations member, both here and in
            // every StartAnimation call. The model starts with IDLE.
            cAnimatedModel = new CAnimatedModel(Game, "main_char_ANIMATIONS", animationModels, (int)Animations.IDLE);
            cAnimatedModel.Color = Color.Orange;
            cAnimatedModel.AttachPosition(position);
            cAnimatedModel.Scale = 0.04f;
            // PiOver2 with Offset.X = -0.05 is the right-facing pose. The left-facing pose in
            // goLeft and moveLeftInAir is 3 * PiOver2 with Offset.X = 0.05.
            cAnimatedModel.YRotation = MathHelper.PiOver2;
            cAnimatedModel.Offset.X = -0.05f;
            cAnimatedModel.Offset.Y = -1.15f;
            cAnimatedModel.AnimationReachedEnd += new CAnimatedModel.Method(animationReachedEnd);
            cPlayerControler = new CPlayerControler(Game);
            // MoveRightInAir, MoveLeftInAir and Stop each get two handlers. Multicast delegates
            // invoke in subscription order, so the physics method subscribed here runs before the
            // local handler subscribed below.
            cPlayerControler.MoveRightInAir += new CPlayerControler.Metoda(cPlayerPhysics.MoveRight);
            cPlayerControler.MoveLeftInAir += new CPlayerControler.Metoda(cPlayerPhysics.MoveLeft);
            cPlayerControler.Stop += new CPlayerControler.Metoda(cPlayerPhysics.Stop);

            //feedback ovladače
            cPlayerControler.GoRight += new CPlayerControler.Metoda(goRight);
            cPlayerControler.GoLeft += new CPlayerControler.Metoda(goLeft);
            cPlayerControler.MoveRightInAir += new CPlayerControler.Metoda(moveRightInAir);
            cPlayerControler.MoveLeftInAir += new CPlayerControler.Metoda(    moveLeftInAir);
            cPlayerControler.Stop += new CPlayerControler.Metoda(stop);
            cPlayerControler.Jump += new CPlayerControler.Metoda(jump);
            cPlayerControler.HealthChanged += new CPlayerControler.Metoda(healthChange);

            //přidání komponent
            addComponent(cPlayerControler);
            addComponent(cAnimatedModel);
            addComponent(cPlayerPhysics);
        }

        private void wakeUp(object sender, object args)
        {
            // A WakeUp trigger puts the body back at the stored checkpoint, the same reset that
            // death performs.
            setLastCheckpointPosition();
        }

        /// <summary>
        /// nastavení hráče na poslední pozici, ve které se resetoval
        /// </summary>
        private void setLastCheckpointPosition()
        {
            // If no checkpoint was ever recorded, this places the body at (0, 0).
            EditPhysicsMove.SetPosition(cPlayerPhysics, cPlayerPhysics.Body,
                    checkpointPosition.X, checkpointPosition.Y, 0);
        }

        public override Position GetPosition()
        {
            return position;
        }

        /// <summary>
        /// úmrtí hráče
        /// </summary>
        private void death()
        {
            // Steps run in this order: reset the body to the checkpoint, broadcast PlayerDeath to
            // subscribers, have the level handler remove level components, then switch to the
            // wake-up menu.
            setLastCheckpointPosition();
            Trigger t = new Trigger(this, TriggerType.PlayerDeath, null); 
            TriggerHandler.Broadcast(t);
            (Game as LucidGame).LevelHandler.RemoveLevelComponents();            
            (Game as LucidGame).LevelHandler.GoToWakeUpMenu();
        }

        /// <summary>
        /// Vykonání animace při skákání
        /// </summary>
        private void inAirAnimation()
        {
            cAnimatedModel.StartAnimation((int)Animations.JUMP_MID_AIR);
        }

        private void checkpointPicked(Vector2 checkpointPosition)
        {
            this.checkpointPosition = checkpointPosition;
        }

        /// <summary>
        /// ovládání animací
        /// </summary>
        /// <param name="animationIndex"></param>
        private void animationReachedEnd(int animationIndex)
        {
            // Only IDLE_TO_RUN and JUMP_TO_IDLE lead into another animation. Any other finished
            // index falls through the switch without action.
            switch (animationIndex)
            {
                    //přechod z IDLE_TO_RUN -> běh
                case (int)Animations.IDLE_TO_RUN: 
                    cAnimatedModel.StartAnimation((int)Animations.RUN);
                    // A YRotation above Pi means the left-facing 3 * PiOver2 (about 4.71) rather
                    // than PiOver2 (about 1.57), so the push goes left.
                    if (cAnimatedModel.YRotation > MathHelper.Pi)
                        cPlayerPhysics.GoLeft();         
            
                    else
                        cPlayerPhysics.GoRight();
                    break;
                    //přechod z JUMP_TO_IDLE -> idle
                case (int)Animations.JUMP_TO_IDLE:
                    cAnimatedModel.StartAnimation((int)Animations.IDLE);
                    break;
               
            }
        }

        /// <summary>
        /// animace spadnutí z platformy
        /// </summary>
        private void fallDown()
        {
            //padání z idle
            if (!isRunning) 
                cAnimatedModel.StartAnimation((int)Animations.IDLE);
            //padání z běhu
            else
                cAnimatedModel.StartAnimation((int)Animations.RUN);
        }

        /// <summary>
        /// feedback controleru
        /// </summary>

        private void goRight()
        {        
            // The flag is set before the jump check so input held in the air is remembered.
            // Turning, RUN and the ground push happen only when not jumping.
            isRunning = true;

            if (!cPlayerPhysics.IsJumping)
            {
                cAnimatedModel.YRotation = MathHelper.PiOver2;
                cAnimatedModel.Offset.X = -0.05f;
                cAnimatedModel.StartAnimation((int)Animations.RUN);
                cPlayerPhysics.GoRight();
            }
        }

        /// <summary>
        /// Mirror of goRight, using the left-facing rotation and offset.
        /// </summary>
        private void goLeft()
        {
            isRunning = true;
            if (!cPlayerPhysics.IsJumping)
            {
                cAnimatedModel.YRotation = 3 * MathHelper.PiOver2;
                cAnimatedModel.Offset.X = 0.05f;
                cAnimatedModel.StartAnimation((int)Animations.RUN);
                cPlayerPhysics.GoLeft();
            }                
        }

        private void moveRightInAir()
        {       
            // Always turns the model and pushes the body, even while jumping. RUN starts only on
            // the ground and only when not already running, so repeated events don't restart the
            // animation.
            cPlayerPhysics.GoRight();
            cAnimatedModel.YRotation = MathHelper.PiOver2;
            cAnimatedModel.Offset.X = -0.05f;
            if (!cPlayerPhysics.IsJumping && !isRunning)
            {
                cAnimatedModel.StartAnimation((int)Animations.RUN);
                isRunning = true;
            }
        }

        /// <summary>
        /// Mirror of moveRightInAir for the left direction.
        /// </summary>
        private void moveLeftInAir()
        {
            cPlayerPhysics.GoLeft();
            cAnimatedModel.YRotation = 3 * MathHelper.PiOver2;
            cAnimatedModel.Offset.X = 0.05f;
            if (!cPlayerPhysics.IsJumping && !isRunning)
            {
                cAnimatedModel.StartAnimation((int)Animations.RUN);
                isRunning = true;
            }
        }

        private void stop()
        {
            // Clearing the flag even mid-air makes a later fallDown choose IDLE. The IDLE
            // animation itself waits until the player is no longer jumping.
            isRunning = false;
            if (!cPlayerPhysics.IsJumping)
                cAnimatedModel.StartAnimation((int)Animations.IDLE);
        }

        private void jump()
        {
            // The IsJumping check blocks a second jump until the physics reports the player is no
            // longer jumping.
            if (!cPlayerPhysics.IsJumping)
            {
                cAnimatedModel.StartAnimation((int)Animations.JUMP_MID_AIR);
                cPlayerPhysics.Jump();
            }
        }

        public override void IsEditedChanged()
        {
            // Passes the editor flag down to the model before calling the base hook, which in
            // Entity is empty.
            cAnimatedModel.IsEdited = IsEdited;
            base.IsEditedChanged();
        }

        public void healthChange()
        {
            // The controller's HealthChanged event always costs exactly one point.
            Injure(1);
        }

        public void Injure(int damage = 1)
        {
            // Death fires once health reaches 0 or drops below it.
            health -= damage;
           if (health <= 0)
           {
               // Example: health 1 with damage 1 gives 0, so health is set to 2, a HealthChanged
               // trigger carries 2, and death runs. With health 5 and damage 1, only HealthChanged
               // with 4 is sent.
               health = 2;
               TriggerHandler.Broadcast(new Trigger(this, TriggerType.HealthChanged, health));
               death();            
           }
           else
           {
               TriggerHandler.Broadcast(new Trigger(this, TriggerType.HealthChanged, health));
           }
        }

        /// <summary>
        /// Trigger entry point for DamageToPlayer. args must hold a boxed int: unboxing null throws
        /// NullReferenceException, and any other type throws InvalidCastException.
        /// </summary>
        private void Injure(object sender, object args)
        {
            Injure((int)args);
        }

        /// <summary>
        /// ovládání v editoru
        /// </summary>
        /// <param name="position"></param>

        public override void SetPosition(Position position)
        {
            // Editor placement also sets the respawn point, so after death the player returns here
            // unless a checkpoint is picked later.
            checkpointPosition.X = position.X;
            checkpointPosition.Y = position.Y;
            base.SetPosition(position);
        }

        /// <summary>
        /// Each editor move goes to the EditPhysicsMove wrapper around the physics component. The
        /// base call is Entity's empty hook.
        /// </summary>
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
