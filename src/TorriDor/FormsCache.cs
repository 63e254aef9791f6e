/*
 * Saves the model's form list into a cache file with one fixed name and reads it back. Save
 * serializes under Model.Lock so the list can't change while it is written. Load turns any read
 * failure into a logged warning and a null result.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;

namespace TorriDor
{
	/// <summary>
	/// Forms downloaded and filled by the user (with their entered answers)
	/// </summary>
	public static class FormsCache
	{
		private const string FormsFileName = "forms";

		public static void Save()
		{
			lock (Model.Lock)
			{
				// A null form list leaves any existing file as it is instead of overwriting it.
				if (Engine.Instance.Model.Forms == null)
				{
					return;
				}
				Cache.CryptoSaveObject(FormsFileName, Engine.Instance.Model.Forms);
			}
		}

		public static List<Form> Load()
		{
			try
			{
				// The as cast also yields null when the stored object is not a List<Form>.
				return Cache.CryptoLoadObject(FormsFileName, typeof(List<Form>)) as List<Form>;
			}
			catch (System.Exception e)
			{
				LpLogger.LOG_W("Can't load forms", e);
				return null;
			}
		}

		public static void Delete()
		{
			Cache.DeleteFile(FormsFileName);
		}
	}
}
