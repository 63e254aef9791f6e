/*
 * Reports which package names from a fixed list are installed by asking the PackageManager for
 * each one's info. The result keeps list order and is empty when none of the packages is present.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;

namespace Frontend.Utils.Security
{
    public class EmulatorPackageChecker
    {
        public string[] EmulatorPackages =
        {
            "com.google.android.launcher.layouts.genymotion",
            "com.bluestacks",
            "com.bignox.app",
        };

        private bool IsPackageInstalled(string packagename, PackageManager packageManager)
        {
            try
            {
                // Only NameNotFoundException counts as "not installed"; any other exception
                // propagates to the caller.
                packageManager.GetPackageInfo(packagename, 0);
                return true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return false;
            }
        }

        public IList<string> GetEmulatorPackages(Context context)
        {
            var installedEmulatorPackages = new List<string>();
            var packageManager = context.PackageManager;
            foreach (var packageName in EmulatorPackages)
            {
                if (IsPackageInstalled(packageName, packageManager))
                {
                    installedEmulatorPackages.Add(packageName);
                }
            }
            return installedEmulatorPackages;
        }
    }
}
