namespace TalneTix.GameFramework
{
    /// <summary>
    /// Base of the components the RenderManager draws. A bare one marks an object as drawable.
    /// </summary>
    public class RenderableComponent : IFrameworkComponent
    {
    }
}
