/*
 * Writes each record to the Android log and keeps the latest records in an encrypted cache file so
 * they can be fetched and sent later. Write formats the line and sends it to the device log. It
 * then appends a Log to the in-memory list under LogsLock, loading that list from the cache on
 * first use. Warnings and errors save the list at once, while lower levels wait in memory for the
 * next save. GetLogs hands out a copy, and DeleteLogs removes the given records and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.CacheFolder;

namespace BackendLibrary.LogFolder
{
	/// <summary>
	/// Application logger: writes to the device log and keeps the records on the device for the log server
	/// </summary>
	public static class LpLogger
	{
		private const string Tag = "LP";
		private const string LogsFileName = "lp_logs";
		private const string LastSendingLogsTimestampFileName = "lp_logs_last_sending";
		private const int MaxStoredLogs = 2000;

		private static readonly object LogsLock = new object();
		private static List<Log> _logs;
		private static string _crashAnalyticsUserId;
		private static bool _crashAnalyticsInitialized;
		/// <summary>
		/// Per-thread re-entry guard: a record logged while this thread is already storing one, for
		/// example from the cache code, reaches only the device log.
		/// </summary>
		[ThreadStatic] private static bool _isWriting;

		/// <summary>Min level of records sent to the log server (comes with sync)</summary>
		public static int MinLevelToServer { get; set; } = (int)LogLevel.Info;

		public static long LastSendingLogsTimestamp
		{
			get
			{
				var bytes = Cache.LoadBytes(LastSendingLogsTimestampFileName);
				// A missing or unparsable stored value gives 0.
				return bytes != null && long.TryParse(System.Text.Encoding.UTF8.GetString(bytes), out var value) ? value : 0;
			}
			set { Cache.SaveBytes(LastSendingLogsTimestampFileName, System.Text.Encoding.UTF8.GetBytes(value.ToString())); }
		}

		public static void LOG_D(string message, Exception exception = null, string task = null)
		{
			Write(LogLevel.Debug, message, exception, task);
		}

		public static void LOG_I(string message, Exception exception = null, string task = null)
		{
			Write(LogLevel.Info, message, exception, task);
		}

		public static void LOG_W(string message, Exception exception = null, string task = null)
		{
			Write(LogLevel.Warn, message, exception, task);
		}

		public static void LOG_E(string message, Exception exception = null, string task = null)
		{
			Write(LogLevel.Error, message, exception, task);
		}

		private static void Write(LogLevel level, string message, Exception exception, string task)
		{
			var text = message + (exception != null ? "\n" + exception : "");
			var line = "[" + level.ToString().ToUpper() + "] " + (task != null ? "(" + task + ") " : "") + text;
			try
			{
				// Only Error goes to the error stream of the device log; Warn, Info and Debug all
				// go to its debug stream.
				if (level == LogLevel.Error)
				{
					Android.Util.Log.Error(Tag, line);
				}
				else
				{
					Android.Util.Log.Debug(Tag, line);
				}
			}
			catch
			{
				// the device log is not available: the record is still kept below
			}

			if (_isWriting)
			{
				return;
			}
			_isWriting = true;
			try
			{
				lock (LogsLock)
				{
					EnsureLoaded();
					// Once set, the crash analytics user id prefixes the stored text but not the
					// device log line.
					_logs.Add(new Log(level, _crashAnalyticsUserId != null ? "[" + _crashAnalyticsUserId + "] " + text : text,
					LpDateTime.DateTimeTotalMillis(LpDateTime.UtcNow), task));
					// Keeps the newest 2000: at 2001 records the oldest one is removed.
					if (_logs.Count > MaxStoredLogs)
					{
						_logs.RemoveRange(0, _logs.Count - MaxStoredLogs);
					}
					if (level >= LogLevel.Warn)
					{
						SaveLogs();
					}
				}
			}
			finally
			{
				_isWriting = false;
			}
		}

		private static void EnsureLoaded()
		{
			if (_logs != null)
			{
				return;
			}
			try
			{
				// A file that fails to load or decrypt is dropped and an empty list is started.
				_logs = Cache.CryptoLoadObject(LogsFileName, typeof(List<Log>)) as List<Log>;
			}
			catch
			{
				_logs = null;
			}
			if (_logs == null)
			{
				_logs = new List<Log>();
			}
		}

		private static void SaveLogs()
		{
			try
			{
				Cache.CryptoSaveObject(LogsFileName, _logs);
			}
			catch
			{
				// logs are not critical
			}
		}

		public static List<Log> GetLogs()
		{
			lock (LogsLock)
			{
				EnsureLoaded();
				// Returns a copy so callers can read it outside the lock while new records arrive.
				return new List<Log>(_logs);
			}
		}

		public static void DeleteLogs(Log[] logs)
		{
			lock (LogsLock)
			{
				EnsureLoaded();
				// Records are matched through Log's own equality and hashing.
				var toDelete = new HashSet<Log>(logs);
				_logs.RemoveAll(log => toDelete.Contains(log));
				SaveLogs();
			}
		}

		public static void DeleteAllLogs()
		{
			lock (LogsLock)
			{
				_logs = new List<Log>();
				Cache.DeleteFile(LogsFileName);
			}
		}

		/// <summary>Unhandled exceptions are logged and sent to the log server</summary>
		public static void InitCrashAnalytics()
		{
			// The flag stops repeated calls from attaching the handlers twice.
			if (_crashAnalyticsInitialized)
			{
				return;
			}
			_crashAnalyticsInitialized = true;
			AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
				LpUnhandledExceptionHandler.StartLpUnhandledExceptionHandler(sender, (args.ExceptionObject as Exception)?.Message ?? "", args.ExceptionObject.ToString());
			System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (sender, args) =>
			{
				LOG_E("Unobserved task exception", args.Exception);
				// Marks the exception observed after logging, so the runtime no longer treats it
				// as unhandled.
				args.SetObserved();
			};
		}

		public static void IdentifyCrashAnalytics(string userId)
		{
			_crashAnalyticsUserId = userId;
			LOG_I("Crash analytics user: " + userId);
		}
	}
}
