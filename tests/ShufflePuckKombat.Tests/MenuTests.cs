/*
 * Drives the main menu's items with key and gamepad presses through the fixture, then reads back
 * which item is selected and which option each shows. Selected returns the index of the first
 * selected item, or -1 if none is. Items are taken in Descendants order. In that order, index 3 is
 * selected when the menu opens and index 0 is the difficulty item.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ShufflePuckKombat.Tests
{
    /// <summary>
    /// The main menu as the keyboard and a gamepad drive it through the InputManager.
    /// </summary>
    [Collection("Game")]
    public class MenuTests
    {
        private readonly GameFixture m_Game;

        public MenuTests(GameFixture game)
        {
            m_Game = game;
        }

        private static int Selected(List<MenuItem> items)
        {
            return items.FindIndex(item => item.IsSelected);
        }

        [Fact]
        public void AKeyHeldOverTwoFramesMovesTheSelectionOnceAndItWrapsAround()
        {
            m_Game.Run(() =>
            {
                List<MenuItem> items = m_Game.ToMainMenu().Descendants<MenuItem>().ToList();
                Assert.Equal(3, Selected(items));

                m_Game.Press(Keys.Down);
                // Holding Down on the next frame does not step again. So the single step wraps
                // from 3 to 0.
                m_Game.Press(new[] { Keys.Down }, held: true);
                Assert.Equal(0, Selected(items));

                // Up wraps back the other way, from 0 to 3.
                m_Game.Press(Keys.Up);
                Assert.Equal(3, Selected(items));

                // The gamepad's D-pad and left stick move it as the arrows do.
                m_Game.Press(new Keys[0], Buttons.DPadUp);
                m_Game.Press(new Keys[0], leftStick: new Vector2(0, -1));
                Assert.Equal(3, Selected(items));
                // Exactly one item may be selected after all the moves.
                Assert.Single(items, item => item.IsSelected);
            });
        }

        [Fact]
        public void LeftAndRightChangeTheSelectedOptionClampedAtTheEnds()
        {
            m_Game.Run(() =>
            {
                List<MenuItem> items = m_Game.ToMainMenu().Descendants<MenuItem>().ToList();
                m_Game.Press(Keys.Down);
                MenuItem difficulty = items[0];

                // Three Lefts from any start leave the difficulty at 0, the low end.
                for (int i = 0; i < 3; i++)
                    m_Game.Press(Keys.Left);
                Assert.Equal(0, difficulty.SelectedOptionIndex);

                // From 0, three D-pad Rights give 1, 2 and then 2 again, so 2 is the high end.
                for (int i = 0; i < 3; i++)
                    m_Game.Press(new Keys[0], Buttons.DPadRight);
                Assert.Equal(2, difficulty.SelectedOptionIndex);

                // Only the selected item takes the option keys.
                m_Game.Press(Keys.Down);
                // OemMinus and OemPlus step options like Left and Right. They act on items[1], now
                // selected, and leave the difficulty at 2.
                m_Game.Press(Keys.OemMinus);
                Assert.Equal(0, items[1].SelectedOptionIndex);
                m_Game.Press(Keys.OemPlus);
                Assert.Equal(2, difficulty.SelectedOptionIndex);
                Assert.Equal(1, items[1].SelectedOptionIndex);
            });
        }
    }
}
