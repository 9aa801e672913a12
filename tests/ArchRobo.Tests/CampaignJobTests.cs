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
                // With no autosave laid, the A after reaching the menu is expected to start level
                // one, which holds two robots.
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
                // Stick normalises (1, 0) and sends Y negated, so this is full right with no
                // vertical part.
                run.Stick("Left", new Vector2(1, 0));
                run.Frames(10);
                run.Stick("Left", Vector2.Zero);
                Assert.True(GameRun.Hero.X > start.X + 50);

                // PlayUntil aims at and circles the nearest robot each frame, then walks to
                // doorPosition once none are left; up to 4000 frames.
                Assert.True(run.PlayUntil(() => Game1.levelNumber == 2, 4000));
                Assert.True(Game1.highScores[0] > 0);
                Assert.Equal(2, Game1.maxLevel);
                string[] save = File.ReadAllLines(run.SavePath("autosave.txt"));
                // The autosave alternates key and value lines, as Progress writes them, so the
                // value is the line after its key.
                Assert.Equal("2", save[Array.IndexOf(save, "MaxLevel") + 1]);
                // The same Game1 component is expected to carry on into level two rather than be
                // replaced.
                Assert.Same(play, run.Play);
                Assert.Equal(3, GameRun.Robots().Count);
            }
        }

        [Fact]
        public void ShouldersCycleWeaponsAndFaceButtonsFireSpecials()
        {
            // An autosave at level 3, evolution 3 and power-ups "1 2 3 4", so the shoulders have
            // weapons to cycle through.
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 3, 3, "1 2 3 4")))
            {
                run.Continue();
                Assert.Equal(Game1.PowerUps.normal, Game1.powerUps[Game1.currentPower]);

                // Tap holds the button for three frames and releases for three, so one tap is
                // expected to step the weapon once.
                run.Tap("RightShoulder");
                Assert.Equal(Game1.PowerUps.spread, Game1.powerUps[Game1.currentPower]);
                // Shots are counted before and after one frame of firing; the spread is expected
                // to add five.
                int shots = GameRun.Peek<System.Collections.ICollection>("heroWeapons").Count;
                run.Stick("Right", new Vector2(1, 0));
                run.Frames(1);
                run.Stick("Right", Vector2.Zero);
                Assert.Equal(shots + 5, GameRun.Peek<System.Collections.ICollection>("heroWeapons").Count);

                run.Tap("RightShoulder");
                Assert.Equal(Game1.PowerUps.mine, Game1.powerUps[Game1.currentPower]);
                // Screen-space down: Stick sends Y as -1, and Pads negates it again for SDL, whose
                // Y axis points down.
                run.Stick("Right", new Vector2(0, 1));
                run.Frames(1);
                run.Stick("Right", Vector2.Zero);
                Assert.Single(GameRun.Peek<System.Collections.ICollection>("mines"));

                // The juggernaut is skipped by the shoulders; the laser sword follows the mine.
                run.Tap("RightShoulder");
                Assert.Equal(Game1.PowerUps.laser, Game1.powerUps[Game1.currentPower]);
                run.Stick("Right", new Vector2(-1, 0));
                // Two frames here, one more than the other weapons, before the laser pointer is
                // checked.
                run.Frames(2);
                Assert.True(GameRun.Peek<bool>("laserPointer"));
                run.Stick("Right", Vector2.Zero);
                // Stepping back from the laser lands on the mine, so the juggernaut is skipped in
                // both directions.
                run.Tap("LeftShoulder");
                Assert.Equal(Game1.PowerUps.mine, Game1.powerUps[Game1.currentPower]);

                run.Tap("Y");
                run.Tap("B");
                run.Tap("X");
                run.Tap("A");
                // After the four face-button taps the test expects six slows, bombs and shields
                // and one juggernaut.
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
                // At most 600 frames, stopping once the hero is ten 90-pixel cells across, X 900.
                for (int i = 0; i < 600 && GameRun.Hero.X < 10 * 90; i++)
                {
                    if (Game1.gameMessage && run.Showing<SmallMenu>())
                    {
                        messageSeen = true;
                        // The left stick is centred so the hero stands still while the six frames
                        // of the tap dismiss the message.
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
                // Extra lives are expected to add two to the lives counted before the walk.
                Assert.Equal(lives + 2, GameRun.Peek<int>("lives"));
                Assert.Contains("PowerUps", File.ReadAllLines(run.SavePath("autosave.txt")));
            }
        }

        [Fact]
        public void BossFightDropsSuperThatEvolvesHeroAndOpensExit()
        {
            // Level 5 with extra lives, so deaths in the boss fight are less likely to end the
            // run.
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 5, extraLives: true)))
            {
                run.Continue();
                Assert.Equal(5, Game1.levelNumber);
                Assert.Equal(100f, GameRun.Peek<float>("maxBossLife"));
                // Cell gives the top-left pixel of the last 'K' in the grid; PlayUntil walks there
                // once the robots are gone.
                Vector2 boss = GameRun.Cell('K');

                Assert.True(run.PlayUntil(() => GameRun.Peek<object>("super") != null, 6000));
                Assert.True(GameRun.Peek<float>("bossLife") <= 0);
                // After the boss falls no robots remain, so PlayFrame walks to the boss's cell,
                // where the super is expected to be picked up.
                Assert.True(run.PlayUntil(() => Game1.evolution == 1, 600, boss));
                Vector2 exit = GameRun.Peek<Vector2>("doorPosition");
                // The exit is expected two cells, 180 pixels, right of the boss's cell.
                Assert.Equal(boss + new Vector2(2 * 90, 0), exit);
                string[] save = File.ReadAllLines(run.SavePath("autosave.txt"));
                Assert.Equal("1", save[Array.IndexOf(save, "Evolution") + 1]);

                // Without walkTo, PlayFrame walks to the door opened above.
                Assert.True(run.PlayUntil(() => Game1.levelNumber == 6, 600));
            }
        }

        [Fact]
        public void HeroHitRespawnsAtTheStartAndLastLifeEndsInGameOver()
        {
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 2)))
            {
                Game1 play = run.Continue();
                Vector2 start = GameRun.Hero;
                Assert.Equal(4, GameRun.Peek<int>("lives"));

                // Away from the start, then into a robot.
                run.Stick("Left", new Vector2(0, 1));
                run.Frames(30);
                // Chase re-aims the left stick at the nearest robot each frame with the right
                // stick centred, so the hero walks in without firing.
                Assert.True(run.FramesUntil(() => { run.Chase(); return Game1.gameState == Game1.GameState.dying; }, 1200));
                run.Stick("Left", Vector2.Zero);
                Assert.True(Vector2.Distance(start, GameRun.Hero) > 100);
                Assert.Equal(3, GameRun.Peek<int>("lives"));
                // After a hit the state is expected to go dying, backToMain with immunity, then
                // playing at the start.
                Assert.True(run.FramesUntil(() => Game1.gameState == Game1.GameState.backToMain, 300));
                Assert.True(GameRun.Peek<bool>("immune"));
                Assert.True(run.FramesUntil(() => Game1.gameState == Game1.GameState.playing, 300));
                Assert.Equal(start, GameRun.Hero);

                // With no lives left, the next hit is expected to end the game.
                GameRun.Poke("lives", 0);
                Assert.True(run.FramesUntil(() => { run.Chase(); return Game1.gameState == Game1.GameState.gameOver; }, 1800));
                run.Stick("Left", Vector2.Zero);
                run.Frames(2);
                Assert.True(run.Showing<SmallMenu>());
                Assert.False(play.Enabled);
                // Game over is expected to write the campaign scores file.
                Assert.True(File.Exists(run.SavePath("CampaignScores.txt")));

                // RETRY starts the level again with full lives.
                run.Tap("A");
                Assert.True(play.Enabled);
                Assert.Equal(Game1.GameState.playing, Game1.gameState);
                Assert.Equal(4, GameRun.Peek<int>("lives"));
                Assert.Equal(start, GameRun.Hero);
            }
        }

        [Fact]
        public void PauseMenuContinuesShowsHelpPausesOnUnplugAndReturnsToMenu()
        {
            // The pause tests start on level 2.
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 2)))
            {
                Game1 play = run.Continue();

                // Start held over several frames pauses once and stays paused, and an A held from
                // play does not choose anything.
                run.Pad("press 1 A");
                run.Pad("press 1 Start");
                run.Frames(6);
                run.Pad("release 1 Start");
                run.Frames(2);
                Assert.True(run.Showing<SmallMenu>());
                Assert.Equal(Game1.GameState.paused, Game1.gameState);
                Assert.False(play.Enabled);
                // Releasing A while paused must leave the menu up: the A held since play is not
                // taken as a choice.
                run.Pad("release 1 A");
                run.Frames(2);
                Assert.True(run.Showing<SmallMenu>());

                run.Tap("A");
                Assert.False(run.Showing<SmallMenu>());
                Assert.True(play.Enabled);
                Assert.Equal(Game1.GameState.playing, Game1.gameState);

                run.Tap("Start");
                // A stick held down moves the cursor once.
                run.Pad("stick 1 Left 0 -1");
                run.Frames(6);
                run.Pad("stick 1 Left 0 0");
                run.Frames(2);
                Assert.Equal(2, GameRun.Field<int>(run.Screen<SmallMenu>(), "selected"));
                run.Move(0, -1);
                run.Tap("A");
                Assert.True(run.Showing<Help>());
                // Help hides the game behind it; B brings the pause menu and the game back.
                Assert.False(play.Visible);
                run.Tap("B");
                Assert.True(run.Showing<SmallMenu>());
                Assert.True(play.Visible);
                run.Tap("A");
                Assert.True(play.Enabled);

                run.Pad("unplug 1");
                // Frame pumps SDL's events first, so the unplug reaches MonoGame within these
                // frames and is expected to pause.
                run.Frames(3);
                Assert.True(run.Showing<SmallMenu>());
                Assert.Equal(Game1.GameState.paused, Game1.gameState);
                run.Pad("plug 1");
                run.Frames(3);
                // One step down and A quits to the main menu, removing the Game1 component.
                run.Move(0, -1);
                run.Tap("A");
                Assert.True(run.Showing<Menu>());
                Assert.Null(run.Play);
            }
        }

        [Fact]
        public void ContinueResumesAtSavedLevelButTrialStopsAtSix()
        {
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 4)))
            {
                run.Continue();
                Assert.Equal(4, Game1.levelNumber);
            }
            // A second run, whose constructor resets the statics; a saved level past the trial
            // limit is expected to resume at trialMaxLevel.
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 9)))
            {
                run.Continue();
                Assert.Equal(Game1.trialMaxLevel, Game1.levelNumber);
            }
        }

        [Fact]
        public void TrialEndsAfterLevelSixAndBuyingLeavesItATrial()
        {
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 6, extraLives: true)))
            {
                Game1 play = run.Continue();
                // Finishing level six in trial mode is expected to stop play behind the unlock
                // menu.
                Assert.True(run.PlayUntil(() => run.Showing<SmallUnlockMenu>(), 4000));
                Assert.False(play.Enabled);
                run.Frames(2);

                // Buy: the first press signs a profile in, the second opens the marketplace stand-in.
                run.Tap("A");
                Assert.NotNull(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerIndex.One]);
                run.Tap("A");
                Assert.True(Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode);
                Assert.True(run.Showing<SmallUnlockMenu>());

                // One step down and A leaves for the main menu.
                run.Move(0, -1);
                run.Tap("A");
                Assert.True(run.Showing<Menu>());
                Assert.Null(run.Play);
            }
        }

        [Fact]
        public void LeavingLevelTwentyEightRunsCreditsFadeToFinalScreen()
        {
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 28, extraLives: true)))
            {
                // Trial mode off so level 28 is playable; the next GameRun sets it back on as well
                // as the last line here.
                Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = false;
                Game1 play = run.Continue();
                Assert.Equal(28, Game1.levelNumber);
                // One hit is enough here; the boss fight itself has its own test.
                GameRun.Poke("bossLife", 1f);
                Vector2 boss = GameRun.Cell('Y');

                Assert.True(run.PlayUntil(() => GameRun.Peek<object>("super") != null, 3000));
                // Walking to the 'Y' cell picks the super up, which is expected to empty the
                // field.
                Assert.True(run.PlayUntil(() => GameRun.Peek<object>("super") == null, 600, boss));
                Assert.True(run.PlayUntil(() => Game1.gameState == Game1.GameState.fadingOut, 600));
                // Leaving level 28 is expected to record 29 as the level reached.
                Assert.Equal(29, Game1.maxLevel);
                Assert.True(File.Exists(run.SavePath("CampaignScores.txt")));
                Assert.True(run.FramesUntil(() => run.Showing<FinalScreen>(), 900));
                // Once the final screen shows, the Game1 component is expected to be gone from
                // Components.
                Assert.DoesNotContain(play, run.Game.Components);
                Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = true;
            }
        }
    }
}
