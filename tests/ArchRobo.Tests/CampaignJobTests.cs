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
    }
}
