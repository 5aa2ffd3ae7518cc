/*
 * Builds and drives the player's physics: an upright dynamic rectangle with fixed rotation carries
 * a thin foot sensor, and a circular legs body hangs below it on a motorized revolute joint. The
 * Go and Stop methods set the joint's motor speed so the rolling legs carry the torso, while
 * MoveLeft and MoveRight nudge the torso only in the air. The ableToJump flag is shared: Jump
 * clears it, and the foot sensor's callbacks set it on landing and clear it on leaving ground,
 * invoking FallDown and InAirAnimation. Collision handlers on both bodies broadcast triggers for
 * damage and bear pickups, and report checkpoints.
 */
using System.Collections.Generic;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using Microsoft.Xna.Framework;

namespace Lucid0
{	class CPlayerPhysics : CPhysics
	{
		public delegate void Method();
		public delegate void MethodVec2(Vector2 checkpointPosition);

		// input
		float w;
		float h;

		float walkSpeed;
		float walkStrength;
		float jumpStrength;

		bool ableToJump;

		// body contains player and body
		Body legsBody;
		RevoluteJoint revJoint;

		// to define if can jump
		Fixture jumpSensor;

		/// <summary>
		/// Optional callbacks; each is null-checked before it is invoked, so leaving one unset is
		/// allowed.
		/// </summary>
		public Method FallDown;
		public Method InAirAnimation;
		public MethodVec2 CheckpointPicked;

		/// <summary>
		/// Reads true from a Jump call until the foot sensor touches something, and also after
		/// walking off an edge.
		/// </summary>
		public bool IsJumping { get { return !ableToJump; } }

		public Body LegsBody { get { return legsBody; } }

		public CPlayerPhysics
			( Game game
			, PhysPosition position
			, float w
			, float h
			, float walkSpeed
			, float walkStrength
			, float jumpStrength
			)
			: base(game)
		{	this.w = w/2;
			// Halved because Create passes them to PolygonTools.CreateRectangle, which takes half
			// extents; for example w=1, h=2 give a 1 by 2 torso.
			this.h = h/2;
			this.ableToJump = true;

			this.walkSpeed = walkSpeed;
			this.walkStrength = walkStrength;
			this.jumpStrength = jumpStrength;

			AttachPosition(position);
		}

		public override List<Body> GetBodies()
		{	List<Body> list = new List<Body>();
			// Legs come first, then the torso.
			list.Add (legsBody);
			list.Add(body);

			return list;
		}

		protected override void Create()
		{	// create bodys as usual
			// create colision chape as in CPhys, add userData
			Vertices v = new Vertices(PolygonTools.CreateRectangle(w, h));
			Vector2 zero = Vector2.Zero;
			v.Translate(ref zero);
			List<Vertices> l = new List<Vertices>(1);
			l.Add(v);
			body = BodyFactory.CreateCompoundPolygon(world, l, 1, new Vector2(position.X, position.Y));
			body.BodyType = BodyType.Dynamic;
			// Fixed rotation keeps the torso upright, so only the legs circle turns.
			body.FixedRotation = true;
			body.FixtureList[0].OnCollision += BodyCollision;
			// The "player" tag lets bodyDamageByPhysics tell the player fixture apart, and
			// CZombiePhysics matches it to find the player.
			body.UserData = "player";
			// create sensor
			// create polygon in xna
			Vertices j = new Vertices
				(	PolygonTools.CreateRectangle
				(	w - 0.05f
				,	0.05f
				));
			// attach node at body
			// place node into polygon
			j.Translate(new Vector2(0f, -(h + w - 0.02f)));
			// create phys body representation
			PolygonShape shape = new PolygonShape(j, 1);
			// change mass
			shape.MassData.Mass = 0;
			// attach
			jumpSensor = body.CreateFixture(shape);
			// The strip has half extents w-0.05 by 0.05 and is centred h+w-0.02 below the torso
			// centre, reaching just past the legs; with w=0.5, h=1 it spans -1.53 to -1.43 while
			// the legs end at -1.513.
			jumpSensor.IsSensor = true;
			jumpSensor.OnCollision += jumpSensorCollision;
			jumpSensor.OnSeparation += jumpSensorSeparation;

			// create legs
			legsBody = BodyFactory.CreateCircle(world, w+0.013f, 1, new Vector2(position.X, position.Y - h));
			// The legs circle has radius w+0.013 and sits h below the torso centre; high friction
			// lets it grip the ground as it rolls.
			legsBody.Friction = 5;
			legsBody.BodyType = BodyType.Dynamic;
			legsBody.FixtureList[0].OnCollision += LegsCollision;
			legsBody.FixtureList[0].OnSeparation += LegsSeparation;
			// revolute joint will be the motor
			// anchor is 0 for both
			revJoint = new RevoluteJoint(body, legsBody, new Vector2(0, -h), Vector2.Zero);
			// comlete other settings
			revJoint.CollideConnected = false;
			// MaxMotorTorque caps the torque at 15.
			revJoint.MotorTorque = walkStrength;
			revJoint.MaxMotorTorque = 15f;
			revJoint.MotorSpeed = 0;
			revJoint.MotorEnabled = true;
			// The joint pins the legs centre to the point h below the torso centre, and
			// CollideConnected false keeps the two bodies from colliding with each other; speed 0
			// holds the legs until a Go method runs.
			world.AddJoint(revJoint);

			body.SetTransform(new Vector2(position.X, position.Y), position.Rotation);
			legsBody.SetTransform(new Vector2(position.X, position.Y - h), position.Rotation);
		}

		/// <summary>
		/// An impulse of -v times mass changes velocity by -v, so each body's linear motion stops;
		/// a mass of 2 moving at (3,0) gets (-6,0).
		/// </summary>
		public void DestroyAllForces()
		{	Body.ApplyLinearImpulse(-body.LinearVelocity * body.Mass);
			LegsBody.ApplyLinearImpulse(-LegsBody.LinearVelocity * LegsBody.Mass);
		}

		public override void Destroy()
		{	base.Destroy();
		}

		/// <summary>
		/// Positive motor speed turns the legs counter-clockwise, rolling left; the Slow variants
		/// use half speed and the Right variants negate it.
		/// </summary>
		public void GoLeftSlow()
		{	revJoint.MotorSpeed = walkSpeed / 2;
		}

		public void GoRightSlow()
		{	revJoint.MotorSpeed = -walkSpeed / 2;
		}

		public void GoLeft()
		{	revJoint.MotorSpeed = walkSpeed;
		}

		public void GoRight()
		{	revJoint.MotorSpeed = -walkSpeed;
		}

		/// <summary>
		/// Acts only while airborne; on the ground walking comes from the motor.
		/// </summary>
		public void MoveLeft()
		{	if (!ableToJump)
			{	body.ApplyLinearImpulse(new Vector2(-0.04f, 0)); // sbase jednotku
			}
		}

		public void MoveRight()
		{	if (!ableToJump)
			{
				body.ApplyLinearImpulse(new Vector2(0.04f, 0));
			}
		}

		public void Stop()
		{	revJoint.MotorSpeed = 0;
		}

		public void Jump()
		{
			if (ableToJump)
			{	body.ApplyLinearImpulse(new Vector2(0f, jumpStrength));
				// A horizontal speed above 2 in either direction is cut by an opposite 1.4
				// impulse.
				if (body.LinearVelocity.X > 2)
				{
					body.ApplyLinearImpulse(new Vector2(-1.4f, 0f));
				}
				else if (body.LinearVelocity.X < -2)
				{
					body.ApplyLinearImpulse(new Vector2(1.4f, 0f));
				}
			}
			// Cleared even when the jump was refused, so only the foot sensor sets the flag back
			// to true.
			ableToJump = false;
		}

		bool jumpSensorCollision(Fixture f1, Fixture f2, Contact contact)
		{	if (!ableToJump)
			{	// just got on top of something
				ableToJump = true;
				if (FallDown != null)
				{	FallDown();
				}
			}
			// Returning true keeps the contact active.
			return true;
		}

		/// <summary>
		/// Clears the flag only when the torso's contact list holds no second edge; while more
		/// contacts remain the player counts as standing.
		/// </summary>
		void jumpSensorSeparation(Fixture f1, Fixture f2)
		{	if (body.ContactList.Next == null)
			{	// just left the thing why he was on
				ableToJump = false;
				if (InAirAnimation != null)
				{
					InAirAnimation();
				}
			}
		}

		void legsDamageByPhysics(Fixture f1, Fixture f2, float damageIndex)
		{	// The sum of both squared speeds is compared with the threshold, e.g. speeds 10 and 7
			// give 100+49=149 > 145, which deals damage.
			if (f1.Body.LinearVelocity.LengthSquared() + f2.Body.LinearVelocity.LengthSquared() > damageIndex)
			{
				// Legs impacts always deal 1 damage.
				Trigger trigger = new Trigger(this, TriggerType.DamageToPlayer, 1);
				TriggerHandler.Broadcast(trigger);
			}
		}

		void bodyDamageByPhysics(Fixture f1, Fixture f2, float damageIndex)
		{	Fixture playerFix; // the player
			Fixture otherFix;

			// When f1 lacks the "player" tag, f2 is taken as the player.
			if (f1.Body.UserData != null && f1.Body.UserData.ToString() == "player")
			{
				playerFix = f1;
				otherFix = f2;
			}
			else
			{
				playerFix = f2;
				otherFix = f1;
			}

			// Damage needs the other body faster: player speed 3 and box 8 give 64>9 and
			// 9+64=73>70, so damage; with the speeds swapped, none.
			if (otherFix.Body.LinearVelocity.LengthSquared() > playerFix.Body.LinearVelocity.LengthSquared())
			{
				if (f1.Body.LinearVelocity.LengthSquared() + f2.Body.LinearVelocity.LengthSquared() > damageIndex)
				{

					Trigger trigger = new Trigger(this, TriggerType.DamageToPlayer, 1);
					TriggerHandler.Broadcast(trigger);
				}
			}
		}

		bool LegsCollision(Fixture f1, Fixture f2, Contact contact)
		{	legsDamageByPhysics(f1, f2, 145f);

			return true;
		}

		bool BodyCollision(Fixture f1, Fixture f2, Contact contact)
		{	bodyDamageByPhysics(f1, f2, 70f);

			// Each ghost contact deals 1 damage.
			if (isCollisionFixturesContaining(f1, f2, "ghost"))
			{	Trigger t = new Trigger(this, TriggerType.DamageToPlayer, 1);
				TriggerHandler.Broadcast(t);
			}

			// The bear body goes with the trigger, so each bear's handler can tell whether it was
			// the one picked.
			if (f1.Body.UserData != null  && f1.Body.UserData.ToString() == "bear")
			{	
				Trigger trigger = new Trigger(this, TriggerType.BearPicked, f1.Body);
				TriggerHandler.Broadcast(trigger);
			}
			else if (f2.Body.UserData != null && f2.Body.UserData.ToString() == "bear")
			{
				Trigger trigger = new Trigger(this, TriggerType.BearPicked, f2.Body);
				TriggerHandler.Broadcast(trigger);
			}
			if (isCollisionFixturesContaining(f1, f2, "checkpoint"))
			{	if (CheckpointPicked != null)
				{	CheckpointPicked(Body.Position);
				}
			}
			return true;
		}

		void LegsSeparation(Fixture f1, Fixture f2)
		{
		}

	}
}
