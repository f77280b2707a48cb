using BEPUphysics.Entities;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// The physics entity that places its object in the world.
    /// </summary>
    public class EntityComponent : IFrameworkComponent
    {
        public Entity Entity { get; set; }
    }
}
