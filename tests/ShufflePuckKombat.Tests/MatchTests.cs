/*
 * Drives a started match through the shared GameFixture. It checks the puck-speed rules, the AI
 * paddles' play, the match's debug keys, and a user controller on a paddle. Each test runs inside
 * m_Game.Run and starts a fresh match with StartMatch. It then steps frames, calls UpdateManager
 * directly or presses keys, and reads the results back from the physics entities. Puck speeds are
 * compared with GameStateComponent's MinimumPuckVelocity and MaximumPuckVelocity rather than with
 * fixed numbers.
 */
using System;
using System.Linq;
using BEPUphysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TalneTix.GameFramework;
using Xunit;

namespace ShufflePuckKombat.Tests
{
    /// <summary>
    /// A match started from the main menu: the AI, the physics assist and the match's keys.
    /// </summary>
    [Collection("Game")]
    public class MatchTests
    {
        private readonly GameFixture m_Game;

        public MatchTests(GameFixture game)
        {
            m_Game = game;
        }

        /// <summary>
        /// Looked up on the root object on each access, so it reads the component of the game the
        /// current match runs in.
        /// </summary>
        private GameStateComponent GameState
        {
            get { return m_Game.Game.RootGameObject.Find<GameStateComponent>(); }
        }

        [Fact]
        public void TheAiPaddlesStrikeThePuckBackAndForthUnderTheSpeedCap()
        {
            m_Game.Run(() =>
            {
                GameplayScreen match = m_Game.StartMatch();
                Puck puck = match.Descendants<Puck>().Single();
                IPaddle[] paddles = { match.Descendants<MagnetPaddle>().Single(), match.Descendants<VoodooPaddle>().Single() };
                // Counts the contacts each paddle starts with the puck: index 0 for the magnet
                // paddle, 1 for the voodoo paddle.
                int[] strikes = new int[2];
                for (int i = 0; i < 2; i++)
                {
                    // Copies i because a C# for loop shares one variable across iterations.
                    // Without the copy, every handler would see the final value, 2, and write
                    // outside the array.
                    int paddle = i;
                    // Only contacts with the puck's entity count. Hits on walls or on the other
                    // paddle are ignored.
                    paddles[i].Entity.EventManager.InitialCollisionDetected +=
                        (sender, other, pair) => { if (other == puck.Entity) strikes[paddle]++; };
                }

                float fastest = 0;
                // Runs at most 900 frames and stops early once both paddles have struck the puck
                // at least twice.
                for (int frame = 0; frame < 900 && (strikes[0] < 2 || strikes[1] < 2); frame++)
                {
                    m_Game.Frames(1);
                    // Records the puck's highest speed, sampled once after every frame.
                    fastest = Math.Max(fastest, puck.Entity.LinearVelocity.Length());
                }

                Assert.True(strikes[0] >= 2 && strikes[1] >= 2, "strikes: " + strikes[0] + ", " + strikes[1]);
                // The 0.01 slack allows for float rounding when the speed is capped at the
                // maximum.
                Assert.True(fastest <= GameState.MaximumPuckVelocity + 0.01f, "fastest: " + fastest);
                // The puck must have gone faster than the minimum at some frame, so it was really
                // struck and not only nudged.
                Assert.True(fastest > GameState.MinimumPuckVelocity);
            });
        }

        [Fact]
        public void ThePuckIsHeldUnderTheMaximumVelocity()
        {
            m_Game.Run(() =>
            {
                Puck puck = m_Game.StartMatch().Descendants<Puck>().Single();
                puck.Entity.TeleportTo(new Vector3(0, 0.04f, -1f));
                // 20 units a second along +Z, checked below against the maximum.
                puck.Entity.LinearVelocity = new Vector3(0, 0, 20);
                m_Game.Frames(1);
                // After one frame the speed must be cut to at most the maximum, but must not fall
                // below 1.
                Assert.InRange(puck.Entity.LinearVelocity.Length(), 1f, GameState.MaximumPuckVelocity + 0.01f);
            });
        }

