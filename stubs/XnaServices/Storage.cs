// Stand-in for XNA's Microsoft.Xna.Framework.Storage, the Xbox storage device that MonoGame lacks.
// The one device is always connected, and a title's container is a real folder named after the
// title under the user's local application data.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(titleName);
        }
    }

    public class StorageContainer : IDisposable
    {
        private readonly string path;

        internal StorageContainer(string titleName)
        {
            path = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                titleName);
            Directory.CreateDirectory(path);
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
