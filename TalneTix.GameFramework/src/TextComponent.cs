using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// A line of text. Size is its height and Position its anchor, both as fractions of the
    /// viewport; HorizontalAlignment places the line against the anchor.
    /// </summary>
    public class TextComponent : RenderableComponent
    {
        public float Alpha { get; set; }
        public Color Color { get; set; }
        public SpriteFont Font { get; set; }
        public TextHorizontalAlignment HorizontalAlignment { get; set; }
        public Vector2 Position { get; set; }
        public float Size { get; set; }
        public string Text { get; set; }

        public TextComponent()
        {
            // Visible unless a caller fades it.
            Alpha = 1.0f;
            Color = Color.White;
            Text = "";
        }
    }
}
