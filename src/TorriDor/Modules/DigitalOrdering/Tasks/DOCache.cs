/*
 * Persists the current DOEngine as a single cached object under the fixed name do_menu_file, using
 * the base Cache's CryptoSaveObject, CryptoLoadObject and DeleteFile helpers.
 */
using System.IO;
using RestSharp;
using BackendLibrary.CacheFolder;
using BackendLibrary.Backend.EngineFolder;

namespace TorriDor.Modules.DigitalOrdering.Tasks
{
    public class DOCache: Cache
    {
        public const string MenuFileName = "do_menu_file";

        /// <summary>
        /// Saves menu.
        /// </summary>
        public static void SaveMenu()
        {
            // FileMode.Create replaces any earlier file, so each save overwrites the previous
            // snapshot.
            CryptoSaveObject(MenuFileName, Engine.Instance.DOEngine, FileMode.Create);
        }

        /// <summary>
        /// Load menu.
        /// </summary>
        public static void LoadMenu()
        {
            object menu = CryptoLoadObject(MenuFileName, typeof(DOEngine));
            // If the loaded object is not a DOEngine, the as cast sets the engine's DOEngine to
            // null.
            Engine.Instance.DOEngine = menu as DOEngine;
        }

        /// <summary>
        /// Deletes menu.
        /// </summary>
        public static void DeleteMenu()
        {
            DeleteFile(MenuFileName);
        }
    }
}
