/*
 * Holds arrays of filesystem paths that callers pass to the static CheckFiles, which returns a
 * (tag, path) pair for each path that exists.
 */
using System;
using System.Collections.Generic;
using Java.IO;
using Java.Lang;

namespace Frontend.Utils.Security
{
	public class FilesChecker
	{
		public string[] X86Files = {
			"ueventd.android_x86.rc", "x86.prop", "ueventd.ttVM_x86.rc", "init.ttVM_x86.rc",
			"fstab.ttVM_x86", "fstab.vbox86", "init.vbox86.rc", "ueventd.vbox86.rc"
		};

		public string[] AndyFiles = { "fstab.andy", "ueventd.andy.rc" };

		public string[] NoxFiles = { "fstab.nox", "init.nox.rc", "ueventd.nox.rc" };

		public string[] GenyFiles = { "/dev/socket/genyd", "/dev/socket/baseband_genyd" };

		public string[] Pipes = { "/dev/socket/qemud", "/dev/qemu_pipe" };

		public string[] QemuDrivers = { "goldfish" };

		/// <summary>
		/// Relative names resolve against the process working directory, not the root. A path that
		/// raises SecurityException is logged and skipped.
		/// </summary>
		public static IList<Tuple<string, string>> CheckFiles(string tag, string[] files)
		{
			var found = new List<Tuple<string, string>>();
			foreach (var path in files)
			{
				try
				{
					var p = new File(path);
					if (p.Exists())
						found.Add(Tuple.Create(tag, path));
				}
				catch (SecurityException)
				{
					BackendLibrary.LogFolder.LpLogger.LOG_W("SecurityException: " + path);
				}
			}
			return found;
		}
	}
}
