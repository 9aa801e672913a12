/*
 * Checks the rules the game's jobs rest on, mostly through a started level whose fields are set
 * directly. Covered are the exit opening only once all robots are dead, a death with one spare
 * life not being the last, how a survival score table is trimmed and filed, and which color array
 * a boss is hit on.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace ArchRobo.Tests
{
    /// <summary>
    /// The rules the jobs rest on: when a level is won, when a death is the last, how the score
    /// tables are kept, and whose pixels a boss is hit on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ExitTakesTheHeroOnOnlyOnceEveryRobotIsDead()
        {
            using (GameRun run = new GameRun())
            {
                // With maxLevel already 2, finishing level 1 reaches nothing new.
                Game1.maxLevel = 2;
                run.ToMainMenu();
                run.StartLevel(1);
                Vector2 exit = GameRun.Peek<Vector2>("doorPosition");
                // Placing the hero on the door while robots remain must leave play, level and save
                // files untouched for five frames.
                GameRun.Poke("heroPosition", exit);
                run.Frames(5);
                Assert.Equal(Game1.GameState.playing, Game1.gameState);
                Assert.Equal(1, Game1.levelNumber);
                Assert.False(File.Exists(run.SavePath("autosave.txt")));

                // Counting every robot as killed is what opens the exit; the hero is still on the
                // door, so the transition follows within five frames.
                GameRun.Poke("enemiesKilled", GameRun.Peek<int>("totalEnemies"));
                Assert.True(run.FramesUntil(() => Game1.gameState == Game1.GameState.transition, 5));
                // Level 2 was reached before and no better score was made: nothing is saved.
                Assert.True(run.FramesUntil(() => Game1.levelNumber == 2, 120));
                Assert.False(File.Exists(run.SavePath("autosave.txt")));
            }
        }

        [Fact]
        public void LastSpareLifeStillRespawnsAndOnlyTheNextDeathEndsTheGame()
        {
            using (GameRun run = new GameRun())
            {
                Game1.maxLevel = 2;
                run.ToMainMenu();
                run.StartLevel(1);
                GameRun.Poke("lives", 1);
                // One spare life is left; Chase runs until the hero is dying.
                Assert.True(run.FramesUntil(() => { run.Chase(); return Game1.gameState == Game1.GameState.dying; }, 1200));
                // Once dying ends, the last spare life has been spent on a respawn: lives read 0,
                // the game is not over and no campaign score has been written.
                Assert.True(run.FramesUntil(() => Game1.gameState != Game1.GameState.dying, 600));
                Assert.Equal(0, GameRun.Peek<int>("lives"));
                Assert.NotEqual(Game1.GameState.gameOver, Game1.gameState);
                Assert.False(File.Exists(run.SavePath("CampaignScores.txt")));
            }
        }

        [Fact]
        public void HighScoreTablesKeepTheTwentyBestAndEachSurvivalStageItsOwnFile()
        {
            using (GameRun run = new GameRun(folder =>
                File.WriteAllLines(Path.Combine(folder, "High Scores 2.txt"), Enumerable.Range(1, 20).SelectMany(i => new[] { "P" + i, (i * 10).ToString() }))))
            {
                // The existing table is read into ControllerDetect.highScores first, since saving
                // works from that list.
                Assert.True(ControllerDetect.ReadHighScores("High Scores 2.txt"));
                // Stage -2 writes "High Scores 2.txt"; the file for stage 1 must not appear.
                Game1.levelNumber = -2;
                GameRun.Poke("playersLabel", "New");
                GameRun.Poke("score", 55);
                Game1.SaveHighScores();

                string[] lines = File.ReadAllLines(run.SavePath("High Scores 2.txt"));
                // Adding 55 keeps 20 name-and-score pairs: the lowest, 10, drops out.
                Assert.Equal(40, lines.Length);
                Assert.DoesNotContain("10", lines);
                Assert.Contains("55", lines);
                Assert.False(File.Exists(run.SavePath("High Scores 1.txt")));
            }
        }

        [Fact]
        public void BossOneIsHitOnItsOwnBluePixels()
        {
            using (GameRun run = new GameRun())
            {
                run.ToMainMenu();
                run.StartLevel(10);
                object boss = GameRun.Peek<System.Collections.IEnumerable>("bosses1").Cast<object>().Single();
                // Assert.Same compares references, so the boss must hold the very blueColor array,
                // not a copy with equal colors.
                Assert.Same(GameRun.Peek<Color[]>("blueColor"), GameRun.Field<Color[]>(boss, "collisionColor"));
            }
        }
    }
}
