/*
 * Declares a class that holds no state and does nothing when built.
 */
namespace Lucid0
{
    class MusicHandler
    {
        public MusicHandler()
        {

        }

       
    }
}
