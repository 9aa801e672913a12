/*
 * Runs survival and battle from the main menu through the players screen into play and on to game
 * over. Every test taps the mode, marks pads ready and presses Start. It then zeroes a player's
 * spare lives through GameRun.Poke-style access and steers heroes frame by frame with FramesUntil
 * until the game state turns to gameOver. Finally it checks the small menu and the saved results.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace ArchRobo.Tests
{
    /// <summary>
    /// Survival and battle, from the main menu through the players screen.
    /// </summary>
    public class MultiplayerJobTests
    {
        [Fact]
        public void SurvivalSpawnsRobotsUntilEveryPlayerIsOutThenSavesHighScores()
        {
            using (GameRun run = new GameRun())
            {
                run.ToMainMenu();
                run.Select(run.Screen<Menu>(), 3);
                run.Tap("A");
                Assert.True(run.Showing<Survival>());
                run.Tap("A");
                Assert.True(run.Showing<PlayersDetect>());
                // Survival sets a negative level number, -1 here; the stage number picks the
                // high-score file, so "High Scores 1.txt" is checked at the end.
                Assert.Equal(-1, Game1.levelNumber);
                run.Tap("A");
                Assert.True(PlayersDetect.gamer1Ready);
                run.Tap("Start");
                Game1 play = run.Play;
                Assert.NotNull(play);
                Assert.Equal(Game1.GameMode.survival, Game1.gameMode);
                Assert.Equal(21, GameRun.Peek<int>("levelWidth"));

                // Robots are only spawned after play begins, so up to 1200 frames are allowed for
                // the first to appear.
                Assert.True(run.FramesUntil(() => GameRun.Robots().Count > 0, 1200));
                // With player 1's spare lives at zero, the next death ends survival.
                GameRun.Peek<int[]>("liveses")[0] = 0;
                Assert.True(run.FramesUntil(() =>
                {
                    // Each frame, Chase is handed player 1's position until the game is over.
                    run.Chase(GameRun.Peek<Vector2[]>("heroPositions")[0]);
                    return Game1.gameState == Game1.GameState.gameOver;
                }, 3000));
                // The stick is released before checking the menu so no leftover input moves
                // through the small menu.
                run.Stick("Left", Vector2.Zero);
                run.Frames(2);
                Assert.True(run.Showing<SmallMenu>());
                Assert.True(File.Exists(run.SavePath("High Scores 1.txt")));
            }
        }

        [Fact]
        public void BattleIsFoughtUntilOnePlayerStandsAndNamesTheWinner()
        {
            using (GameRun run = new GameRun())
            {
                Guide.SimulateTrialMode = false;
                run.ToMainMenu();
                // A second pad is plugged in and given frames to be seen before Battle, which
                // needs two active controllers.
                run.Pad("plug 2");
                run.Frames(3);
                run.Select(run.Screen<Menu>(), 4);
                run.Tap("A");
                Assert.True(run.Showing<Battle>());
                run.Tap("A");
                // Battle's arena is level -21.
                Assert.Equal(-21, Game1.levelNumber);
                run.Tap("A", 1);
                run.Tap("A", 2);
                run.Tap("Start");
                Assert.NotNull(run.Play);
                Assert.Equal(Game1.GameMode.battle, Game1.gameMode);
                Assert.Equal(2, Game1.activeControllers.Count);

                // Player 2 has no spare lives left, so one hit on that hero decides the match.
                GameRun.Peek<int[]>("liveses")[1] = 0;
                Assert.True(run.FramesUntil(() =>
                {
                    Vector2[] heroes = GameRun.Peek<Vector2[]>("heroPositions");
                    // Player 1's right stick aims along the vector from hero 1 to hero 2, so the
                    // shots head at player 2 each frame.
                    run.Stick("Right", heroes[1] - heroes[0]);
                    return Game1.gameState == Game1.GameState.gameOver;
                }, 2400));
                run.Stick("Right", Vector2.Zero);
                run.Frames(2);
                // The message names player 1, the one still standing.
                Assert.Equal(PlayersDetect.gamer1Name + " WINS!", Game1.gameEndMessage);
                Assert.True(run.Showing<SmallMenu>());

                // Both pads choose MENU in the same frame: it is done once.
                run.Select(run.Screen<SmallMenu>(), 2);
                run.Pad("press 1 A");
                run.Pad("press 2 A");
                run.Frames(3);
                Assert.True(run.Showing<Menu>());
                Assert.Null(run.Play);
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
