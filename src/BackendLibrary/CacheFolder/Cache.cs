using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using BackendLibrary.Backend.Utils;

namespace BackendLibrary.CacheFolder
{
	/// <summary>
	/// Files of the application under the device's folder (BaseFolder: the setting LP_DATA_DIR, else the app's files dir).
	/// Objects are stored as DataContract XML, encrypted with Crypto.
	/// </summary>
	public class Cache
	{
		public const string DataFolderSetting = "LP_DATA_DIR";

		private static readonly object FilesLock = new object();
		private static string _baseFolder;

		public static string BaseFolder
		{
			get
			{
				if (_baseFolder == null)
				{
					var setting = Environment.GetEnvironmentVariable(DataFolderSetting);
					_baseFolder = !string.IsNullOrWhiteSpace(setting)
						? setting
						: Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "lp_cache");
				}
				Directory.CreateDirectory(_baseFolder);
				return _baseFolder;
			}
			set { _baseFolder = value; }
		}

		/// <summary>The files of the cache folder</summary>
		public static CacheStorage IsolatedStorage => new CacheStorage();

		public class CacheStorage
		{
			public string[] GetFileNames()
			{
				return Directory.GetFiles(BaseFolder).Select(Path.GetFileName).Where(name => !name.EndsWith(".tmp")).ToArray();
			}
		}

		private static string GetPath(string fileName)
		{
			return Path.Combine(BaseFolder, fileName);
		}

		public static bool FileExists(string fileName)
		{
			return File.Exists(GetPath(fileName));
		}

		public static void DeleteFile(string fileName)
		{
			lock (FilesLock)
			{
				if (File.Exists(GetPath(fileName)))
				{
					File.Delete(GetPath(fileName));
				}
			}
		}

		public static void DeleteAllFilesWithPrefix(string prefix)
		{
			DeleteAllFilesWithFilter(fileName => fileName.StartsWith(prefix));
		}

		public static void DeleteAllFilesWithFilter(Func<string, bool> filter)
		{
			foreach (var fileName in IsolatedStorage.GetFileNames().Where(filter))
			{
				DeleteFile(fileName);
			}
		}

		public static void SaveBytes(string fileName, byte[] bytes)
		{
			lock (FilesLock)
			{
				// written beside and then moved, so that a file is never left half written
				var tempPath = GetPath(fileName + ".tmp");
				File.WriteAllBytes(tempPath, bytes);
				File.Move(tempPath, GetPath(fileName), true);
			}
		}

		public static byte[] LoadBytes(string fileName)
		{
			lock (FilesLock)
			{
				return File.Exists(GetPath(fileName)) ? File.ReadAllBytes(GetPath(fileName)) : null;
			}
		}

		/// <summary>Saves the object in place of the file (the mode of the callers is always Create)</summary>
		public static void CryptoSaveObject(string fileName, object obj, FileMode mode = FileMode.Create)
		{
			SaveBytes(fileName, Crypto.LpEncryptBytes(Serialize(obj)));
		}

		/// <summary>The object of the file, null when there is no such file</summary>
		public static object CryptoLoadObject(string fileName, Type type)
		{
			var bytes = LoadBytes(fileName);
			if (bytes == null)
			{
				return null;
			}
			return Deserialize(Crypto.LpDecryptBytes(bytes), type);
		}

		public static byte[] Serialize(object obj)
		{
			using (var stream = new MemoryStream())
			{
				CreateSerializer(obj.GetType()).WriteObject(stream, obj);
				return stream.ToArray();
			}
		}

		public static object Deserialize(byte[] bytes, Type type)
		{
			using (var stream = new MemoryStream(bytes))
			{
				return CreateSerializer(type).ReadObject(stream);
			}
		}

		private static DataContractSerializer CreateSerializer(Type type)
		{
			return new DataContractSerializer(type, new DataContractSerializerSettings
			{
				PreserveObjectReferences = true,
				DataContractResolver = new AnyTypeResolver(),
				MaxItemsInObjectGraph = int.MaxValue
			});
		}

		/// <summary>Stores the real type of each object, so that derived classes (cards, sections, messages) load without KnownType lists</summary>
		private class AnyTypeResolver : DataContractResolver
		{
			public override bool TryResolveType(Type type, Type declaredType, DataContractResolver knownTypeResolver,
				out XmlDictionaryString typeName, out XmlDictionaryString typeNamespace)
			{
				if (knownTypeResolver.TryResolveType(type, declaredType, null, out typeName, out typeNamespace))
				{
					return true;
				}
				var dictionary = new XmlDictionary();
				typeName = dictionary.Add(type.FullName);
				typeNamespace = dictionary.Add(type.Assembly.FullName);
				return true;
			}

			public override Type ResolveName(string typeName, string typeNamespace, Type declaredType, DataContractResolver knownTypeResolver)
			{
				return knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, null)
					?? Type.GetType(typeName + ", " + typeNamespace);
			}
		}
	}
}
