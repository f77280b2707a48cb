/*
 * Draws one frame through the RenderManager and reads the back buffer to check what the main menu
 * and a match leave on screen. DrawFrame calls Draw directly with an empty GameTime, then copies
 * the whole back buffer into a Color array of width × height. The array is row by row, so the
 * pixel at (x, y) sits at index y × width + x.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TalneTix.GameFramework;
using Xunit;

namespace ShufflePuckKombat.Tests
{
    /// <summary>
    /// What the RenderManager leaves on the back buffer.
    /// </summary>
    [Collection("Game")]
    public class RenderTests
    {
        private readonly GameFixture m_Game;

        public RenderTests(GameFixture game)
        {
            m_Game = game;
        }

        private Color[] DrawFrame()
        {
            GraphicsDevice device = m_Game.Game.GraphicsDevice;
            m_Game.Game.RenderManager.Draw(new GameTime());
            Color[] pixels = new Color[device.PresentationParameters.BackBufferWidth * device.PresentationParameters.BackBufferHeight];
            device.GetBackBufferData(pixels);
            return pixels;
        }

        [Fact]
        public void TheMainMenuShowsItsTextOnBlack()
        {
            m_Game.Run(() =>
            {
                m_Game.ToMainMenu();
                Color[] pixels = DrawFrame();

                // The top-left pixel shows the cleared background.
                Assert.Equal(Color.Black, pixels[0]);
                // The selected item in white, the others in grey, the headings in orange.
                Assert.True(pixels.Count(pixel => pixel == Color.White) > 200);
                Assert.True(pixels.Count(pixel => pixel == Color.DimGray) > 200);
                Assert.True(pixels.Count(pixel => pixel == new Color(230, 91, 0)) > 200);
            });
        }

        [Fact]
        public void AMatchShowsTheTableWhereTheCameraLooks()
        {
            m_Game.Run(() =>
            {
                GameplayScreen match = m_Game.StartMatch();
                // The view and projection come from the camera the RenderManager is drawing with.
                CameraComponent camera = m_Game.Game.RenderManager.ActiveCamera.Find<CameraComponent>();
                Viewport viewport = m_Game.Game.GraphicsDevice.Viewport;
                // A point on the table's surface, away from where the puck starts.
                Vector3 onTable = viewport.Project(new Vector3(0.7f, 0, -2f), camera.Projection, camera.View, Matrix.Identity);
                // High above the far end of the table, where nothing is drawn.
                Vector3 aboveTable = viewport.Project(new Vector3(0, 3f, -20f), camera.Projection, camera.View, Matrix.Identity);

                Color[] pixels = DrawFrame();

                // The casts truncate to whole pixels before the row and column are combined into
                // an index.
                Assert.NotEqual(Color.Black, pixels[(int)onTable.Y * viewport.Width + (int)onTable.X]);
                Assert.Equal(Color.Black, pixels[(int)aboveTable.Y * viewport.Width + (int)aboveTable.X]);
            });
        }
    }
}
