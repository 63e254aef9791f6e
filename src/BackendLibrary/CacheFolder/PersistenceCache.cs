/*
 * Saves and restores Engine.Instance.PersistenceFields as one encrypted file. Loading replaces the
 * engine's fields only when the file exists and holds a PersistenceFields object. In every other
 * case the current fields stay in place, and any read error is logged.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;

namespace BackendLibrary.CacheFolder
{
	/// <summary>
	/// Persistence fields (partner, server, selected city and language) that outlive the model
	/// </summary>
	public static class PersistenceCache
	{
		private const string PersistenceFieldsFileName = "persistence_fields";

		public static void SavePersistenceFields()
		{
			Cache.CryptoSaveObject(PersistenceFieldsFileName, Engine.Instance.PersistenceFields);
		}

		public static void LoadPersistenceFields()
		{
			try
			{
				var fields = Cache.CryptoLoadObject(PersistenceFieldsFileName, typeof(PersistenceFields)) as PersistenceFields;
				// Null when the file is missing or holds another type; the engine keeps its
				// current fields.
				if (fields != null)
				{
					Engine.Instance.PersistenceFields = fields;
				}
			}
			catch (System.Exception e)
			{
				LpLogger.LOG_E("Can't load persistence fields, current configuration is used", e);
			}
		}

		public static bool PersistenceFieldsExist()
		{
			// Checks existence only; it does not check whether the file can be read.
			return Cache.FileExists(PersistenceFieldsFileName);
		}

		public static void DeletePersistenceFields()
		{
			Cache.DeleteFile(PersistenceFieldsFileName);
		}
	}
}
