/*
 * Drives each title-screen job through GameRun with taps and stick moves on pad 1, then checks the
 * screen shown, the static game state and the files left in the run's save folder. A test that
 * needs files at start writes them in the GameRun setup callback before the game reads storage.
 * Tests that switch Guide.SimulateTrialMode off set it back to true on their last line.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace ArchRobo.Tests
{
    /// <summary>
    /// The menu jobs, driven with pad 1 from the title screen.
    /// </summary>
    public class MenuJobTests
    {
        [Fact]
        public void HighScoresShowsCampaignAndSurvivalTablesFromTheirFiles()
        {
            using (GameRun run = new GameRun(folder =>
            {
                // Names and scores alternate line by line; Bob's 900 must come out above Ann's
                // 300, so the table is shown by score, highest first.
                File.WriteAllLines(Path.Combine(folder, "CampaignScores.txt"), new[] { "Ann", "300", "Bob", "900" });
                File.WriteAllLines(Path.Combine(folder, "High Scores 1.txt"), new[] { "P1", "50" });
            }))
            {
                run.ToMenu2();
                run.Tap("A");
                HighScores scores = run.Screen<HighScores>();
                Assert.True(run.Showing<HighScores>());
                // The first A on the high-scores screen fills displayString with the campaign
                // table read from CampaignScores.txt.
                run.Tap("A");
                Assert.StartsWith("1. Bob 900\n2. Ann 300", GameRun.Field<string>(scores, "displayString"));
                // Moving right switches to the survival table, which is read from "High Scores
                // 1.txt".
                run.Move(1, 0);
                run.Tap("A");
                Assert.Equal("1. P1 50\n", GameRun.Field<string>(scores, "displayString"));
                run.Tap("B");
                Assert.True(run.Showing<Menu2>());
            }
        }

        [Fact]
        public void OptionsChangeSoundAndMusicAndAreWrittenOnB()
        {
            using (GameRun run = new GameRun())
            {
                Menu2 menu2 = run.ToMenu2();
                // Entry 6 on Menu2 opens Options.
                run.Select(menu2, 6);
                run.Tap("A");
                Assert.True(run.Showing<Options>());
                // On the first row, A turns sound effects off; one row down, A turns music off and
                // also stops the media player.
                run.Tap("A");
                Assert.False(Options.soundEffects);
                run.Move(0, -1);
                run.Tap("A");
                Assert.False(Options.music);
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                // These moves lower the two volumes before B writes the file.
                run.Move(0, -1);
                run.Move(-1, 0);
                run.Move(0, -1);
                run.Move(-1, 0);
                run.Move(-1, 0);
                run.Tap("B");
                Assert.True(run.Showing<Menu2>());
                // The lines are sound flag, music flag, effects volume and music volume, the same
                // order StartTests reads, so both flags are saved as 0 and the volumes as 9 and 8.
                Assert.Equal(new[] { "0", "0", "9", "8" }, File.ReadAllLines(run.SavePath("options.txt")));
            }
        }

        [Fact]
        public void SaveWritesTheSlotAndAsksBeforeOverwriting()
        {
            // The setup writes progress up to level 3, which becomes Game1.maxLevel when the game
            // starts.
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 3)))
            {
                // Trial mode is off for this test and is set back to true at the end.
                Guide.SimulateTrialMode = false;
                Menu2 menu2 = run.ToMenu2();
                run.Select(menu2, 3);
                run.Tap("A");
                Assert.True(run.Showing<SaveMenu>());
                run.Tap("A");
                // Two frames pass so the save file is on disk before it is read.
                run.Frames(2);
                string[] save = File.ReadAllLines(run.SavePath("1.txt"));
                // Each value in the save file sits on the line after its key, hence IndexOf plus
                // one.
                Assert.Equal("3", save[Array.IndexOf(save, "MaxLevel") + 1]);

                // Raising maxLevel and saving again into slot 1, which now exists, raises the
                // overwrite prompt; the second A confirms it and the file then holds 5.
                Game1.maxLevel = 5;
                run.Tap("A");
                Assert.True(GameRun.Field<bool>(run.Screen<SaveMenu>(), "overwrite"));
                run.Tap("A");
                run.Frames(2);
                save = File.ReadAllLines(run.SavePath("1.txt"));
                Assert.Equal("5", save[Array.IndexOf(save, "MaxLevel") + 1]);
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void LoadReadsTheSlotAndStartsItsLevel()
        {
            using (GameRun run = new GameRun(folder =>
            {
                GameRun.Progress(folder, 5, 1);
                // The progress is moved out of autosave.txt into slot 2, so nothing is loaded at
                // start and maxLevel stays at 1 until the slot is picked.
                File.Move(Path.Combine(folder, "autosave.txt"), Path.Combine(folder, "2.txt"));
            }))
            {
                Guide.SimulateTrialMode = false;
                Menu2 menu2 = run.ToMenu2();
                Assert.Equal(1, Game1.maxLevel);
                run.Select(menu2, 4);
                run.Tap("A");
                LoadMenu load = run.Screen<LoadMenu>();
                run.Select(load, 2);
                run.Tap("A");
                run.Frames(2);
                Assert.False(run.Showing<LoadMenu>());
                Assert.NotNull(run.Play);
                // Picking slot 2 closes the load menu, starts play and applies the slot's level 5
                // and evolution 1.
                Assert.Equal(5, Game1.levelNumber);
                Assert.Equal(1, Game1.evolution);
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void LoadLevelStartsAReachedLevelButNoneAfterSixInTrial()
        {
            // Progress reaches level 9, yet trial mode is left on, so the level list stops at
            // Game1.trialMaxLevel.
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 9)))
            {
                Menu2 menu2 = run.ToMenu2();
                run.Select(menu2, 5);
                run.Tap("A");
                LoadLevel loadLevel = run.Screen<LoadLevel>();
                Assert.True(run.Showing<LoadLevel>());
                // Up from level 1 wraps to the last level open in the trial.
                run.Move(0, 1);
                Assert.Equal(Game1.trialMaxLevel, GameRun.Field<int>(loadLevel, "selected"));
                // A second Up moves off the wrapped entry, and A then starts level 5.
                run.Move(0, 1);
                run.Tap("A");
                run.Frames(2);
                Assert.NotNull(run.Play);
                Assert.Equal(5, Game1.levelNumber);
            }
        }

        [Fact]
        public void MusicPlayerPlaysTheChosenTrack()
        {
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 29)))
            {
                Guide.SimulateTrialMode = false;
                Menu2 menu2 = run.ToMenu2();
                // Menu2 opens with entry 1 selected, so the first A opens the music tracks.
                Assert.Equal(1, GameRun.Field<int>(menu2, "selected"));
                run.Tap("A");
                MusicTracks tracks = run.Screen<MusicTracks>();
                Assert.True(run.Showing<MusicTracks>());
                // One step down selects the track whose song is held in the music2 field, and A
                // plays it.
                run.Move(0, -1);
                run.Tap("A");
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Same(GameRun.Field<Song>(tracks, "music2"), MediaPlayer.Queue.ActiveSong);
                run.Tap("B");
                Assert.True(run.Showing<Menu2>());
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void HelpCreditsAndSummaryShowAndBGoesBack()
        {
            using (GameRun run = new GameRun(folder => GameRun.Progress(folder, 29)))
            {
                run.ToMainMenu();
                // On the main menu, entry 6 opens Help and entry 5 opens Menu2.
                run.Select(run.Screen<Menu>(), 6);
                run.Tap("A");
                Assert.True(run.Showing<Help>());
                run.Tap("B");
                Assert.True(run.Showing<Menu>());

                run.Select(run.Screen<Menu>(), 5);
                run.Tap("A");
                Menu2 menu2 = run.Screen<Menu2>();
                run.Select(menu2, 7);
                run.Tap("A");
                Assert.True(run.Showing<Credits>());
                run.Tap("B");
                Assert.True(run.Showing<Menu2>());

                // Entry 8 on Menu2 shows the final screen, and B leads back from it too.
                run.Select(menu2, 8);
                run.Tap("A");
                Assert.True(run.Showing<FinalScreen>());
                run.Tap("B");
                Assert.True(run.Showing<Menu2>());
            }
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            using (GameRun run = new GameRun())
            {
                run.ToMainMenu();
                // Entry 8 on the main menu is Quit; Exiting must still be false until A is
                // pressed.
                run.Select(run.Screen<Menu>(), 8);
                Assert.False(run.Exiting);
                run.Tap("A");
                Assert.True(run.Exiting);
            }
        }
    }
}
