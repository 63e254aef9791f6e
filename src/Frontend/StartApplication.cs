using Android.App;
using Android.Content;
using Android.OS;
using StartScreen = Frontend.Activities.StartActivity;

namespace Frontend
{
	/// <summary>
	/// Launcher: starts the loading screen with the "start application" flag and finishes
	/// </summary>
	[Activity(MainLauncher = true, Theme = "@style/SyveTorTheme.Launcher")]
	public class StartApplication : Activity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Carries over the extras the launcher was started with. The start flag is put after
			// them, so it wins over any extra with the same key.
			var intent = new Intent(this, typeof(StartScreen));
			intent.PutExtras(Intent);
			intent.PutExtra(StartScreen.FlagStartActivity, (int)StartScreen.StartFlag.StartApplication);
			StartActivity(intent);
			// Finishes so this activity is not kept on the back stack behind the loading screen.
			Finish();
		}
	}
}
