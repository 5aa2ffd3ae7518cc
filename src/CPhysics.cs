/*
 * Wraps a single physics body built from a polygon and keeps an entity's Position in step with it.
 * The constructor splits the polygon into convex pieces. LoadContent calls Create to build the
 * body in the game's shared world, and UnloadContent or Destroy disposes it. A PhysPosition is
 * handed the body itself, while any other Position is copied from the body on every Update.
 * AttachPosition must be called before LoadContent, because Create reads the start point and
 * rotation from it.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;

using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;

namespace Lucid0
{
    public class CPhysics : DrawableGameComponent
    {
        #region Variables

        protected Body body;
        protected Fixture fixture;
        protected World world;

        protected BodyType bodyType;

        protected Position position;

        public Body Body
        {
            get { return body; }
        }

        protected List<Vertices> shapeVertices;

        #endregion

        #region Constructors

        /************************************************************************/
        /* Constructor                                                          */
        /************************************************************************/
        public CPhysics(Game game)
            : base(game)
        {
            // Requires the game to be a LucidGame; the body is created later in this shared world.
            world = ((LucidGame)base.Game).Physics.World;

            position = null;
        }

        public CPhysics(Vertices vertices, BodyType bodyType, Game game)
            : base(game)
        {
            world = ((LucidGame)base.Game).Physics.World;

            this.position = null;

            // Polygon fixtures must be convex, so a concave outline is split into several convex
            // parts that become one compound body.
            shapeVertices = BayazitDecomposer.ConvexPartition(vertices);

            this.bodyType = bodyType;


        }

        #endregion

        public virtual List<Body> GetBodies()
        {
            List<Body> bodies = new List<Body>();

            // The list holds one entry even after Destroy, when that entry is null.
            bodies.Add(body);

            return bodies;
        }

        /// <summary>
        /// Can be called repeatedly. Nulling the field is what the later checks in Update and in
        /// subclasses test.
        /// </summary>
        public virtual void Destroy()
        {
            if (body != null)
            {
                body.Dispose();
                body = null;
            }
        }

        protected virtual void Create()
        {
            // Density is 1 for every part. The body starts at the attached position, which must
            // not be null here.
            body = BodyFactory.CreateCompoundPolygon(world, shapeVertices, 1f, new Vector2(position.X, position.Y));
            body.Friction = 0.7f;
            body.Rotation = position.Rotation;
            body.BodyType = bodyType;

        }
        /************************************************************************/
        /* Recreate the body so it would be edited                              */
        /************************************************************************/
        public void ReCreate()
        {
            // Rebuilding from shapeVertices picks up changes to bodyType or to the attached start
            // position. The PhysPosition must then be pointed at the new body, or it would keep
            // the disposed one.
            Destroy();
            Create();
            AttachPhysPosition(position);
        }
        /************************************************************************/
        /* Attach a position that must be update with an entity                 */
        /************************************************************************/
        public void AttachPosition(Position position)
        {
            this.position = position;

        }
        public void AttachPhysPosition(Position position)
        {
            // The exact type is checked, so a class derived from PhysPosition is not given the
            // body.
            if (position != null && position.GetType() == typeof(PhysPosition))
            {
                (position as PhysPosition).Body = body;
            }
        }

        /************************************************************************/
        /* Help function for comparing the bodies userdatas                     */
        /************************************************************************/
        protected bool isCollisionFixturesContaining(Fixture f1, Fixture f2, string userData)
        {
            // True when either fixture's body carries the given tag, whichever side it is on.
            return
                (f1.Body.UserData != null && f1.Body.UserData.ToString() == userData)
                ||
                (f2.Body.UserData != null && f2.Body.UserData.ToString() == userData)
                ;

        }
        /************************************************************************/
        /* Initialize                                                           */
        /************************************************************************/
        public override void Initialize()
        {
            base.Initialize();
        }
       
        protected void initDebugDrawVertices(ShapeType shapeType, Shape shape)
        {
        }



        protected override void LoadContent()
        {
            Create();

            // Same hookup as AttachPhysPosition, done once the body exists.
            if (position != null && position.GetType() == typeof(PhysPosition))
            {
                (position as PhysPosition).Body = body;
            }

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            Destroy();

            base.UnloadContent();
        }

        /************************************************************************/
        /* Update                                                               */
        /************************************************************************/
        public override void Update(GameTime gameTime)
        {
            // Missing or disposed bodies are skipped, so a destroyed component leaves its position
            // where it was.
            if (position != null && body != null && !body.IsDisposed
                && position.GetType() != typeof(PhysPosition))
            {
                position.X = body.Position.X;
                position.Y = body.Position.Y;
                position.Rotation = body.Rotation;

            }

            base.Update(gameTime);
        }
        
    }
}
