/*
 * A physics component whose body is turned into a sensor and tagged with a string.
 */
using System;

using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

namespace Lucid0
{
    class CSensor : CPhysics
    {
        String userData;

        public CSensor(Vertices vertices, BodyType bodyType, String userData, Microsoft.Xna.Framework.Game game) :
            base(vertices, bodyType, game)
        {
            this.userData = userData;
        }

        protected override void Create()
        {
            // Runs the base creation first; only then does it mark the body as a sensor and store
            // userData as its UserData for code that reads contacts.
            base.Create();
            body.IsSensor = true;
            body.UserData = userData;
        }
    }
}
