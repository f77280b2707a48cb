namespace TalneTix.GameFramework
{
    /// <summary>
    /// Frame rate counter; nothing creates one yet.
    /// </summary>
    public class FpsCounter
    {
    }
}
