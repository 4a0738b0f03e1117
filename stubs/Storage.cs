// Stand-in for XNA's Microsoft.Xna.Framework.Storage: one connected storage device backed by a
// real folder under the user's local application data folder (XDG_DATA_HOME on Linux).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The local storage device.
    /// </summary>
    public sealed class StorageDevice
    {
        internal static readonly StorageDevice Local = new StorageDevice();

        /// <summary>
        /// Raised when a device is added or removed; the one local device never changes.
        /// </summary>
#pragma warning disable 67
        public static event EventHandler<EventArgs> DeviceChanged;
#pragma warning restore 67

        StorageDevice()
        {
        }

        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Opens (creating it when needed) the container folder SavedGames/titleName.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            string path = System.IO.Path.Combine(root, "SavedGames", titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    /// <summary>
    /// A folder of saved files on the storage device.
    /// </summary>
    public sealed class StorageContainer : IDisposable
    {
        readonly string path;

        internal StorageContainer(string path)
        {
            this.path = path;
        }

        public string Path
        {
            get { return path; }
        }

        public void Dispose()
        {
        }
    }
}
