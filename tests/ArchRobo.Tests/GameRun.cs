using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;

namespace ArchRobo.Tests
{
    /// <summary>
    /// The game as Program.Main starts it (a ScreenManager), run a frame at a time, with its saves
    /// in a fresh home folder.
    /// </summary>
    sealed class GameRun : IDisposable
    {
        internal readonly ScreenManager Game;
        internal readonly string SaveFolder;

        internal GameRun(Action beforeStart = null)
        {
            SaveFolder = TestStorage.Fresh();
            ScreenManager.StorageDevice = null;
            if (beforeStart != null)
                beforeStart();
            Game = new ScreenManager();
            Game.RunOneFrame();
        }

        internal void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>
        /// Runs frames until the condition holds; false if it never did within max frames.
        /// </summary>
        internal bool FramesUntil(Func<bool> done, int max = 600)
        {
            for (int i = 0; i < max; i++)
            {
                if (done())
                    return true;
                Game.RunOneFrame();
            }
            return done();
        }

        internal T Screen<T>() where T : IGameComponent
        {
            return Game.Components.OfType<T>().FirstOrDefault();
        }

        internal bool Showing<T>() where T : DrawableGameComponent
        {
            T screen = Screen<T>();
            return screen != null && screen.Enabled && screen.Visible;
        }

        /// <summary>
        /// Starts campaign level n the way Menu does.
        /// </summary>
        internal Game1 StartLevel(int n)
        {
            Game1.levelNumber = n;
            Game1 g = new Game1(Game);
            g.DrawOrder = 1;
            Game.Components.Add(g);
            g.MakeReady();
            return g;
        }

        public void Dispose()
        {
            Game.Dispose();
        }

        /// <summary>
        /// Reads one of Game1's private static fields.
        /// </summary>
        internal static T Peek<T>(string name)
        {
            return (T)typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        internal static void Poke(string name, object value)
        {
            typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }
    }
}
