/*
 * A bill checkout screen built on BaseCheckoutActivity. It leaves parameter setup and the pre- and
 * post-payment views empty and reports the default screen type. Pay hands the payment to the
 * shared PaymentModule instance.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using BackendLibrary;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Activities;
using TorriDor;
using System;
using Android.Content;
using Android.Widget;
using Plugin.Connectivity;
using Modules.PaymentProcessing;

namespace Modules.Billing
{
    [Activity(Theme = "@style/SyveTorTheme.BaseNoActionBar.CheckoutScreen", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.StateAlwaysHidden)]
    public class BillingCheckoutActivity : BaseCheckoutActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        protected override void InitiateParams()
        {
            
        }

        public override ApplicationScreenType ScreenType
        {
            get
            {
                return ApplicationScreenType.Default;
            }
        }

        /// <summary>
        /// async void: the caller regains control at the first await, and any exception from the
        /// payment call is not returned to it.
        /// </summary>
        public async override void Pay()
        {
            var result = await TorriDor.PaymentModule.Instance.Pay();
        }

        public override void SetupPostPaymentViews(ViewGroup container)
        {
            
        }

        public override void SetupPrePaymentViews(ViewGroup container)
        {
        }
    }
}
