using Microsoft.Xna.Framework;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// View and projection of a camera object; the RenderManager draws through the active one.
    /// </summary>
    public class CameraComponent : IFrameworkComponent
    {
        public Matrix Projection { get; set; }
        public Matrix View { get; set; }
        public Matrix ViewInverse { get; set; }

        public CameraComponent()
        {
            Projection = Matrix.Identity;
            View = Matrix.Identity;
            ViewInverse = Matrix.Identity;
        }
    }
}
