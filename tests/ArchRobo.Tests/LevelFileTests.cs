/*
 * Loads every campaign level in turn inside one GameRun and checks the grid each produces. The
 * hero's pixel position must land on an 'A' cell. A boss level must hold exactly one robot in its
 * named list. Every other level needs at least two robots and a '5' cell under the door. Each
 * level's component is removed before the next starts.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace ArchRobo.Tests
{
    public class LevelFileTests
    {
        // Boss levels and the list that must hold their one robot.
        static readonly Dictionary<int, string> bossList = new Dictionary<int, string>
        {
            { 5, "starFiringRobos" }, { 10, "bosses1" }, { 15, "bosses2" }, { 20, "speedyRobos" }, { 28, "bosses3" }
        };

        /// <summary>
        /// Pixel size of one grid cell, used to turn positions into indices: a hero at (270, 180)
        /// reads row 180/90 = 2, column 270/90 = 3.
        /// </summary>
        const int Brick = 90;

        [Fact]
        public void EveryCampaignLevelLoadsWithHeroExitOrBossAndRobots()
        {
            using (GameRun run = new GameRun())
            {
                for (int n = 1; n <= Game1.totalLevels; n++)
                {
                    Game1.levelNumber = n;
                    // The grid is cleared first, so the NotNull check below fails unless
                    // StartLevel filled it again for this level.
                    GameRun.Poke("theLevel", null);
                    Game1 g = run.StartLevel(n);
                    char[,] level = GameRun.Peek<char[,]>("theLevel");
                    Assert.NotNull(level);
                    Vector2 hero = GameRun.Peek<Vector2>("heroPosition");
                    Assert.Equal('A', level[(int)hero.Y / Brick, (int)hero.X / Brick]);
                    int robots = GameRun.Peek<int>("totalEnemies");
                    if (bossList.ContainsKey(n))
                    {
                        Assert.Equal(1, robots);
                        Assert.Single(GameRun.Peek<System.Collections.IEnumerable>(bossList[n]));
                        Assert.Equal(128, GameRun.RoboWidth);
                    }
                    else
                    {
                        Assert.True(robots >= 2, "level " + n + " has " + robots + " robots");
                        Vector2 exit = GameRun.Peek<Vector2>("doorPosition");
                        Assert.Equal('5', level[(int)exit.Y / Brick, (int)exit.X / Brick]);
                    }
                    run.Game.Components.Remove(g);
                }
            }
        }
    }
}
