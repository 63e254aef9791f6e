/*
 * Keeps small facts about installs in cache files. The two counters are stored as UTF-8 decimal
 * text, and the list of builds is stored as an encrypted serialized list. The initial-loading flag
 * is a file whose existence alone carries the meaning. Reads do not fail on a missing or
 * unreadable file: counters read as 0 and the build list reads as empty, with a warning logged.
 */
using System.Collections.Generic;
using System.Text;
using BackendLibrary.LogFolder;

namespace BackendLibrary.CacheFolder
{
	/// <summary>
	/// Counters of engine starts, builds installed on the device and the flag of a completed initial loading
	/// </summary>
	public static class ApplicationInfoCache
	{
		private const string EngineInitializationsCountFileName = "EngineInitializationsCount";
		private const string EngineSuccessfullyStartsCountFileName = "EngineSuccessfullyStartsCount";
		private const string BuildsFileName = "Builds";
		private const string InitialLoadingCompletedFileName = "InitialLoadingCompleted";

		private static int LoadCounter(string fileName)
		{
			var bytes = Cache.LoadBytes(fileName);
			// A missing file or non-numeric text gives 0. For example, "7" reads as 7 and "abc"
			// reads as 0.
			return bytes != null && int.TryParse(Encoding.UTF8.GetString(bytes), out var value) ? value : 0;
		}

		private static void IncrementCounter(string fileName)
		{
			// A counter at 7 is rewritten as "8"; the first increment on a missing file writes
			// "1".
			Cache.SaveBytes(fileName, Encoding.UTF8.GetBytes((LoadCounter(fileName) + 1).ToString()));
		}

		public static int GetEngineInitializationCount()
		{
			return LoadCounter(EngineInitializationsCountFileName);
		}

		public static void IncrementEngineInitializationCount()
		{
			IncrementCounter(EngineInitializationsCountFileName);
		}

		public static int GetEngineSuccessfullyStartsCount()
		{
			return LoadCounter(EngineSuccessfullyStartsCountFileName);
		}

		public static void IncrementEngineSuccessfullyStartsCount()
		{
			IncrementCounter(EngineSuccessfullyStartsCountFileName);
		}

		private static List<int> LoadBuilds()
		{
			try
			{
				// Both a missing file and an object of another type end as an empty list.
				return Cache.CryptoLoadObject(BuildsFileName, typeof(List<int>)) as List<int> ?? new List<int>();
			}
			catch (System.Exception e)
			{
				LpLogger.LOG_W("Can't read saved builds", e);
				return new List<int>();
			}
		}

		/// <summary>Logs the builds that were installed before; false when there are none</summary>
		public static bool PrintAllPreviousBuilds()
		{
			var builds = LoadBuilds();
			LpLogger.LOG_I(builds.Count > 0 ? "Previous builds: " + string.Join(", ", builds) : "No previous builds");
			return builds.Count > 0;
		}

		public static bool HasBuild(int build)
		{
			return LoadBuilds().Contains(build);
		}

		public static void SaveBuild(int build)
		{
			var builds = LoadBuilds();
			// Duplicates are skipped, and the file is rewritten only for a new build. With [10,
			// 11] saved, SaveBuild(11) writes nothing, and SaveBuild(12) writes [10, 11, 12].
			if (!builds.Contains(build))
			{
				builds.Add(build);
				Cache.CryptoSaveObject(BuildsFileName, builds);
			}
		}

		public static void DeleteAllBuilds()
		{
			Cache.DeleteFile(BuildsFileName);
		}

		public static bool IsInitialLoadingCompleted()
		{
			// Only existence is checked; the "true" content written below is never read back.
			return Cache.FileExists(InitialLoadingCompletedFileName);
		}

		public static void SetInitialLoadingCompleted()
		{
			Cache.SaveBytes(InitialLoadingCompletedFileName, Encoding.UTF8.GetBytes("true"));
		}

		public static void DeleteInitialLoadingCompleted()
		{
			Cache.DeleteFile(InitialLoadingCompletedFileName);
		}
	}
}
