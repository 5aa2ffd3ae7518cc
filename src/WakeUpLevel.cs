/*
 * Level with no behaviour of its own beyond the base Level.
 */
using Microsoft.Xna.Framework;

namespace Lucid0
{
    public class WakeUpLevel : Level
    {
        public WakeUpLevel(Game game):base(game) { }
    }
}
