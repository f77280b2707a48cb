namespace TalneTix.GameFramework
{
    /// <summary>
    /// The type every component implements, so a GameObject can keep and find its components.
    /// </summary>
    public interface IFrameworkComponent
    {
    }
}
