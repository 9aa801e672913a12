using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace ArchRobo.Tests
{
    /// <summary>
    /// The campaign jobs, played with pad 1 from the title screen.
    /// </summary>
    public class CampaignJobTests
    {
        [Fact]
        public void NewCampaignLevelIsPlayedToTheExitAndSaved()
        {
            using (GameRun run = new GameRun())
            {
                run.ToMainMenu();
                run.Tap("A");
                Game1 play = run.Play;
                Assert.NotNull(play);
                Assert.Equal(1, Game1.levelNumber);
                Assert.Equal(2, GameRun.Robots().Count);

                // The intro message pauses the first level; A carries on.
                Assert.True(run.FramesUntil(() => Game1.gameMessage && run.Showing<SmallMenu>(), 10));
                run.Tap("A");
                Assert.True(play.Enabled);

                Vector2 start = GameRun.Hero;
                run.Stick("Left", new Vector2(1, 0));
                run.Frames(10);
                run.Stick("Left", Vector2.Zero);
                Assert.True(GameRun.Hero.X > start.X + 50);

                Assert.True(run.PlayUntil(() => Game1.levelNumber == 2, 4000));
                Assert.True(Game1.highScores[0] > 0);
                Assert.Equal(2, Game1.maxLevel);
                string[] save = File.ReadAllLines(run.SavePath("autosave.txt"));
                Assert.Equal("2", save[Array.IndexOf(save, "MaxLevel") + 1]);
                Assert.Same(play, run.Play);
                Assert.Equal(3, GameRun.Robots().Count);
            }
        }

        [Fact]
        public void ShouldersCycleWeaponsAndFaceButtonsFireSpecials()
        {
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 3, 3, "1 2 3 4")))
            {
                run.Continue();
                Assert.Equal(Game1.PowerUps.normal, Game1.powerUps[Game1.currentPower]);

                run.Tap("RightShoulder");
                Assert.Equal(Game1.PowerUps.spread, Game1.powerUps[Game1.currentPower]);
                int shots = GameRun.Peek<System.Collections.ICollection>("heroWeapons").Count;
                run.Stick("Right", new Vector2(1, 0));
                run.Frames(1);
                run.Stick("Right", Vector2.Zero);
                Assert.Equal(shots + 5, GameRun.Peek<System.Collections.ICollection>("heroWeapons").Count);

                run.Tap("RightShoulder");
                Assert.Equal(Game1.PowerUps.mine, Game1.powerUps[Game1.currentPower]);
                run.Stick("Right", new Vector2(0, 1));
                run.Frames(1);
                run.Stick("Right", Vector2.Zero);
                Assert.Single(GameRun.Peek<System.Collections.ICollection>("mines"));

                // The juggernaut is skipped by the shoulders; the laser sword follows the mine.
                run.Tap("RightShoulder");
                Assert.Equal(Game1.PowerUps.laser, Game1.powerUps[Game1.currentPower]);
                run.Stick("Right", new Vector2(-1, 0));
                run.Frames(2);
                Assert.True(GameRun.Peek<bool>("laserPointer"));
                run.Stick("Right", Vector2.Zero);
                run.Tap("LeftShoulder");
                Assert.Equal(Game1.PowerUps.mine, Game1.powerUps[Game1.currentPower]);

                run.Tap("Y");
                run.Tap("B");
                run.Tap("X");
                run.Tap("A");
                Assert.Equal(6, Game1.slows);
                Assert.Equal(6, Game1.bombs);
                Assert.Equal(6, Game1.shields);
                Assert.Equal(1, Game1.juggernauts);
            }
        }

        [Fact]
        public void PickupsGiveWeaponKeyOpensDoorAndExtraLives()
        {
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 3)))
            {
                run.Continue();
                Assert.Equal(3, Game1.levelNumber);
                int lives = GameRun.Peek<int>("lives");
                bool messageSeen = false;
                for (int i = 0; i < 600 && GameRun.Hero.X < 10 * 90; i++)
                {
                    if (Game1.gameMessage && run.Showing<SmallMenu>())
                    {
                        messageSeen = true;
                        run.Stick("Left", Vector2.Zero);
                        run.Tap("A");
                    }
                    run.Stick("Left", new Vector2(1, 0));
                    run.Frames(1);
                }
                run.Stick("Left", Vector2.Zero);
                run.Frames(2);
                Assert.True(messageSeen);
                Assert.Contains(Game1.PowerUps.spread, Game1.powerUps);
                Assert.Equal(0, GameRun.Peek<int>("keysHolding"));
                Assert.Empty(GameRun.Peek<System.Collections.ICollection>("keys"));
                Assert.Empty(GameRun.Peek<System.Collections.ICollection>("doors"));
                Assert.True(Game1.extraLives);
                Assert.Equal(lives + 2, GameRun.Peek<int>("lives"));
                Assert.Contains("PowerUps", File.ReadAllLines(run.SavePath("autosave.txt")));
            }
        }

        [Fact]
        public void BossFightDropsSuperThatEvolvesHeroAndOpensExit()
        {
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 5, extraLives: true)))
            {
                run.Continue();
                Assert.Equal(5, Game1.levelNumber);
                Assert.Equal(100f, GameRun.Peek<float>("maxBossLife"));
                char[,] level = GameRun.Peek<char[,]>("theLevel");
                Vector2 boss = Vector2.Zero;
                for (int y = 0; y < level.GetLength(0); y++)
                    for (int x = 0; x < level.GetLength(1); x++)
                        if (level[y, x] == 'K')
                            boss = new Vector2(x * 90, y * 90);

                Assert.True(run.PlayUntil(() => GameRun.Peek<object>("super") != null, 6000));
                Assert.True(GameRun.Peek<float>("bossLife") <= 0);
                Assert.True(run.PlayUntil(() => Game1.evolution == 1, 600, boss));
                Vector2 exit = GameRun.Peek<Vector2>("doorPosition");
                Assert.Equal(boss + new Vector2(2 * 90, 0), exit);
                string[] save = File.ReadAllLines(run.SavePath("autosave.txt"));
                Assert.Equal("1", save[Array.IndexOf(save, "Evolution") + 1]);

                Assert.True(run.PlayUntil(() => Game1.levelNumber == 6, 600));
            }
        }
    }
}
