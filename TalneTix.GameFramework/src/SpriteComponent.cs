/*
 * Holds the data needed to draw a textured sprite: texture, position, size and alpha. It has no
 * drawing logic itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalneTix.GameFramework
{
    public class SpriteComponent : RenderableComponent
    {
        public float Alpha { get; set; }
        public Vector2 Position { get; set; }
        public Vector2 Size { get; set; }
        public Texture2D Texture { get; set; }
    }
}
