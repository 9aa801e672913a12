using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using ArchRobo;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ArchRobo.Tests
{
    /// <summary>
    /// Gives each test an empty home folder (the storage replacement keeps saves under it) and
    /// chooses the storage device the way the game's screens do.
    /// </summary>
    static class TestStorage
    {
        internal static string Fresh()
        {
            string home = Path.Combine(Path.GetTempPath(), "archrobo-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("HOME", home);
            Guide.BeginShowStorageDeviceSelector(result => ScreenManager.StorageDevice = Guide.EndShowStorageDeviceSelector(result), null);
            string folder = Path.Combine(home, "SavedGames", "ArchRobo");
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
