/*
 * Starts the game with an options file and an autosave in storage. It checks the title screen, the
 * storage device, the volumes read from options.txt and the playing menu music. Then it moves to
 * the main menu and checks that player one and the autosave progress are applied.
 */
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
            using (GameRun run = new GameRun(folder =>
            {
                // options.txt lines are sound flag, music flag, effects volume and music volume.
                File.WriteAllLines(Path.Combine(folder, "options.txt"), new[] { "1", "1", "4", "6" });
                File.WriteAllLines(Path.Combine(folder, "autosave.txt"), new[] { "MaxLevel", "4", "Evolution", "1" });
            }))
            {
                // Three frames leave the game on the title screen, not yet on the main menu.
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
                Assert.Equal(4, Game1.maxLevel);
                Assert.Equal(1, Game1.evolution);
            }
        }
    }
}
