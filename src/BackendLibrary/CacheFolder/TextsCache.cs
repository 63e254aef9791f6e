/*
 * Keeps server texts in one cache file per version, named texts_ plus the version (version 42 is
 * stored in texts_42), and deletes every other version on request.
 */
using System;
using BackendLibrary.TextsFolder;

namespace BackendLibrary.CacheFolder
{
	public class TextsCache : Cache
	{
		private const string TextsPrefix = "texts_";

		private static string GetTextsFileName(long version)
		{
			return TextsPrefix + version;
		}

		public static void SaveTexts(ServerTexts texts)
		{
			CryptoSaveObject(GetTextsFileName(texts.Version), texts);
		}

		public static ServerTexts LoadTexts(long version)
		{
			object obj = CryptoLoadObject(GetTextsFileName(version), typeof (ServerTexts));
			// When CryptoLoadObject returns null the caller gets null; a non-null object of
			// another type makes the cast throw InvalidCastException.
			if (obj == null)
			{
				return null;
			}
			return (ServerTexts)obj;
		}

		public static void DeleteOldTexts(long currentVersion)
		{
			// The exact name comparison keeps only the current file: with currentVersion 4, both
			// texts_3 and texts_42 are deleted.
			DeleteAllFilesWithFilter(s => s.StartsWith(TextsPrefix) && s != GetTextsFileName(currentVersion));
		}
	}
}
