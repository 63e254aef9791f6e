/*
 * Persists the engine's whole model as one encrypted file and keeps a separate keychain
 * dictionary. The keychain's client-id entry is untouched by DeleteModel. Saving and loading the
 * model both take Model.Lock around Engine.Instance.Model. Keychain reads fall back to an empty
 * dictionary on any failure, so a save after a failed read leaves only the new entry.
 */
using System;
using System.Collections.Generic;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.LogFolder;

namespace BackendLibrary.CacheFolder
{
	/// <summary>
	/// The model of the engine on the device, and the keychain that keeps the last client id across reinstalls
	/// </summary>
	public static class ModelCache
	{
		private const string ModelFileName = "model";
		private const string KeychainFileName = "device_keychain";
		private const string ClientIdKey = "client-id";

		public static void SaveModel()
		{
			lock (Model.Lock)
			{
				// Serializing under the lock keeps the object graph from changing mid-write.
				Cache.CryptoSaveObject(ModelFileName, Engine.Instance.Model);
			}
			LpLogger.LOG_D("Model saved to cache");
		}

		/// <summary>Replaces the engine's model with the cached one; false when there is none or it can't be read</summary>
		public static bool LoadModel()
		{
			try
			{
				var model = Cache.CryptoLoadObject(ModelFileName, typeof(Model)) as Model;
				if (model == null)
				{
					LpLogger.LOG_W("No model in cache");
					return false;
				}
				lock (Model.Lock)
				{
					Engine.Instance.Model = model;
					// Forms come from the forms cache only when the model has none; a null result
					// keeps the model's own value.
					if (model.Forms == null || model.Forms.Count == 0)
					{
						model.Forms = TorriDor.FormsCache.Load() ?? model.Forms;
					}
				}
				LpLogger.LOG_D("Model loaded from cache");
				return true;
			}
			catch (Exception e)
			{
				// A failure before the assignment above leaves the engine's current model in
				// place.
				LpLogger.LOG_E("Can't load model from cache", e);
				return false;
			}
		}

		public static void DeleteModel()
		{
			Cache.DeleteFile(ModelFileName);
		}

		public static void SaveClientId()
		{
			var keychain = LoadKeychain();
			// A null client id is stored as null, and LastClientIdExist then returns false.
			keychain[ClientIdKey] = Engine.Instance.Model.ClientId;
			Cache.CryptoSaveObject(KeychainFileName, keychain);
		}

		public static bool LastClientIdExist()
		{
			return !string.IsNullOrEmpty(GetLastClientId());
		}

		public static string GetLastClientId()
		{
			return LoadKeychain().TryGetValue(ClientIdKey, out var clientId) ? clientId : null;
		}

		public static void DeleteClientId()
		{
			var keychain = LoadKeychain();
			// The file is rewritten only when the key was present.
			if (keychain.Remove(ClientIdKey))
			{
				Cache.CryptoSaveObject(KeychainFileName, keychain);
			}
		}

		public static void DeleteDeviceIdKeychain()
		{
			Cache.DeleteFile(KeychainFileName);
		}

		private static Dictionary<string, string> LoadKeychain()
		{
			try
			{
				return Cache.CryptoLoadObject(KeychainFileName, typeof(Dictionary<string, string>)) as Dictionary<string, string>
					?? new Dictionary<string, string>();
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Can't read keychain", e);
				return new Dictionary<string, string>();
			}
		}
	}
}
