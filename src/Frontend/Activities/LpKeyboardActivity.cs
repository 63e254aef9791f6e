/*
 * Hosts one input fragment chosen by an int intent extra, and takes its toolbar title from a
 * string extra. A caller puts TitleKey and KeyboardType into the intent. A missing KeyboardType
 * falls back to Payment.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Frontend.Activities.Viewhelpers;
using Modules.GiftCertificates;
using Modules.PaymentProcessing;
using Frontend.Utils.Androidextensions;
using Switch = Android.Widget.Switch;

namespace Frontend.Activities
{
    /// <summary>
    /// With SingleTop, launching this screen while it is already on top reuses the instance and
    /// does not run OnCreate again.
    /// </summary>
    [Activity (Theme = "@style/SyveTorTheme.BaseNoActionBar", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class LpKeyboardActivity : BaseActivity
    {
        /// <summary>
        /// Intent extra keys that OnCreate reads.
        /// </summary>
        public const string TitleKey = "TitleKey";
        public const string KeyboardType = "Keyboardtype";

        public const int ResultIdKeyboardActivity = 100;

        public enum LpKeyboardType
        {
            Payment,
            Giftcertificate,
            Loyaltycard,
        };

        public override BackendLibrary.ApplicationScreenType ScreenType => BackendLibrary.ApplicationScreenType.PaymentStartScreen;

        LpKeyboardFragment mFragment;
        Android.Support.V7.Widget.Toolbar _toolbar;
        protected override void OnCreate (Bundle bundle) {
            base.OnCreate (bundle);
            SetContentView (Resource.Layout.LpKeyboardActivity);
            _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar> (Resource.Id.toolbar);
            SetSupportActionBar (_toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled (true);
            SupportActionBar.Title = Intent.GetStringExtra (TitleKey);
            ShowPointsAction = false;

            // The stored int is cast straight to the enum, so any number is accepted without a
            // range check.
            LpKeyboardType keyboardTypeType = (LpKeyboardType) Intent.GetIntExtra(KeyboardType, (int) LpKeyboardType.Payment);

            // Only Payment and Giftcertificate create a fragment. Loyaltycard, or any other value,
            // leaves mFragment null, and no fragment is added.
            switch ( keyboardTypeType ) {
                case LpKeyboardType.Payment:
                    mFragment = PaymentSumInputFragment.NewInstance();
                    break;
                case LpKeyboardType.Giftcertificate:
                    bool is_Tablet = Resources.GetBoolean(Resource.Boolean.is_tablet);
                    // The flag passed is the negation of the is_tablet resource, so phones pass
                    // true and tablets pass false.
                    mFragment = AddGiftCertificateFragment.NewInstance( !is_Tablet);
                    break;
            }   

            if (mFragment != null)
            {
                // Replace, not Add, so fragment_content holds exactly this one fragment.
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.fragment_content, mFragment).Commit();
            }
        }
    }
}
