using Microsoft.Xna.Framework.Graphics;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// Surface settings of a model or of one of its meshes.
    /// </summary>
    public class Material
    {
        public Texture2D ColorTexture { get; set; }
        public Texture2D NormalTexture { get; set; }
        public float SpecularAmount { get; set; }
        public float SpecularPower { get; set; }
    }
}
