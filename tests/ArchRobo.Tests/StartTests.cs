using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace ArchRobo.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsToTitleScreenWithStorageOptionsAndMenuMusic()
        {
            using (GameRun run = new GameRun(() =>
            {
                Directory.CreateDirectory(Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), "SavedGames", "ArchRobo"));
                File.WriteAllLines(Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), "SavedGames", "ArchRobo", "options.txt"), new[] { "1", "1", "4", "6" });
            }))
            {
                run.Frames(3);
                Assert.True(run.Showing<ControllerDetect>());
                Assert.NotNull(ScreenManager.StorageDevice);
                Assert.Equal(6, Options.musicVolume);
                Assert.Equal(4, Options.effectsVolume);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.False(run.Showing<Menu>());

                run.ToMainMenu();
                Assert.False(run.Showing<ControllerDetect>());
                Assert.Equal(PlayerIndex.One, Game1.player);
            }
        }
    }
}
