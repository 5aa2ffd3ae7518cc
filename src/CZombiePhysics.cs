/*
 * Drives a zombie's physics: a fixed-rotation torso polygon leaning toward its facing side, a
 * sensor rectangle ahead of it, and a circular legs body turned by a joint motor. A player
 * entering the sensor stops the zombie and records the attack start; Update sums elapsed time and,
 * hitdelay milliseconds later, pushes touching bodies and broadcasts damage. attackReachedEnd
 * either re-arms the hit or resumes walking. Once per second Update checks whether the first body
 * tagged "player" is roughly level and behind, and turns around by rebuilding the body mirrored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;

namespace Lucid0
{	class CZombiePhysics : CPhysics
	{	public delegate void Method();

		// the timer members are from 
		// BasicGameLogic
		double lastGameTimeSeconds	= 0;
		/// <summary>
		/// timer sums ElapsedGameTime in Update; attackStartTime snapshots it when a hit is armed.
		/// </summary>
		TimeSpan timer				= new TimeSpan();
		TimeSpan attackStartTime	= new TimeSpan();
		int damageValue				= 1;

		// start of "CCharPhysics"
		Body legsBody;
		RevoluteJoint revJoint;

		Fixture attackSensor;

		// timing vars and bool on demand
		bool isAttacking	= false;
		/// <summary>
		/// isAttacking holds while the player stays in the sensor; isHitting arms a single pending
		/// hit.
		/// </summary>
		bool isHitting		= false;

		// body defining
		float w				= 0.25f;
		float h				= 1.1f;
		float walkStrength	= 5;
		float walkSpeed		= 1.0f;

		// this is bool telling the movement direction
		public bool IsLeftDirection = false;

		public Method DirectionChanged;
		public Method Death;
		public Method Attack;

		// added by adjusting speed and force
		// until they did rock together
		float attackStrength= 2;
		/// <summary>
		/// Milliseconds between arming and striking.
		/// </summary>
		int hitdelay		= 1400;

		public Position Position { get { return position; } }
		// end of "CCharPhysics"


		public CZombiePhysics
			( Vertices vertices
			, BodyType bodyType
			, Game game
			)
			: base(vertices, bodyType, game)
		{	TriggerHandler.Subscribe
				( TriggerType.PlayerDeath
				, playerDeath
				);
		}

		/// <summary>
		/// Faces right and stops the motor without rebuilding the body.
		/// </summary>
		public void Reset()
		{	IsLeftDirection = false;
			Stop();
		}

		public override List<Body> GetBodies()
		{	List<Body> list = new List<Body>();
			list.Add(legsBody);
			list.Add(body);

			return list;
		}

		/// <summary>
		/// Clearing both flags means no pending hit fires after the player dies.
		/// </summary>
		void playerDeath(Object sender, Object arg)
		{	isAttacking = false;
			isHitting = false;
		}

		/// <summary>
		/// With w=0.25, h=1.1 the base spans 0 to 0.5 and the top leans to -0.5 at height 2.2.
		/// </summary>
		Vertices leftDirectionVertices()
		{	Vertices v = new Vertices();
			v.Add(new Vector2(0, 0));
			v.Add(new Vector2(2f * w, 0));
			v.Add(new Vector2(2f * w, 2f * h - 2f * w));
			v.Add(new Vector2(0f, 2f * h));
			v.Add(new Vector2(-2f * w, 2f * h));
			v.Add(new Vector2(-2f * w, 2f * h - 2f * w));
			return v;
		}

		/// <summary>
		/// The mirror case: the top leans right, out to x=1.0.
		/// </summary>
		Vertices rightDirectionVertices()
		{	Vertices v = new Vertices();
			v.Add(new Vector2(0, 0));
			v.Add(new Vector2(2f * w, 0));
			v.Add(new Vector2(4f * w, 2f * h - 2f * w));
			v.Add(new Vector2(4f * w, 2f * h));
			v.Add(new Vector2(2f * w, 2f * h));
			v.Add(new Vector2(0f, 2f * h - 2f * w));
			return v;
		}

		protected override void Create()
		{	// physics body for generation and movement
			// polygon shape for zombie
			Vertices v;
			if (IsLeftDirection)
			{	v = leftDirectionVertices();
			}
			else
			{	v = rightDirectionVertices();
			}

			// Shifting by (-w,-h) centres the base on the body origin, spanning -0.25 to 0.25 and
			// -1.1 to 1.1.
			Vector2 t = new Vector2(-w, -h);
			v.Translate(ref t);

			List<Vertices> l = new List<Vertices>(1);
			l.Add(v);
			body = BodyFactory.CreateCompoundPolygon(world, l, 1, new Vector2(position.X, position.Y));

			body.BodyType = BodyType.Dynamic;
			body.FixedRotation = true;
			body.UserData = "zombie";

			// polygon sensor
			Vertices j;
			j = PolygonTools.CreateRectangle(w, h);

			// polygon 
			if (IsLeftDirection)
			{	j.Translate(new Vector2(-4f * w, 0));
			}
			else
			{	j.Translate(new Vector2(4f * w, 0));
			}

			// change mass
			PolygonShape shape = new PolygonShape(j, 1);
			shape.MassData.Mass = 0;

			// attach to the body - Fixture attached to Body
			attackSensor = body.CreateFixture(shape);
			attackSensor.IsSensor = true;
			attackSensor.OnCollision += attackSensorCollision;
			attackSensor.OnSeparation += attackSensorSeparation;
	
			// Legs radius is w+0.009; tagging them "zombie" lets hit skip them.
			legsBody = BodyFactory.CreateCircle(world, w + 0.009f, 1, new Vector2(position.X, position.Y - h));
			legsBody.Friction = 5;
			legsBody.BodyType = BodyType.Dynamic;
	
			legsBody.UserData = "zombie";
			// revolute joint will be the motor
			// anchor is 0 for both
			revJoint = new RevoluteJoint(body, legsBody, new Vector2(0,-h), Vector2.Zero);
			// comlete other settings
			revJoint.CollideConnected = false;
			revJoint.MotorTorque = walkStrength;
			revJoint.MaxMotorTorque = 15f;
			revJoint.MotorSpeed = 0;
			revJoint.MotorEnabled = true;
			// The joint matches the player's.
			world.AddJoint(revJoint);
	
			body.SetTransform(new Vector2(position.X, position.Y), position.Rotation);
			legsBody.SetTransform(new Vector2(position.X, position.Y - h), position.Rotation);

			AttachPhysPosition(position);
		}

		/// <summary>
		/// The legs body is disposed here; base.Destroy handles the torso.
		/// </summary>
		public override void Destroy()
		{	if (legsBody != null)
			{
				legsBody.Dispose();
				legsBody = null;
			}
			base.Destroy();
		}

		bool attackSensorCollision(Fixture f1, Fixture f2, Contact contact)
		{	if (isCollisionFixturesContaining(f1, f2, "player"))
			{	// prepare for attack
				// collision with player
				isAttacking	= true;
				isHitting	= true;
				// store start time
				attackStartTime = timer;
				// stop while attacking, zombies are not smart enough, to attack and walk
				Stop();

				if (Attack != null)
				{	Attack();
				}
			}

			// A "startboxgenerating" fixture entering the sensor broadcasts StartBoxGenerating
			// with no argument.
			if (isCollisionFixturesContaining(f1, f2, "startboxgenerating"))
			{	Trigger trigger = new Trigger(this, TriggerType.StartBoxGenerating, null);
				TriggerHandler.Broadcast(trigger);
			}

			return true;
		}

		/// <summary>
		/// Only isAttacking is cleared; Update checks it first, so a still-armed hit no longer
		/// fires.
		/// </summary>
		void attackSensorSeparation(Fixture f1, Fixture f2)
		{	if (isCollisionFixturesContaining(f1, f2, "player"))
			{	if (isAttacking)
				{	isAttacking = false;
				}
			}
		}

		/// <summary>
		/// If the player is still in range the hit re-arms at the current time; otherwise walking
		/// resumes in the facing direction.
		/// </summary>
		public void attackReachedEnd()
		{	// hit comletes when attack reaches the end
			if (isAttacking)
			{	// attacking last units, hit.
				isHitting = true;
				attackStartTime = timer;
	
				if (Attack != null)
				{	Attack();
				}
			}
			else
			{	// only moving units, go
				isAttacking = false;
				if (IsLeftDirection)
				{	GoLeft();
				}
				else
				{	GoRight();
				}
			}
		}

		void hit()
		{	// direction
			// Every non-zombie body in the torso's contacts, on either side, gets the impulse; the
			// damage trigger is broadcast after the loop.
			ContactEdge cEdge = body.ContactList;
			Vector2 strengthVector;
			if (IsLeftDirection)
			{	strengthVector = new Vector2(-attackStrength, 0);
			}
			else
			{	strengthVector = new Vector2(attackStrength, 0);
			}

			while (cEdge != null)
			{	if (isNotZombieBody(cEdge.Contact.FixtureA.Body))
				{	cEdge.Contact.FixtureA.Body.ApplyLinearImpulse(strengthVector);
				}
				if (isNotZombieBody(cEdge.Contact.FixtureB.Body))
				{	cEdge.Contact.FixtureB.Body.ApplyLinearImpulse(strengthVector);
				}
				cEdge = cEdge.Next;
			}

			Trigger trigger = new Trigger(this, TriggerType.DamageToPlayer, damageValue);
			TriggerHandler.Broadcast(trigger);

		}

		bool isNotZombieBody(Body body)
		{	return body.UserData == null || body.UserData.ToString() != "zombie";
		}

		public void GoLeft()
		{	revJoint.MotorSpeed = walkSpeed;
			// DirectionChanged fires on every Go call, even without a change.
			if (DirectionChanged != null)
			{	DirectionChanged();
			}
		}

		public void GoRight()
		{	revJoint.MotorSpeed = -walkSpeed;
			if (DirectionChanged != null)
			{	DirectionChanged();
			}
		}

		public void Stop()
		{	revJoint.MotorSpeed = 0;
		}

		/// <summary>
		/// Create reads IsLeftDirection to pick the shape and sensor side, so the flag flips before
		/// ReCreate and the motor is set afterwards.
		/// </summary>
		void changeDirection()
		{	if (!IsLeftDirection)
			{	IsLeftDirection = true;
				ReCreate();
				GoLeft();
			}
			else
			{	IsLeftDirection = false;
				ReCreate();
				GoRight();
			}
		}

		public override void Update(GameTime gameTime)
		{	// TIMING
			timer += gameTime.ElapsedGameTime;
			if (isAttacking)
			{	if (isHitting)
				{	if (attackStartTime.TotalMilliseconds + hitdelay < timer.TotalMilliseconds)
					{	isHitting = false;
						hit();
					}
				}
			}

			// Runs at most about once a second; only the first "player" body is checked, and only
			// within 2 units vertically.
			if (lastGameTimeSeconds < gameTime.TotalGameTime.TotalSeconds - 1)
			{	// slow changing, but enough to make it visable
				foreach (Body b in (Game as LucidGame).Physics.World.BodyList)
				{	if
						(	b.UserData != null &&
							b.UserData.ToString() == "player"
						)
					{	if
							(	position != null &&
								position.Y+2 > b.Position.Y &&
								position.Y-2 < b.Position.Y
							)
						{	if (position.X > b.Position.X && IsLeftDirection == false)
							{	changeDirection();
								break;
							}
							else if (position.X < b.Position.X && IsLeftDirection == true)
							{	changeDirection();
								break;
							}
						}
						break;
					}
				}
				lastGameTimeSeconds = gameTime.TotalGameTime.TotalSeconds;
			}
			base.Update(gameTime);
		}
	}
}
