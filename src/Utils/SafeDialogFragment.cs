using System;
using Android.Support.V4.App;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using Frontend;
using Frontend.Activities;
using Frontend.Utils.Screencontroller;

namespace Utils
{
    /// <summary>
    /// DialogFragment that is shown only when the current screen can show dialogs, without the state-loss exception;
    /// a fragment that is a screen of its own overrides ScreenType
    /// </summary>
    public class SafeDialogFragment : ScreenController.FragmentLifeCycleListener
    {
        /// <summary>
        /// Plain dialogs use the default screen type. A dialog that is a screen of its own
        /// overrides this.
        /// </summary>
        public override ApplicationScreenType ScreenType => ApplicationScreenType.Default;

        public bool IsReadyToBeShown()
        {
            // A context that is not a BaseActivity gives null, so the dialog is not ready.
            var activity = LpApplication.ScreenController.Context as BaseActivity;
            return activity != null && !activity.IsFinishing && activity.CanShowDialog;
        }

        public virtual void ShowFragment()
        {
            // A context that is not a FragmentActivity gives null, which the overload logs and
            // skips.
            ShowFragment(LpApplication.ScreenController.Context as FragmentActivity);
        }

        public void ShowFragment(FragmentActivity activity)
        {
            if (activity == null || activity.IsFinishing)
            {
                LpLogger.LOG_E("Cant show " + Class.SimpleName + " LpFrontend.Context == null");
                return;
            }
            try
            {
                var ft = activity.SupportFragmentManager.BeginTransaction();
                // The fragment's tag is its Java class name.
                ft.Add(this, Class.Name);
                // This does not throw when the activity state is already saved, but the fragment
                // may then be lost when the activity is restored.
                ft.CommitAllowingStateLoss();
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Cant show " + Class.SimpleName, e);
                // a message that could not be shown must not block the next ones
                if ((Dialog == null || !Dialog.IsShowing) && Engine.Instance?.MessageCenter != null)
                    Engine.Instance.MessageCenter.IsMessageShowing = false;
            }
        }
    }
}
