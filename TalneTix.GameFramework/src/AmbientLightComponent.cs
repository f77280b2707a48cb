using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// Represents an ambient light component for rendering.
    /// </summary>
    public class AmbientLightComponent : RenderableComponent
    {
        /// <summary>
        /// Gets or sets the color of the ambient light.
        /// </summary>
        public Vector4 Color { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AmbientLightComponent"/> class.
        /// </summary>
        public AmbientLightComponent()
        {
            // Initialize the ambient light color to a default value.
            Color = new Vector4(0.2f, 0.2f, 0.2f, 1f);
        }
    }
}
