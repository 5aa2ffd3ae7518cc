/*
 * Holds a Farseer physics World that Initialize creates, either with a given gravity or, with no
 * arguments, with zero gravity. World stays null until one of them runs or the setter assigns one.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Lucid0
{
    public class Physics
    {
        private World world;
        public World World
        {
            get
            {
                return world;
            }
            set
            {
                world = value;
            }
        }

        public void Initialize(Vector2 gravity)
        {
            // Each call replaces the held World with a new, empty one, so bodies from the previous
            // World are not carried over.
            world = new World(gravity);
        }

        public void Initialize()
        {
            Initialize(new Vector2(0, 0));
        }
    }
}
