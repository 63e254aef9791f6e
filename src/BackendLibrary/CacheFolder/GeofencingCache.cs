using BackendLibrary.Backend.ModelFolder.Geofencing;
using BackendLibrary.LogFolder;

namespace BackendLibrary.CacheFolder
{
	/// <summary>
	/// Geofencing module (zones, client, server and disable time), read also by the geofence service without the engine
	/// </summary>
	public static class GeofencingCache
	{
		private const string GeofencingFileName = "geofencing_module";

		public static void Save(GeofencingModule module)
		{
			if (module == null)
			{
				Delete();
				return;
			}
			Cache.CryptoSaveObject(GeofencingFileName, module);
		}

		public static GeofencingModule Load()
		{
			try
			{
				return Cache.CryptoLoadObject(GeofencingFileName, typeof(GeofencingModule)) as GeofencingModule;
			}
			catch (System.Exception e)
			{
				LpLogger.LOG_W("Can't load geofencing module", e);
				return null;
			}
		}

		public static void Delete()
		{
			Cache.DeleteFile(GeofencingFileName);
		}
	}
}
