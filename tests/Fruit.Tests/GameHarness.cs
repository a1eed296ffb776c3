using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Fruit;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Fruit.Tests
{
    /// <summary>
    /// Runs one FruitGame, as Program starts it, on a thread of its own (its graphics device
    /// belongs to that thread), with saves in a temporary folder. Frames are stepped by hand at
    /// 60 a second, and keys are pressed through MonoGame's keyboard.
    /// </summary>
    public static class GameHarness
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static readonly object gate = new object();
        private static FruitGame game;
        private static TimeSpan total;
        private static readonly MethodInfo setKeys =
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
        // what the game loop runs after each tick: graphics work that other threads hand over
        private static readonly MethodInfo runQueuedWork = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);

        public static FruitGame Game
        {
            get { return game; }
        }

        public static ScreenManager Screens
        {
            get { return game.Components.OfType<ScreenManager>().Single(); }
        }

        /// <summary>
        /// Runs action on the game's thread, one test at a time.
        /// </summary>
        public static void Run(Action action)
        {
            lock (gate)
            {
                if (game == null)
                    Start();

                ExceptionDispatchInfo error = null;
                using (ManualResetEventSlim done = new ManualResetEventSlim())
                {
                    work.Add(() =>
                    {
                        try { action(); }
                        catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                        finally { done.Set(); }
                    });
                    done.Wait();
                }

                if (error != null)
                    error.Throw();
            }
        }

        private static void Start()
        {
            string saves = Path.Combine(Path.GetTempPath(), "fruit-tests-" + Environment.ProcessId);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saves);

            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.Start();

            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        game = new FruitGame();
                        game.RunOneFrame();
                        // the textures load on a thread that hands its graphics work to this one
                        while (!Textures.LoadComplete)
                            runQueuedWork.Invoke(null, null);
                        Frames(10);
                    }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }

            if (error != null)
                error.Throw();
        }

        /// <summary>
        /// Updates every component and draws the screens, count times, on the game's thread.
        /// </summary>
        public static void Frames(int count)
        {
            TimeSpan elapsed = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

            for (int i = 0; i < count; i++)
            {
                total += elapsed;
                GameTime gameTime = new GameTime(total, elapsed);

                foreach (IUpdateable component in game.Components.OfType<IUpdateable>().OrderBy(c => c.UpdateOrder).ToList())
                    component.Update(gameTime);

                Screens.Draw(gameTime);
                runQueuedWork.Invoke(null, null);
            }
        }

        /// <summary>
        /// Holds the keys down for one frame, then lets go for one.
        /// </summary>
        public static void Press(params Keys[] keys)
        {
            Hold(keys);
            Frames(1);
            Hold();
            Frames(1);
        }

        /// <summary>
        /// Presses the keys in turn, each followed by time for the screens to move.
        /// </summary>
        public static void Navigate(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Press(key);
                Frames(40);
            }
        }

        public static void Hold(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>
        /// Steps frames until the condition holds, at most limit frames.
        /// </summary>
        public static void FramesUntil(Func<bool> condition, int limit = 2000)
        {
            for (int i = 0; i < limit && !condition(); i++)
                Frames(1);

            if (!condition())
                throw new TimeoutException("condition not reached in " + limit + " frames; screens: " +
                    string.Join(", ", Screens.GetScreens().Select(s => s.GetType().Name)));
        }

        /// <summary>
        /// Waits for a screen of that type to come on top, then for it to finish coming on.
        /// </summary>
        public static T Play<T>() where T : GameScreen
        {
            FramesUntil(() => Top() is T);
            Frames(40);
            return (T)Top();
        }

        public static GameScreen Top()
        {
            return Screens.GetScreens().Last();
        }

        /// <summary>
        /// Signs the main user out, which brings the title back alone, then starts again from it
        /// with Enter and waits for the main menu.
        /// </summary>
        public static void StartAtMainMenu()
        {
            Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers.SignOut(PlayerIndex.One);
            FramesUntil(() => Screens.GetScreens().Length == 1 && Top() is BackgroundScreen);
            Frames(40);
            Press(Keys.Enter);
            Play<MainMenuScreen>();
        }
    }
}
