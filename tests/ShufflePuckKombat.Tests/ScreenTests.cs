/*
 * Follows the screen flow through the fixture: the start screen and back buffer size, each sandbox
 * screen named to CreateStartScreen, the main menu handing over to a match, the pause popup, and
 * quitting back to the menu. Screens change through UnloadAllAndTransitionTo or menu keys, and the
 * test then takes the new screen from Settle<T>. GameScreenComponent.HasFocus and
 * InputHandlerComponent.IsActive show which screen currently takes input.
 */
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TalneTix.GameFramework;
using Xunit;

namespace ShufflePuckKombat.Tests
{
    /// <summary>
    /// The start, and the screen flow as a player moves between the screens.
    /// </summary>
    [Collection("Game")]
    public class ScreenTests
    {
        private readonly GameFixture m_Game;

        public ScreenTests(GameFixture game)
        {
            m_Game = game;
        }

        [Fact]
        public void TheGameStartsOnTheMainMenuOrOnTheSandboxScreenNamed()
        {
            m_Game.Run(() =>
            {
                // Exactly one start screen, and it is the main menu.
                GameObject start = Assert.Single(m_Game.StartScreens);
                Assert.IsType<MainMenuScreen>(start);
                Assert.Equal(1280, m_Game.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, m_Game.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.True(m_Game.Game.RootGameObject.Find<GameStateComponent>().StartupSoundPlayed);
                // The physics drawer's content folder does not stay the root of the game's own content.
                Assert.NotNull(m_Game.Game.Content.Load<SpriteFont>("Content/Fonts/MenuFont"));

                // Each name must produce a screen whose class has that name and which holds focus.
                foreach (string name in new[] { "TestScreen", "TestScreen2", "TestScreen3" })
                {
                    m_Game.Game.ScreenManager.UnloadAllAndTransitionTo(m_Game.Game.CreateStartScreen(name));
                    GameObject screen = m_Game.Settle<GameObject>();
                    Assert.Equal(name, screen.GetType().Name);
                    Assert.True(screen.Find<GameScreenComponent>().HasFocus);
                    // TestScreen holds 50 balls, TestScreen2 holds 1, and TestScreen3 holds none.
                    // TestScreen3 holds 4 SphereOTrons instead, each with its entity added to that
                    // screen's physics space.
                    Assert.Equal(name == "TestScreen" ? 50 : name == "TestScreen2" ? 1 : 0, screen.Descendants<TestBall>().Count());
                    Assert.Equal(name == "TestScreen3" ? 4 : 0, screen.Descendants<SphereOTron>().Count());
                    Assert.All(screen.Descendants<SphereOTron>(), sphere => Assert.Contains(sphere.Find<EntityComponent>().Entity, screen.Find<PhysicsSpaceComponent>().Space.Entities));

                    // Each sandbox screen has the pause popup.
                    m_Game.Press(Keys.Escape);
                    m_Game.Frames(1);
                    Assert.IsType<PauseMenuScreen>(m_Game.Screens().Last());
                }
            });
        }

        [Fact]
        public void StartGameTakesTheMenuOffAndBringsTheMatchOnWithTheChoices()
        {
            m_Game.Run(() =>
            {
                MainMenuScreen menu = m_Game.ToMainMenu();
                // Down wraps from Start Game to Difficulty, Right picks the next option, Up wraps back.
                m_Game.Press(Keys.Down);
                m_Game.Press(Keys.Right);
                m_Game.Press(Keys.Up);
                // The difficulty item's option index is cast to GameDifficulty and compared with
                // what the match gets.
                GameDifficulty chosen = (GameDifficulty)menu.Descendants<MenuItem>().First().SelectedOptionIndex;
                m_Game.Press(Keys.Enter);
                // One frame after Enter, the menu is leaving and has stopped taking input, and the
                // match is not yet in the screen list.
                m_Game.Frames(1);

                Assert.Equal(ScreenTransitionState.TransitioningOffAll, menu.Find<GameScreenComponent>().TransitionState);
                Assert.False(menu.Find<InputHandlerComponent>().IsActive);
                Assert.DoesNotContain(m_Game.Screens(), screen => screen is GameplayScreen);

                GameplayScreen match = m_Game.Settle<GameplayScreen>();
                Assert.True(match.Find<GameScreenComponent>().HasFocus);
                Assert.Equal(chosen, m_Game.Game.RootGameObject.Find<GameStateComponent>().Difficulty);
            });
        }

        [Fact]
        public void PauseTakesFocusAndInputFromTheMatchUntilContinueOrBack()
        {
            m_Game.Run(() =>
            {
                GameplayScreen match = m_Game.StartMatch();
                Material coil = match.Descendants<MagnetPaddle>().Single().Find<ModelComponent>().MeshMaterials["Coils"];

                // The popup is closed with Enter on the first pass and Escape on the second.
                foreach (Keys close in new[] { Keys.Enter, Keys.Escape })
                {
                    m_Game.Press(Keys.Escape);
                    // Twenty frames give the popup time to come on before it is checked.
                    m_Game.Frames(20);
                    Assert.IsType<PauseMenuScreen>(m_Game.Screens().Last());
                    Assert.False(match.Find<GameScreenComponent>().HasFocus);
                    Assert.False(match.Find<InputHandlerComponent>().IsActive);

                    // C reaches the paddle only through the match's handler.
                    m_Game.Press(Keys.C);
                    // While paused, C must leave the coil at 0.3.
                    Assert.Equal(0.3f, coil.SpecularAmount);

                    // Continue is selected first; Escape is Back.
                    m_Game.Press(close);
                    Assert.Same(match, m_Game.Settle<GameplayScreen>());
                    Assert.True(match.Find<GameScreenComponent>().HasFocus);
                }
                // After both closes the match takes input again, so C now sets the coil to 8.
                m_Game.Press(Keys.C);
                Assert.Equal(8f, coil.SpecularAmount);
            });
        }

        [Fact]
        public void QuitLeavesOnlyANewMainMenuAndDisposesTheMatch()
        {
            m_Game.Run(() =>
            {
                GameplayScreen match = m_Game.StartMatch();
                m_Game.Press(Keys.Escape);
                m_Game.Frames(20);
                // Down moves from Continue to the next item, and Enter picks it to quit.
                m_Game.Press(Keys.Down);
                m_Game.Press(Keys.Enter);

                m_Game.Settle<MainMenuScreen>();
                // The quit match must have dropped its physics space and been detached from its
                // parent.
                Assert.Null(match.Find<PhysicsSpaceComponent>().Space);
                Assert.Null(match.Parent);
            });
        }
    }
}
