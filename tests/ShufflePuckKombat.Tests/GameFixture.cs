using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ShufflePuckKombat;
using TalneTix.GameFramework;
using Xunit;

namespace ShufflePuckKombat.Tests
{
    /// <summary>
    /// One real GameMain shared by the tests, started as Program starts it and driven frame by
    /// frame on a thread of its own, since the window and its GL context belong to one thread.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private readonly BlockingCollection<Action> m_Work = new BlockingCollection<Action>();

        public GameMain Game { get; private set; }

        /// <summary>
        /// The screens after the first frame.
        /// </summary>
        public List<GameObject> StartScreens { get; private set; }

        public GameFixture()
        {
            Thread thread = new Thread(() => { foreach (Action action in m_Work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.Start();
            Run(() => { Game = new GameMain(); Frames(1); StartScreens = Screens(); });
        }

        /// <summary>
        /// Runs the action on the game's thread and waits for it.
        /// </summary>
        public void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                m_Work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            m_Work.CompleteAdding();
        }

        #region Helpers for the game's thread

        /// <summary>
        /// One update and one draw a frame: the time the tests spend between frames is dropped.
        /// </summary>
        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.ResetElapsedTime();
                Game.RunOneFrame();
            }
        }

        /// <summary>
        /// Hands keys and buttons to the handlers through the InputManager's own dispatch, as down
        /// now and up last frame; held: down in both.
        /// </summary>
        public void Press(Keys[] keys, Buttons buttons = 0, bool held = false, Vector2 leftStick = default(Vector2))
        {
            GamePadState pad = new GamePadState(new GamePadThumbSticks(leftStick, Vector2.Zero), new GamePadTriggers(),
                new GamePadButtons(buttons), new GamePadDPad());
            GamePadState[] pads = { pad, new GamePadState(), new GamePadState(), new GamePadState() };
            GamePadState[] lastPads = held ? pads : new GamePadState[4];
            Rectangle window = Game.Window.ClientBounds;
            // The mouse rests at the window's centre, so the debug camera does not turn.
            MouseState mouse = new MouseState(window.Width / 2, window.Height / 2, 0,
                ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            KeyboardState keyboard = new KeyboardState(keys);
            Game.InputManager.HandleInput(new InputContext(keyboard, held ? keyboard : new KeyboardState(), mouse, pads, lastPads));
        }

        public void Press(params Keys[] keys)
        {
            Press(keys, 0);
        }

        /// <summary>
        /// The screens shown and waiting to be shown, in tree order.
        /// </summary>
        public List<GameObject> Screens()
        {
            List<GameObject> screens = new List<GameObject>();
            GameObject.FindAll<GameScreenComponent>(screens, Game.RootGameObject, component => true);
            return screens;
        }

        /// <summary>
        /// Frames until the only screen shown is a T that is on, as after a player's choice, and
        /// one more, in which the screen's own updates see its focus.
        /// </summary>
        public T Settle<T>() where T : GameObject
        {
            for (int i = 0; i < 120; i++)
            {
                List<GameObject> screens = Screens();
                if (screens.Count == 1 && screens[0] is T
                    && screens[0].Find<GameScreenComponent>().TransitionState == ScreenTransitionState.On)
                {
                    Frames(1);
                    return (T)screens[0];
                }
                Frames(1);
            }
            throw new InvalidOperationException("No lone " + typeof(T).Name + " came on: " + string.Join(", ", Screens().Select(s => s.Name)));
        }

        /// <summary>
        /// Quits whatever is shown to a new main menu, as the pause menu's Quit does.
        /// </summary>
        public MainMenuScreen ToMainMenu()
        {
            Game.ScreenManager.UnloadAllAndTransitionTo(new MainMenuScreen(Game.ScreenManager));
            return Settle<MainMenuScreen>();
        }

        /// <summary>
        /// Starts a match from the main menu with Enter on Start Game.
        /// </summary>
        public GameplayScreen StartMatch()
        {
            ToMainMenu();
            Press(Keys.Enter);
            return Settle<GameplayScreen>();
        }

        #endregion
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// Finds objects in a subtree by type.
    /// </summary>
    public static class TreeExtensions
    {
        public static IEnumerable<T> Descendants<T>(this GameObject gameObject) where T : GameObject
        {
            foreach (GameObject child in gameObject.Children)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T descendant in child.Descendants<T>())
                    yield return descendant;
            }
        }
    }
}
