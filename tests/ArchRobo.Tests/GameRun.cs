using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using VirtualPad;
using Xunit;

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
        readonly object platform;
        readonly MethodInfo pumpEvents;

        internal GameRun(Action beforeStart = null)
        {
            SaveFolder = TestStorage.Fresh();
            ScreenManager.StorageDevice = null;
            if (beforeStart != null)
                beforeStart();
            Game = new ScreenManager();
            platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            Frame();
        }

        /// <summary>
        /// One turn of the platform's run loop: SDL's events (pads come and go), then a tick.
        /// </summary>
        void Frame()
        {
            pumpEvents.Invoke(platform, null);
            Game.RunOneFrame();
        }

        internal void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        /// <summary>
        /// A command for the pad stand-in (plug, press, stick ...).
        /// </summary>
        internal void Pad(string command)
        {
            Assert.True(Pads.Execute(command), command);
        }

        /// <summary>
        /// Presses a button on pad 1 long enough for every screen to see it, then lets it go.
        /// </summary>
        internal void Tap(string button, int pad = 1)
        {
            Pad("press " + pad + " " + button);
            Frames(3);
            Pad("release " + pad + " " + button);
            Frames(3);
        }

        /// <summary>
        /// Pushes pad 1's left stick one way and back, one menu step.
        /// </summary>
        internal void Move(float x, float y)
        {
            Pad("stick 1 Left " + x + " " + y);
            Frames(3);
            Pad("stick 1 Left 0 0");
            Frames(3);
        }

        /// <summary>
        /// Plugs pad 1 and presses A on the title screen: the main menu opens.
        /// </summary>
        internal void ToMainMenu()
        {
            Pad("plug 1");
            Frames(3);
            Tap("A");
            Assert.True(Showing<Menu>());
        }

        internal bool Exiting
        {
            get { return (int)platform.GetType().GetField("_isExiting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(platform) > 0; }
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
            for (int pad = 1; pad <= 4; pad++)
                Pads.Execute("unplug " + pad);
            Frames(1);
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
