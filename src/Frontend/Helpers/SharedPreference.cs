/*
 * Stores three one-time "already shown" flags in a private preferences file. One instance, made
 * from the context of the first GetInstance call, serves every caller. Each setter writes straight
 * away through Apply.
 */
using Android.Content;

namespace Frontend.Helpers
{
	/// <summary>
	/// Flags of the Android frontend kept in the application's shared preferences
	/// </summary>
	public class SharedPreference
	{
		private const string PreferencesName = "lp_frontend_preferences";
		private const string ShowedGeofenceRequestKey = "showed_geofence_request";
		private const string ShowedGeofenceRequestInSettingsKey = "showed_geofence_request_in_settings";
		private const string ShowedAutoStartSettingsKey = "showed_autostart_settings";

		private static SharedPreference _instance;
		private readonly ISharedPreferences _preferences;

		private SharedPreference(Context context)
		{
			_preferences = context.GetSharedPreferences(PreferencesName, FileCreationMode.Private);
		}

		public static SharedPreference GetInstance(Context context)
		{
			// The context matters only on the first call; later calls get the existing instance
			// whatever context they pass.
			return _instance ?? (_instance = new SharedPreference(context));
		}

		public bool ShowedGeofenceRequest
		{
			// A key that was never set reads as false, so after a new install or ClearAll the
			// prompt counts as not shown.
			get { return _preferences.GetBoolean(ShowedGeofenceRequestKey, false); }
			set { _preferences.Edit().PutBoolean(ShowedGeofenceRequestKey, value).Apply(); }
		}

		public bool ShowedGeofenceRequestInSettings
		{
			get { return _preferences.GetBoolean(ShowedGeofenceRequestInSettingsKey, false); }
			set { _preferences.Edit().PutBoolean(ShowedGeofenceRequestInSettingsKey, value).Apply(); }
		}

		public bool ShowedAutoStartSettings
		{
			get { return _preferences.GetBoolean(ShowedAutoStartSettingsKey, false); }
			set { _preferences.Edit().PutBoolean(ShowedAutoStartSettingsKey, value).Apply(); }
		}

		public void ClearAll()
		{
			// Removes every key in this file, which sets all three flags back to false.
			_preferences.Edit().Clear().Apply();
		}
	}
}
