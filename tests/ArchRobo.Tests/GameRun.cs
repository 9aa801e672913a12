using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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

        /// <summary>
        /// Starts the game as a new process would find it: a trial, default options, no progress;
        /// beforeStart may lay files in the save folder first.
        /// </summary>
        internal GameRun(Action<string> beforeStart = null)
        {
            SaveFolder = TestStorage.Fresh();
            ScreenManager.StorageDevice = null;
            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = true;
            Game1.levelNumber = 1;
            Game1.maxLevel = 1;
            Game1.gameState = Game1.GameState.paused;
            Game1.gameMessage = false;
            Options.music = true;
            Options.soundEffects = true;
            Options.musicVolume = 10;
            Options.effectsVolume = 10;
            ControllerDetect.highScores.Clear();
            if (beforeStart != null)
                beforeStart(SaveFolder);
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

        /// <summary>
        /// Sets pad 1's stick to a direction given in screen space (y down), or centres it.
        /// </summary>
        internal void Stick(string side, Vector2 direction)
        {
            if (direction != Vector2.Zero)
                direction.Normalize();
            Pad(string.Format(CultureInfo.InvariantCulture, "stick 1 {0} {1:F3} {2:F3}", side, direction.X, -direction.Y));
        }

        internal Game1 Play
        {
            get { return Screen<Game1>(); }
        }

        internal static Vector2 Hero
        {
            get { return Peek<Vector2>("heroPosition"); }
        }

        /// <summary>
        /// Where the running level's grid holds the given character (the last one).
        /// </summary>
        internal static Vector2 Cell(char wanted)
        {
            char[,] level = Peek<char[,]>("theLevel");
            Vector2 cell = Vector2.Zero;
            for (int y = 0; y < level.GetLength(0); y++)
                for (int x = 0; x < level.GetLength(1); x++)
                    if (level[y, x] == wanted)
                        cell = new Vector2(x * 90, y * 90);
            return cell;
        }

        /// <summary>
        /// The size every robot is drawn and hit at (128 in a boss fight).
        /// </summary>
        internal static int RoboWidth
        {
            get { return (int)typeof(Game1).GetNestedType("EnemyRobo", BindingFlags.NonPublic).GetField("width", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        /// <summary>
        /// Where each robot of the running level stands (top-left corner).
        /// </summary>
        internal static List<Vector2> Robots()
        {
            List<Vector2> robots = new List<Vector2>();
            foreach (IEnumerable list in Peek<ArrayList>("allRobos"))
                foreach (object robot in list)
                    robots.Add((Vector2)robot.GetType().GetField("position", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(robot));
            return robots;
        }

        /// <summary>
        /// Plays one frame as a player would with pad 1: aims the right stick at the nearest
        /// robot, or once none is left walks to the given place (the exit by default), and
        /// dismisses a game message with A.
        /// </summary>
        internal void PlayFrame(Vector2? walkTo = null)
        {
            if (Game1.gameMessage && Showing<SmallMenu>())
            {
                Stick("Left", Vector2.Zero);
                Stick("Right", Vector2.Zero);
                Tap("A");
                return;
            }
            int width = RoboWidth;
            Vector2 centre = Hero + new Vector2(32, 32);
            List<Vector2> robots = Robots();
            if (robots.Count > 0)
            {
                Vector2 nearest = robots.OrderBy(r => Vector2.Distance(r, Hero)).First() + new Vector2(width / 2, width / 2);
                Stick("Right", nearest - centre);
                // A robot that comes close is circled, on the side towards the middle of the room.
                Vector2 away = centre - nearest;
                Vector2 side = new Vector2(-away.Y, away.X);
                Vector2 middle = new Vector2(Peek<int>("levelWidth"), Peek<int>("levelHeight")) * 45 - centre;
                if (Vector2.Dot(side, middle) < 0)
                    side = -side;
                Vector2 move = away.Length() < 250 + width ? side + away * 0.5f : Vector2.Zero;
                // An enemy shot heading for the hero is sidestepped.
                foreach (object shot in Peek<IEnumerable>("enemyWeapons"))
                {
                    float angle = Field<float>(shot, "angle");
                    Vector2 heading = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                    Vector2 toHero = centre - (Field<Vector2>(shot, "position") + new Vector2(15, 15));
                    float across = heading.X * toHero.Y - heading.Y * toHero.X;
                    if (Vector2.Dot(toHero, heading) > 0 && toHero.Length() < 300 && Math.Abs(across) < 70)
                        move = new Vector2(-heading.Y, heading.X) * (across < 0 ? -1 : 1);
                }
                Stick("Left", move);
            }
            else
            {
                Vector2 target = walkTo ?? Peek<Vector2>("doorPosition");
                Stick("Right", Vector2.Zero);
                Stick("Left", Vector2.Distance(target, Hero) > 12 ? target - Hero : Vector2.Zero);
            }
            Frames(1);
        }

        /// <summary>
        /// Walks pad 1's hero into the nearest robot, holding fire.
        /// </summary>
        internal void Chase()
        {
            Chase(Hero);
        }

        internal void Chase(Vector2 hero)
        {
            Stick("Right", Vector2.Zero);
            Stick("Left", Robots().OrderBy(r => Vector2.Distance(r, hero)).First() - hero);
        }

        /// <summary>
        /// Moves a menu's cursor down with pad 1 until it rests on the item wanted.
        /// </summary>
        internal void Select(DrawableGameComponent screen, int item)
        {
            for (int i = 0; i < 12 && Field<int>(screen, "selected") != item; i++)
                Move(0, -1);
            Assert.Equal(item, Field<int>(screen, "selected"));
        }

        /// <summary>
        /// From the title screen to the second menu (main menu, Options).
        /// </summary>
        internal Menu2 ToMenu2()
        {
            ToMainMenu();
            Select(Screen<Menu>(), 5);
            Tap("A");
            Assert.True(Showing<Menu2>());
            return Screen<Menu2>();
        }

        /// <summary>
        /// Plays until the condition holds; false if it never did within max frames.
        /// </summary>
        internal bool PlayUntil(Func<bool> done, int max = 3000, Vector2? walkTo = null)
        {
            for (int i = 0; i < max; i++)
            {
                if (done())
                {
                    Stick("Left", Vector2.Zero);
                    Stick("Right", Vector2.Zero);
                    return true;
                }
                PlayFrame(walkTo);
            }
            return false;
        }

        /// <summary>
        /// Lays an autosave as Game1.Save writes it: the level reached, evolution and power-ups.
        /// </summary>
        internal static void Progress(string folder, int maxLevel, int evolution = 0, string powerUps = null, bool extraLives = false)
        {
            List<string> lines = new List<string> { "MaxLevel", maxLevel.ToString(), "Evolution", evolution.ToString(), "ExtraLives", extraLives ? "1" : "0" };
            if (powerUps != null)
                lines.AddRange(new[] { "PowerUps", powerUps });
            File.WriteAllLines(Path.Combine(folder, "autosave.txt"), lines);
        }

        /// <summary>
        /// From the title screen, Continue on the main menu (the cursor starts there when there is
        /// progress): the saved level starts.
        /// </summary>
        internal Game1 Continue()
        {
            ToMainMenu();
            Tap("A");
            Assert.NotNull(Play);
            return Play;
        }

        internal string SavePath(string name)
        {
            return Path.Combine(SaveFolder, name);
        }

        /// <summary>
        /// Reads a field of a screen object.
        /// </summary>
        internal static T Field<T>(object screen, string name)
        {
            return (T)screen.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(screen);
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
                Frame();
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