        [Fact]
        public void APuckStalledInTheDeadZoneIsShovedAlongZ()
        {
            m_Game.Run(() =>
            {
                Puck puck = m_Game.StartMatch().Descendants<Puck>().Single();
                // Each case sets a Z position and a Z speed, runs one update, and states the Z
                // speed expected. At z = 0.3 and at rest, the puck is pushed to +minimum. At z =
                // 0.3 moving at -0.5, it comes out at -minimum, keeping its direction. At z = 2.1
                // its 0.5 is left alone.
                float minimum = GameState.MinimumPuckVelocity;

                // At rest it goes toward +Z; slow, it keeps its way; outside the dead zone it is left.
                foreach (var shove in new[] { (z: 0.3f, from: 0f, to: minimum), (z: 0.3f, from: -0.5f, to: -minimum), (z: 2.1f, from: 0.5f, to: 0.5f) })
                {
                    puck.Entity.TeleportTo(new Vector3(0, 0.075f, shove.z));
                    puck.Entity.LinearVelocity = new Vector3(0, 0, shove.from);
                    // One UpdateManager pass with an empty GameTime applies the shove once,
                    // without the fixture's frame stepping.
                    m_Game.Game.UpdateManager.Update(new GameTime());
                    Assert.Equal(shove.to, puck.Entity.LinearVelocity.Z, 3);
                }
            });
        }

        [Fact]
        public void TheMatchKeysResetThePuckToggleTheCoilAndThePhysicsDrawingAndFlyTheCamera()
        {
            m_Game.Run(() =>
            {
                GameplayScreen match = m_Game.StartMatch();

                Puck puck = match.Descendants<Puck>().Single();
                // The puck is moved off centre and set moving, so the reset below has both a
                // position and a velocity to undo.
                puck.Entity.TeleportTo(new Vector3(0.5f, 0.04f, 1f));
                puck.Entity.LinearVelocity = new Vector3(1, 0, 2);
                m_Game.Press(Keys.R);
                // R puts the puck back at (0, 0.04, 0) with zero velocity.
                Assert.Equal(new Vector3(0, 0.04f, 0), puck.Entity.CenterPosition);
                Assert.Equal(Vector3.Zero, puck.Entity.LinearVelocity);

                // The "Coils" material of the magnet paddle's model. Its SpecularAmount starts at
                // 0.3, and each C press flips it between 8 and 0.3.
                Material coil = match.Descendants<MagnetPaddle>().Single().Find<ModelComponent>().MeshMaterials["Coils"];
                m_Game.Press(Keys.C);
                Assert.Equal(8f, coil.SpecularAmount);
                m_Game.Press(Keys.C);
                Assert.Equal(0.3f, coil.SpecularAmount);

                Space space = match.Find<PhysicsSpaceComponent>().Space;
                m_Game.Press(Keys.P);
                // P hands the physics drawer the space's entity collection; a second P leaves the
                // drawer with none.
                Assert.Equal(space.Entities, m_Game.Game.PhysicsManager.Drawer.Entities);
                Assert.NotEmpty(m_Game.Game.PhysicsManager.Drawer.Entities);
                m_Game.Press(Keys.P);
                Assert.Empty(m_Game.Game.PhysicsManager.Drawer.Entities);

                DebugCamera camera = match.Descendants<DebugCamera>().Single();
                Vector3 start = camera.Position;
                // Ten frames with W down, each followed by an update 1/60 s long, so the camera
                // has time to move.
                for (int frame = 0; frame < 10; frame++)
                {
                    // The first frame is a fresh press; the later frames keep the key held.
                    m_Game.Press(new[] { Keys.W }, held: frame > 0);
                    m_Game.Game.UpdateManager.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)));
                }
                Assert.True(camera.Position.Z < start.Z - 0.01f, "camera at " + camera.Position);
                // Flying forward moves the camera toward -Z and leaves X where it was, to 3
                // decimal places.
                Assert.Equal(start.X, camera.Position.X, 3);
            });
        }

        [Fact]
        public void TheLeftStickPushesAPaddleThroughAUserController()
        {
            m_Game.Run(() =>
            {
                GameplayScreen match = m_Game.StartMatch();
                MagnetPaddle paddle = match.Descendants<MagnetPaddle>().Single();
                // The controller is built on the match's "ManagerLayer" child and then given the
                // magnet paddle to steer.
                GameObject managerLayer = match.Children.Single(child => child.Name == "ManagerLayer");
                UserBasicController controller = new UserBasicController(managerLayer);
                controller.Paddle = paddle;

                Vector3 before = paddle.Entity.LinearVelocity;
                // With no keys down, the left stick is pushed to (1, 1), right and up at once.
                m_Game.Press(new Keys[0], leftStick: new Vector2(1, 1));
                Vector3 change = paddle.Entity.LinearVelocity - before;

                // Right on the stick is +X, up is -Z; the paddle stays on the table.
                Assert.True(change.X > 0.1f && change.Z < -0.1f, "change " + change);
                // Y must not change, to 3 decimal places.
                Assert.Equal(0, change.Y, 3);
            });
        }
    }
}
