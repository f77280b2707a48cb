using Microsoft.Xna.Framework;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// A light that shines along minus its Direction over the whole scene.
    /// </summary>
    public class DirectionalLightComponent : RenderableComponent
    {
        public Vector4 Color { get; set; }
        public Vector3 Direction { get; set; }
        public bool ShadowsEnabled { get; set; }
    }
}
