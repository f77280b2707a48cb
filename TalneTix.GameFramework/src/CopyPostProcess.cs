using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// Post-process shader that simply copies an image from one render target to another.
    /// </summary>
    public class CopyPostProcess
    {
        private GameObject m_RootObject;
        private Effect m_Shader;
        private SpriteBatch m_SpriteBatch;

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyPostProcess"/> class.
        /// </summary>
        /// <param name="rootObject">The root game object.</param>
        /// <param name="spriteBatch">The sprite batch.</param>
        public CopyPostProcess(GameObject rootObject, SpriteBatch spriteBatch)
        {
            m_RootObject = rootObject;
            m_SpriteBatch = spriteBatch;
            // The shader is loaded once here and reused by every Apply call.
            m_Shader = m_RootObject.GetContentManager().Load<Effect>("GameFrameworkContent/Effects/CopyPostProcess");
        }

        /// <summary>
        /// Applies the post-process effect to the input texture.
        /// </summary>
        /// <param name="inputTexture">The input texture.</param>
        public void Apply(Texture2D inputTexture)
        {
            // Immediate sort mode applies the custom shader as each sprite is drawn, and
            // BlendState.Opaque overwrites the target pixels instead of blending with what is
            // already there.
            m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, null, null, null, m_Shader);
            // Stretches the texture to the whole current viewport regardless of its own size;
            // Color.White leaves the sampled colours untinted.
            m_SpriteBatch.Draw(inputTexture, m_RootObject.Game.GraphicsDevice.Viewport.Bounds, Color.White);
            m_SpriteBatch.End();
        }
    }
}
