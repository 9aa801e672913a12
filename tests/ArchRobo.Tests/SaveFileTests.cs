/*
 * Round-trips each save format through the folder from TestStorage.Fresh. Game1.Save is checked
 * against ControllerDetect.ReadLevel, SaveHighScores against ReadHighScores, and
 * Options.saveOptions against loadOptions. Static fields are set, written, overwritten with other
 * values, then read back. A final test shows ReadLevel's partial reads on a bad value and on a
 * missing file.
 */
using System.IO;
using Xunit;

namespace ArchRobo.Tests
{
    public class SaveFileTests
    {
        [Fact]
        public void ProgressWrittenBySaveIsReadBackByReadLevel()
        {
            string folder = TestStorage.Fresh();
            Game1.highScores = new int[Game1.totalLevels];
            Game1.highScores[0] = 1200;
            Game1.highScores[8] = 340;
            Game1.maxLevel = 9;
            Game1.evolution = 2;
            Game1.extraLives = true;
            Game1.powerUps.Clear();
            Game1.powerUps.Add(Game1.PowerUps.normal);
            Game1.powerUps.Add(Game1.PowerUps.spread);
            Game1.powerUps.Add(Game1.PowerUps.laser);
            // Writes high scores, maxLevel, evolution, extra lives and the power-up list into slot
            // 2.
            Game1.Save("2.txt");
            Assert.True(File.Exists(Path.Combine(folder, "2.txt")));

            // Every field is overwritten before reading, so each assert below can only pass if the
            // file restored it.
            Game1.highScores = new int[Game1.totalLevels];
            Game1.maxLevel = 1;
            Game1.evolution = 0;
            Game1.extraLives = false;
            Game1.powerUps.Clear();
            Assert.True(ControllerDetect.ReadLevel("2.txt"));

            Assert.Equal(9, Game1.maxLevel);
            // Reading a slot also sets levelNumber to the saved maxLevel, 9 here.
            Assert.Equal(9, Game1.levelNumber);
            Assert.Equal(2, Game1.evolution);
            Assert.True(Game1.extraLives);
            Assert.Equal(new[] { Game1.PowerUps.normal, Game1.PowerUps.spread, Game1.PowerUps.laser }, Game1.powerUps);
            Assert.Equal(1200, Game1.highScores[0]);
            Assert.Equal(340, Game1.highScores[8]);
        }

        [Fact]
        public void CampaignScoreWrittenBySaveHighScoresIsReadBack()
        {
            TestStorage.Fresh();
            ControllerDetect.highScores.Clear();
            // With levelNumber 4 the campaign score is the sum of the level scores, 500 + 250 =
            // 750, saved as one entry.
            Game1.levelNumber = 4;
            Game1.highScores = new int[Game1.totalLevels];
            Game1.highScores[0] = 500;
            Game1.highScores[3] = 250;
            Game1.SaveHighScores();

            ControllerDetect.highScores.Clear();
            Assert.True(ControllerDetect.ReadHighScores("CampaignScores.txt"));
            Assert.Single(ControllerDetect.highScores);
            Assert.Equal(750, ControllerDetect.highScores[0].score);
        }

        [Fact]
        public void OptionsWrittenBySaveOptionsAreReadBackByLoadOptions()
        {
            TestStorage.Fresh();
            Options.soundEffects = false;
            Options.music = true;
            Options.effectsVolume = 3;
            Options.musicVolume = 7;
            Options.saveOptions();

            Options.soundEffects = true;
            Options.music = false;
            Options.effectsVolume = 10;
            Options.musicVolume = 10;
            Options.loadOptions();

            Assert.False(Options.soundEffects);
            Assert.True(Options.music);
            Assert.Equal(3, Options.effectsVolume);
            Assert.Equal(7, Options.musicVolume);
        }

        [Fact]
        public void ReadLevelSkipsTheDateAndStopsAtABadValue()
        {
            string folder = TestStorage.Fresh();
            Game1.highScores = new int[Game1.totalLevels];
            Game1.evolution = 0;
            Game1.maxLevel = 1;
            // Keys and values alternate; the date value is skipped, Evolution applies, and the
            // unreadable MaxLevel stops the read.
            File.WriteAllLines(Path.Combine(folder, "3.txt"), new[] { "Date", "12/14/2026 13:00:00", "Evolution", "2", "MaxLevel", "seven", "HighScores", "100" });
            Assert.False(ControllerDetect.ReadLevel("3.txt"));
            Assert.Equal(2, Game1.evolution);
            // MaxLevel keeps its old 1 and HighScores, after the bad value, is never read.
            Assert.Equal(1, Game1.maxLevel);
            Assert.Equal(0, Game1.highScores[0]);

            Game1.powerUps.Add(Game1.PowerUps.mine);
            // A slot file that does not exist returns false and leaves the power-up list as it
            // was.
            Assert.False(ControllerDetect.ReadLevel("4.txt"));
            Assert.Contains(Game1.PowerUps.mine, Game1.powerUps);
        }
    }
}
