/*
 * Extension helpers for activities. They read screen dimensions from the default display's
 * metrics, filter the support fragment manager's fragments by type and resumed state, and hide the
 * soft keyboard.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using BackendLibrary.LogFolder;
using Object = Java.Lang.Object;

namespace Frontend.Utils.Androidextensions
{
	public static class ActivityExtensions
	{
		public static int GetScreenHeightPx(this Activity activity)
		{
			DisplayMetrics displaymetrics = new DisplayMetrics();
			// Fills fresh metrics from the window manager's default display on every call, so
			// nothing is cached.
			activity.WindowManager.DefaultDisplay.GetMetrics(displaymetrics);
			return displaymetrics.HeightPixels;
		}

		public static int GetScreenWidthPx(this Activity activity)
		{
			DisplayMetrics displaymetrics = new DisplayMetrics();
			activity.WindowManager.DefaultDisplay.GetMetrics(displaymetrics);
			return displaymetrics.WidthPixels;
		}

		public static int GetUsableScreenHeightPx(this Activity activity)
		{
			// GetStatusBarSize returns 0 when the platform resource is missing, so the result is
			// then the full screen height.
			return activity.GetScreenHeightPx() - activity.GetStatusBarSize();
		}

		/// <summary>
		/// A plain cast. The callers only reach it after an `is T` check, so it cannot fail there.
		/// </summary>
		private static T ConvertEx<T>(object o)
		{
			return (T)o;
		}

		/// <summary>
		/// Lazy: the fragments are filtered only while the caller enumerates. A missing activity,
		/// manager or list yields an empty sequence.
		/// </summary>
		public static IEnumerable<T> ResumedFragments<T>(this AppCompatActivity activity)
		{
			if (activity?.SupportFragmentManager?.Fragments == null) yield break;

			foreach (var item in activity.SupportFragmentManager.Fragments)
			{
				if (item == null) continue;
				if (!item.IsResumed) continue;

				if (!(item is T)) continue;

				yield return ConvertEx<T>(item);
			}
		}

		/// <summary>
		/// Unlike ResumedFragments, this does not test for null. A null entry is still skipped,
		/// because `null is T` is false.
		/// </summary>
		public static IEnumerable<T> Fragments<T>(this AppCompatActivity activity)
		{
			if (activity?.SupportFragmentManager?.Fragments == null) yield break;

			foreach (var item in activity.SupportFragmentManager.Fragments)
			{
				if (!(item is T)) continue;

				yield return ConvertEx<T>(item);
			}
		}

		public static void HideSoftKeyboard(this Activity activity)
		{
			try
			{
				if (activity.CurrentFocus == null)
				{
					return;
				}

				var currentFocus = activity.CurrentFocus;
				// Focus is cleared before the keyboard is hidden. The window token still comes
				// from the view that held focus.
				currentFocus.ClearFocus();

				var inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
				// Any failure here is swallowed, so a call on a detached activity does nothing.
				inputMethodManager.HideSoftInputFromWindow(currentFocus.WindowToken, 0);
			}
			catch (Exception)
			{
			}
		}
	}
}
