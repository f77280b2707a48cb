using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// A full-screen black sprite in its screen that hides the screen while it is off and fades
    /// as it transitions.
    /// </summary>
    public class FadeLayer : GameObject
    {
        private SpriteComponent m_Sprite;

        public FadeLayer(GameObject screen)
            : base("FadeLayer", screen)
        {
            m_Sprite = new SpriteComponent();
            m_Sprite.Texture = GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/1PixelBlack");
            m_Sprite.Size = new Vector2(1, 1);
            m_Sprite.Position = m_Sprite.Size / 2;
            // A screen starts off, so it is covered until its transition moves.
            m_Sprite.Alpha = 1.0f;
            Components.Add(m_Sprite);
        }

        public void OnTransitionChanged(float transitionPosition)
        {
            m_Sprite.Alpha = 1.0f - transitionPosition;
        }
    }
}
