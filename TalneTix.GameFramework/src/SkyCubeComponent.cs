using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// A sky cube map around the scene. The constructor adds the component to its owner.
    /// </summary>
    public class SkyCubeComponent : RenderableComponent
    {
        public TextureCube CubeTexture { get; set; }
        public Matrix Orientation { get; set; }

        public SkyCubeComponent(GameObject owner)
        {
            Orientation = Matrix.Identity;
            owner.Components.Add(this);
        }
    }
}
