/*
 * Stores push messages through the base Cache's CryptoSaveObject, one file per message. Detailed
 * messages are named with the detailed prefix plus PushId, and all others with the plain prefix
 * plus Hash.
 */
using System.Collections.Generic;
using TorriDor.ModelFolder.Internal;

namespace BackendLibrary.CacheFolder
{
	public class PushCache : Cache
	{
		public const string PushCacheFileNamePrefix = "push_cache_file_";
		/// <summary>
		/// This prefix begins with PushCacheFileNamePrefix, so the StartsWith match in LoadAll also
		/// picks up detailed messages.
		/// </summary>
		public const string DetailedPushCacheFileNamePrefix = "push_cache_file_detailed_";

		public static void Save(LpPushMessage message)
		{
			if (message.IsDetailed())
			{
				CryptoSaveObject(DetailedPushCacheFileNamePrefix + message.PushId, message);
				return;
			}
			CryptoSaveObject(PushCacheFileNamePrefix + message.Hash, message);
		}

		/// <summary>
		/// Looks only among non-detailed files, by hash; any load failure returns null.
		/// </summary>
		public static LpPushMessage Load(string hash)
		{
			try
			{
				return CryptoLoadObject(PushCacheFileNamePrefix + hash, typeof(LpPushMessage)) as LpPushMessage;
			}
			catch
			{
				return null;
			}
		}

		public static List<LpPushMessage> LoadAll()
		{
			try
			{
				List<LpPushMessage> messages = new List<LpPushMessage>();
				// A file that fails to load is deleted and the scan goes on; a failure outside the
				// loop, such as listing the files, returns null instead of a partial list.
				foreach (var fileName in IsolatedStorage.GetFileNames())
				{
					try
					{
						if (fileName.StartsWith(PushCacheFileNamePrefix))
						{
							messages.Add(CryptoLoadObject(fileName, typeof(LpPushMessage)) as LpPushMessage);
						}
					}
					catch
					{
						DeleteFile(fileName);
					}
				}
				return messages;
			}
			catch
			{
				return null;
			}
		}

		public static void DeleteAll()
		{
			DeleteAllFilesWithPrefix(PushCacheFileNamePrefix);
		}

		public static void DeleteMessage(LpPushMessage message)
		{
			if (message.IsDetailed())
			{
				DeleteFile(DetailedPushCacheFileNamePrefix + message.PushId);
				return;
			}
			DeleteFile(PushCacheFileNamePrefix + message.Hash);
		}
	}
}
