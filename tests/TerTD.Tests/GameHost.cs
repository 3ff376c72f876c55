/*
 * Runs the one real TerTD.Game of the test run on a thread of its own, since MonoGame's graphics
 * belong to the thread that made them, and gives the tests frames and input. No window events are
 * pumped here, so the held keys go into Keyboard's list, and the mouse is moved and pressed on the
 * X display, whose state MonoGame reads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TerTD;
using TerTD.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TerTD.Tests
{
    public static class GameHost
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static Game game;

        static GameHost()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs a test's game work on the game's thread, starting the game the first time.
        /// </summary>
        public static void Run(Action test)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        if (game == null)
                        {
                            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
                            game = new Game();
                            game.RunOneFrame();
                        }
                        // What a failed test may have left switched on.
                        Level.edit = false;
                        Game.debug = false;
                        Game.showTips = true;
                        Editor.buildid = -1;
                        Hold();
                        Mouse(0, 0, false);
                        Frames(2);
                        test();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                game.RunOneFrame();
        }

        /// <summary>
        /// Runs frames until the condition holds, failing after the given number of frames.
        /// </summary>
        public static void Until(Func<bool> condition, int frames, string what)
        {
            for (int i = 0; i < frames && !condition(); i++)
                game.RunOneFrame();
            Assert.True(condition(), "never happened: " + what);
        }

        public static void Hold(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new List<Keys>(keys) });
        }

        public static void Press(Keys key)
        {
            Hold(key);
            Frames(1);
            Hold();
            Frames(1);
        }

        public static void Mouse(int x, int y, bool left, bool right = false)
        {
            Microsoft.Xna.Framework.Input.Mouse.SetPosition(x, y);
            Xdotool((left ? "mousedown" : "mouseup") + " 1");
            Xdotool((right ? "mousedown" : "mouseup") + " 3");
        }

        /// <summary>
        /// Presses or lets go of a mouse button on the X display, where MonoGame reads the buttons.
        /// </summary>
        private static void Xdotool(string arguments)
        {
            using (Process xdotool = Process.Start("xdotool", arguments))
                xdotool.WaitForExit();
        }

        public static void Click(int x, int y, bool right = false)
        {
            Mouse(x, y, !right, right);
            Frames(1);
            Mouse(x, y, false);
            Frames(1);
        }

        public static void Click(Vector2 pixels)
        {
            Click((int)pixels.X, (int)pixels.Y);
        }

        /// <summary>
        /// Opens a level the way a player does: from the level selection, by its icon, then waits
        /// for the camera's zoom to come back to 1.
        /// </summary>
        public static void Open(int level)
        {
            LevelSelection.Open();
            Frames(1);
            Click(116 + ((level - 1) % 4) * 320 + 90, 165 + 160 * ((level - 1) / 4) + 30);
            Assert.Equal(GameState.Ingame, Game.gamestate);
            Assert.Equal("Level" + level, Level.name);
            Until(() => Game.camera.Zoom == 1f, 300, "zoom back at 1");
        }

        /// <summary>
        /// Clicks the first slot of the spawn bar.
        /// </summary>
        public static Player Spawn()
        {
            int before = Level.players.Count;
            Click(657 - 55 * SpawnBar.spawns.Count / 2 + 22, 692);
            Assert.Equal(before + 1, Level.players.Count);
            return Level.players[Level.players.Count - 1];
        }

        public static Vector2 Pixels(Player p)
        {
            return p.b.Position * 100;
        }
    }
}
