/*
 * Two collision modes for a ghost: against walls only, or against everything.
 */
namespace Lucid0
{
    public enum GhostType
    {
        CollideWithWalls,
        CollideWithEverything
    }
}
