/*
 * Blurs a texture with a Gaussian shader, done as one horizontal and one vertical pass that each
 * draw the texture over the whole viewport. SetBlurRadius writes the sample weights into the
 * effect. Each pass writes one-axis sample offsets into the same effect and then draws through the
 * shared SpriteBatch. The weights stay on the effect between calls, so one SetBlurRadius call
 * serves both passes.
 */
namespace TalneTix.GameFramework
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class BlurPostProcess
    {
        /// <summary>
        /// Sets the length of both the offset and weight arrays, so each pass uses offsets of 0
        /// through 5 texels along one axis.
        /// </summary>
        private static readonly int MAX_SAMPLES = 6;

        private GameObject m_RootObject;
        private Effect m_Shader;
        private SpriteBatch m_SpriteBatch;

        public BlurPostProcess(GameObject rootObject, SpriteBatch spriteBatch)
        {
            m_RootObject = rootObject;
            m_SpriteBatch = spriteBatch;
            m_Shader = m_RootObject.GetContentManager().Load<Effect>("GameFrameworkContent/Effects/GaussianBlurPostProcess");
        }

        public void ApplyHorizontalPass(Texture2D inputTexture)
        {
            // Calculate sampling offsets
            Vector2[] sampleOffsets = new Vector2[MAX_SAMPLES];
            // One texel in texture coordinates; for a width of 800, tu is 0.00125, so the offsets
            // run from 0 to 0.00625.
            float tu = 1.0f / inputTexture.Width;
            for (int i = 0; i < sampleOffsets.Length; i++)
                sampleOffsets[i] = new Vector2(i * tu, 0.0f);

            // Set the sampling offsets
            m_Shader.Parameters["gSampleOffsets"].SetValue(sampleOffsets);

            // Render the scene
            Apply(inputTexture);
        }

        public void ApplyVerticalPass(Texture2D inputTexture)
        {
            // Calculate sampling offsets
            Vector2[] sampleOffsets = new Vector2[MAX_SAMPLES];
            float tv = 1.0f / inputTexture.Height;
            for (int i = 0; i < sampleOffsets.Length; i++)
                sampleOffsets[i] = new Vector2(0f, i * tv);

            // Set the sampling offsets
            m_Shader.Parameters["gSampleOffsets"].SetValue(sampleOffsets);

            // Render the scene
            Apply(inputTexture);
        }

        public void SetBlurRadius(float blurRadiusPx)
        {
            // Calculate sample weights
            float[] weights = new float[MAX_SAMPLES];

            // The radius is used as sigma, so its square is the variance.
            float variance = blurRadiusPx * blurRadiusPx;
            for (int i = 0; i < weights.Length; i++)
            {
                // Gaussian density at i texels, with the radius as sigma. For a radius of 2
                // (variance 4), i = 0 gives 1/sqrt(8π) ≈ 0.1995 and i = 1 gives 0.1995 × e^(-1/8)
                // ≈ 0.176.
                double val = (1.0 / Math.Sqrt(MathHelper.TwoPi * variance)) * Math.Exp(-((i * i) / (2.0f * variance)));
                weights[i] = (float)val;
            }

            // Set the sample weights
            m_Shader.Parameters["gSampleWeights"].SetValue(weights);
        }

        private void Apply(Texture2D inputTexture)
        {
            // Render the scene
            m_SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, null, null, null, m_Shader);
            // Stretches the input over the full viewport. The Opaque blend replaces what the
            // target held instead of mixing with it.
            m_SpriteBatch.Draw(inputTexture, m_RootObject.Game.GraphicsDevice.Viewport.Bounds, Color.White);
            m_SpriteBatch.End();
        }
    }
}
