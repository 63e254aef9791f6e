/*
 * Routes an intent that carries an action type and an argument bundle to the matching fragment,
 * shown on the activity passed in.
 */
using Android.Content;
using Android.OS;

using BackendLibrary.LogFolder;

using Frontend.Activities.DigitalOrdering;

namespace Frontend.Activities
{
	public class ScreenActionDelegator
	{
		public enum ActionActivityType
		{
			ShowStatusDoScreen = 0,
		}

		public const string ActionActivityTypeKey = "ACTION_ACTIVITY_TYPE";
		public const string ActionActivityArgumentsKey = "ACTION_ACTIVITY_ARGUMENTS";

		readonly BaseActivity _activity;

		public ScreenActionDelegator(BaseActivity _activity)
		{
			this._activity = _activity;
		}

		public void DoIntent(Intent intent)
		{
			var arguments = intent.GetBundleExtra(ActionActivityArgumentsKey);
			// Without an argument bundle, nothing is shown and nothing is logged.
			if (arguments == null)
				return;

			// A missing type reads as -1. That hits the default branch, which logs a warning and
			// returns before the info log.
			var type = (ActionActivityType)intent.GetIntExtra(ActionActivityTypeKey, -1);

			switch (type)
			{
				case ActionActivityType.ShowStatusDoScreen:
					OrderStatusFragment.NewInstance(arguments).ShowFragment(_activity);
					break;

				default:
					LpLogger.LOG_W("ScreenActionDelegator.DoIntent unknown actionType");
					return;
			}
			LpLogger.LOG_I($"Show fragment via {_activity.Class.SimpleName} actionType: {type}");
		}
	}
}
