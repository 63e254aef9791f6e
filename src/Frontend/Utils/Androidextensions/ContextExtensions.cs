/*
 * Extension helpers that read platform dimensions, check whether a package is installed, clear
 * notifications and measure the display, all through a Context.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Util;
using Android.Views;
using BackendLibrary.LogFolder;
using System;
using Android.App;

namespace Frontend.Utils.Androidextensions
{
	public static class ContextExtensions
	{
		public static int GetStatusBarSize(this Context context)
		{
			// Stays 0 when the context is null or the platform does not define the dimension.
			var result = 0;
			if (context != null)
			{
				// Looks up the framework dimension by name at runtime. A result of 0 means it was
				// not found.
				int resourceId = context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
				if (resourceId > 0)
				{
					result = context.Resources.GetDimensionPixelSize(resourceId);
				}
			}
			return result;
		}

		public static int GetActionBarHeightPx(this Context context)
		{
			TypedValue tv = new TypedValue();
			// Resolves actionBarSize from the current theme and converts it to pixels for this
			// display's density. If the theme does not define it, the result is 0.
			if (context.Theme.ResolveAttribute(Resource.Attribute.actionBarSize, tv, true))
			{
				return TypedValue.ComplexToDimensionPixelSize(tv.Data, context.Resources.DisplayMetrics);
			}
			return 0;
		}

		public static bool IsPackageInstalled(this Context context, string packagename)
		{
			try
			{
				// Only presence matters. The package manager throws NameNotFoundException for an
				// unknown package, which becomes false.
				context.PackageManager.GetPackageInfo(packagename, PackageInfoFlags.Activities);
				return true;
			}
			catch (PackageManager.NameNotFoundException)
			{
				return false;
			}
		}

		public static void CancellUnwatchedNotifications(this Context context)
		{
			try
			{
				(context.GetSystemService(Context.NotificationService) as NotificationManager)?.CancelAll();
			}
			catch (Exception exception)
			{
				// Failures are only logged at info level, so the caller never sees them.
				LpLogger.LOG_I("Error while cancelling notifications " + exception);
			}
		}

		public static Point GetAppUsableScreenSize(this Context context)
		{
			var windowManager = (IWindowManager)context.GetSystemService(Context.WindowService);
			var display = windowManager.DefaultDisplay;
			var size = new Point();
			// Display.GetSize fills the point with the display size in pixels.
			display.GetSize(size);
			return size;
		}
	}
}
