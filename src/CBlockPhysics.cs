/*
 * Extends the CPhysics body with an optional joint that fixes it to the world: either a pivot
 * (fixed revolute joint) or a motorised track (fixed prismatic joint). The constructor used
 * decides which of IsRevJoint and IsPrisJoint is set. Create builds the base body, then the joint,
 * then applies an optional mass. Update reverses the track motor whenever the body comes to rest,
 * and JointChangePosition rebuilds the joint from wherever the body now is. The physics world is
 * reached by casting Game to LucidGame.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics.Joints;


namespace Lucid0
{
    /*
     * Gyermek osztály. Olyan testek fizikájára szolgál mint a doboz:
     * a CPhysics-en túl forgásponti vagy csúszó kapcsolatot is tud.
     */
    class CBlockPhysics : CPhysics
    {
        //Forgásponti tengely kell?
        private FixedRevoluteJoint revJoint;

        public bool IsRevJoint;

        /// <summary>
        /// Serves both as the body-local anchor of the pivot and as the offset added to the body's
        /// position to get the world anchor.
        /// </summary>
        private Vector2 revJointPosition;

        //Paltforomkhoz kapcsolni tudjuk a dobozt?
        public bool IsPrisJoint;

        private FixedPrismaticJoint prisJoint;
        //Pálya hossza.
        private Vector2 distance;
        private float speed;
        private float force;
        private float friction;
        public Vector2 prisStartPosition;

        /// <summary>
        /// Values of zero or less, including the default -1, leave the body's mass as base.Create
        /// made it.
        /// </summary>
        private float mass;

        public CBlockPhysics(Vertices vertices, BodyType bodyType, Game game, float mass = -1f)
            : base (vertices, bodyType, game)
        {
            this.IsRevJoint = false;
            this.IsPrisJoint = false;
            this.mass = mass;
            // The friction stored here is written to the body only by the prismatic branch of
            // CreateJoint.
            this.friction = 5f;
        }

        //Forgásponti tengely állítható.
        public CBlockPhysics(Vertices vertices, BodyType bodyType, Game game, Vector2 revJointPosition, float mass = -1f)
            : base(vertices, bodyType, game)
        {
            this.IsRevJoint = true;
            this.IsPrisJoint = false;
            
            this.revJointPosition = revJointPosition;
            this.mass = mass;
            
            this.friction = 5f;
        }

        //Plattformmal kapcsolat megkonstruálása : a szélnél distance-al, sebesség.
        public CBlockPhysics(Vertices vertices, BodyType bodyType, Game game, Vector2 distance, float speed, float force, float mass=-1f, float friction=5f)
            : base(vertices, bodyType, game)
        { 
            this.IsRevJoint = false;
            this.IsPrisJoint = true;

            this.friction = friction;
            this.speed = speed;
            this.force = force;
            this.distance = distance;
            this.mass = mass;
        }

        public void SetFriction(float friction)
        {
            if(body!=null)
                body.Friction = friction;
        }
        public void JointChangePosition()
        {
            // The old joint is removed from the world before a new one is built, so the body is
            // never held by two joints at once.
            if (IsRevJoint)
            {
                (Game as LucidGame).Physics.World.RemoveJoint(revJoint);
                CreateJoint();
            }
            else if (IsPrisJoint)
            {
                (Game as LucidGame).Physics.World.RemoveJoint(prisJoint);
                CreateJoint();
            }
        }
        public void CreateJoint()
        {
            if(IsRevJoint)
            {
                // The world anchor is the pivot offset added to the body's position at the time of
                // the call, so a body at (10, 2) with an offset of (1, 0) gets its pivot at (11,
                // 2).
                revJoint = JointFactory.CreateFixedRevoluteJoint((Game as LucidGame).Physics.World, body, revJointPosition, new Vector2(body.Position.X + revJointPosition.X, body.Position.Y + revJointPosition.Y));
            }
            else if(IsPrisJoint)
            {
                // The track direction is the unit vector of distance, and its length is the upper
                // limit: distance (3, 4) gives axis (0.6, 0.8) and a travel of 0 to 5 from the
                // body's centre at creation.
                Vector2 axis = distance;
                axis.Normalize();
                prisJoint = JointFactory.CreateFixedPrismaticJoint((Game as LucidGame).Physics.World, body, body.WorldCenter, axis);
                
                prisJoint.LowerLimit = 0;
                prisJoint.UpperLimit = distance.Length();
                prisJoint.LimitEnabled = true;
                prisJoint.MaxMotorForce = force;
                prisJoint.MotorForce = force;
                prisJoint.MotorSpeed = speed;
                prisJoint.MotorEnabled = true;

                body.Friction = friction;
                this.prisStartPosition =  body.Position;
            }
        }
        protected override void Create()
        {
           
            base.Create();
            // CreateJoint reads body.Position and body.WorldCenter, so it runs after base.Create.
            CreateJoint();
            if (mass > 0)
                this.Body.Mass = mass;
        }
        public override void Update(GameTime gameTime)
        {   
            
            // When both velocity components are within 0.001 of zero, as when the motor has pushed
            // the body to a track limit, the motor speed changes sign (for example 2 becomes -2),
            // so the body travels back the other way.
            if (IsPrisJoint && body.LinearVelocity.X < 0.001f && body.LinearVelocity.X > -0.001f && body.LinearVelocity.Y <0.001f && body.LinearVelocity.Y> -0.001f)
                this.prisJoint.MotorSpeed *= -1;
            base.Update(gameTime);
        }
    }
}
