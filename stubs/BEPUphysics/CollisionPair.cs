// Stand-in for BEPUphysics' CollisionPair, written from this project's callers, which pass it on
// and read nothing from it.
namespace BEPUphysics
{
    /// <summary>
    /// Two entities that began touching; handed to the InitialCollisionDetected handlers of both.
    /// </summary>
    public class CollisionPair
    {
        internal CollisionPair()
        {
        }
    }
}
