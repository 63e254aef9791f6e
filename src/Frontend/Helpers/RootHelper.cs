/*
 * Guesses whether the device is rooted from four checks run in order, stopping at the first hit:
 * test-keys in the build tags, a Superuser.apk among system apps, an su binary at known paths, and
 * output from running which su. A Java exception from any check yields false.
 */
using System;
using System.Linq;
using BackendLibrary.LogFolder;
using Java.IO;

namespace Frontend.Helpers
{
    public static class RootHelper
    {
        public static bool IsDeviceRooted()
        {
            try
            {
                return CheckRootMethod1() || CheckRootMethod2() || CheckRootMethod3() || CheckRootMethod4();
            }
            catch (Java.Lang.Exception e)
            {
                LpLogger.LOG_W("IsDeviceRooted method exception", e);
            }
            return false;
        }

        private static bool CheckRootMethod1()
        {
            var buildTags = Android.OS.Build.Tags;
            // Build.Tags may be null.
            return buildTags != null && buildTags.Contains("test-keys");
        }

        private static bool CheckRootMethod2()
        {
            return new File("/system/app/Superuser.apk").Exists();
        }

        private static bool CheckRootMethod3()
        {
            var pathes = new[]
            {
                "/sbin/su", "/system/bin/su", "/system/xbin/su", "/data/local/xbin/su", "/data/local/bin/su",
                "/system/sd/xbin/su", "/system/bin/failsafe/su", "/data/local/su"
            };
            return pathes.Any(path => new File(path).Exists());
        }

        private static bool CheckRootMethod4()
        {
            try
            {
                var process =
                    Java.Lang.Runtime.GetRuntime()
                        .Exec(new[] { "/system/xbin/which", "su" });

                // Any line of output means which found su on the PATH. No output or a failed start
                // returns false.
                return new BufferedReader(new InputStreamReader(process.InputStream)).ReadLine() != null;
            }
            catch (Java.Lang.Exception)
            {
                return false;
            }

        }
    }
}
