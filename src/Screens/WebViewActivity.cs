/*
 * Hosts a WebViewDialogFragment as an ordinary embedded fragment in the WebviewFragment frame, and
 * gives it the launching Intent's extras as its arguments. Up navigation leads to
 * MainScreenActivity, which is declared both on the Activity attribute and in the support-library
 * metadata.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Support.V4.App;

using Frontend.Activities;
using Frontend.Customviews;
using Frontend;
using Java.Interop;
using Android_Uri = Android.Net.Uri;
using BackendLibrary;
using Frontend.Fragments;

namespace com.syvetor.partner.lorsatra.Screens
{
    [Activity(Theme = "@style/WebViewTheme", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainScreenActivity))]
    [MetaData("android.support.PARENT_ACTIVITY", Value = "frontend.activities.MainScreenActivity")]
    public class WebViewActivity : BaseActivity
    {
        public override ApplicationScreenType ScreenType { get { return ApplicationScreenType.Default; } }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.WebViewActivity);
            FrameLayout view = FindViewById<FrameLayout>(Resource.Id.WebviewFragment);

            var args = Intent.Extras;
            // When the frame is missing or the Intent carries no extras, no fragment is added and
            // the screen stays empty. Setting ShowsDialog to false makes the fragment render
            // inline rather than as a dialog.
            if (view != null && args != null)
            {
                var fragment = new WebViewDialogFragment { ShowsDialog = false, Arguments = args };
                SupportFragmentManager.BeginTransaction().Add(Resource.Id.WebviewFragment, fragment).Commit();
            }
        }
    }
}
