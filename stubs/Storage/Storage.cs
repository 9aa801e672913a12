// REPLACEMENT for XNA 3.1's Microsoft.Xna.Framework.Storage, which MonoGame does not have and
// no registry serves: the one storage device is the user's home folder, and a container is the
// folder ~/SavedGames/<container name> (XNA used Documents/SavedGames/<title>/<container>).
// The selector calls that hand out the device live on Guide (GamerServices stand-in).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        /// <summary>
        /// The home folder is always there.
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Opens the named container, creating its folder when it is new.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string path = System.IO.Path.Combine(home, "SavedGames", titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        string path;

        internal StorageContainer(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The container's folder; the game reads and writes its files there itself.
        /// </summary>
        public string Path
        {
            get { return path; }
        }

        /// <summary>
        /// The game's own folder, where Content/ lies.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        public void Dispose()
        {
        }
    }
}
