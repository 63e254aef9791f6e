/*
 * Persists one cached object per module through the Cache crypto helpers, under a file name each
 * subclass supplies. The object is loaded during construction, and Load, Save and Delete all work
 * on that same file.
 */
namespace TorriDor
{
    using BackendLibrary.CacheFolder;
    using System.IO;

    /// <summary>
    ///  Base Module.
    /// </summary>
    public abstract class BaseModule<T> : IModule
    {       
        public abstract string CachedDataFileName { get; }

        /// <summary>
        /// Cache data for this module.
        /// </summary>
        public T CachedData { get; internal set; }

        internal BaseModule()
        {
            // This runs before any subclass constructor body, so CachedDataFileName must not
            // depend on subclass fields set there.
            this.Load();
        }

        public void Load()
        {
            this.CachedData = (T) Cache.CryptoLoadObject(this.CachedDataFileName, typeof (T));
        }

        public void Save()
        {
            Cache.CryptoSaveObject(this.CachedDataFileName, this.CachedData, FileMode.Create);
        }

        public void Delete()
        {
            Cache.DeleteFile(this.CachedDataFileName);
        }

        public abstract void Dispose();
    }
}
