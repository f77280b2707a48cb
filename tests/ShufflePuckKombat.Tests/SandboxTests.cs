/*
 * Loads the "TestScreen" sandbox, which starts without gravity. It checks that G sets gravity to
 * -9.81 on Y, and that the raised balls land on the floor after 240 frames without falling
 * through. Finally, it checks that the gamepad A button turns gravity back off.
 */
using System.Collections.Generic;
using System.Linq;
using BEPUphysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TalneTix.GameFramework;
using Xunit;

namespace ShufflePuckKombat.Tests
{
    [Collection("Game")]
    public class SandboxTests
    {
        private readonly GameFixture m_Game;

        public SandboxTests(GameFixture game)
        {
            m_Game = game;
        }

        [Fact]
        public void GOrPadAToggleGravityAndTheBallsFallOntoTheFloor()
        {
            m_Game.Run(() =>
            {
                m_Game.Game.ScreenManager.UnloadAllAndTransitionTo(m_Game.Game.CreateStartScreen("TestScreen"));
                TestScreen screen = m_Game.Settle<TestScreen>();
                Space space = screen.Find<PhysicsSpaceComponent>().Space;
                Assert.Equal(Vector3.Zero, space.SimulationSettings.MotionUpdate.Gravity);

                // The floor's top is at -4; a ball's radius is 0.95.
                float resting = -4f + 0.95f;
                // Only balls starting more than 0.5 above resting height are followed, so each of
                // them must really fall.
                List<EntityComponent> balls = screen.Descendants<TestBall>().Select(ball => ball.Find<EntityComponent>())
                    .Where(ball => ball.Entity.CenterPosition.Y > resting + 0.5f).ToList();

                m_Game.Press(Keys.G);
                Assert.Equal(new Vector3(0, -9.81f, 0), space.SimulationSettings.MotionUpdate.Gravity);
                m_Game.Frames(240);

                // No ball may end more than 0.1 below resting height, which would mean it sank
                // into the floor.
                Assert.All(balls, ball => Assert.True(ball.Entity.CenterPosition.Y > resting - 0.1f, "fell through at " + ball.Entity.CenterPosition));
                // More than half of them must have settled within 0.1 of resting height.
                Assert.True(balls.Count(ball => ball.Entity.CenterPosition.Y < resting + 0.1f) > balls.Count / 2);

                m_Game.Press(new Keys[0], Buttons.A);
                Assert.Equal(Vector3.Zero, space.SimulationSettings.MotionUpdate.Gravity);
            });
        }
    }
}
