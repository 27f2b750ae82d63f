/*
 * Declares an empty class that has no members and holds no state.
 */
namespace Cydevex.JukeDoX
{
    class PlayerEvent
    {
    }
}
