/*
 * Donation checkout screen; PaymentFrontend opens it for donation payments. It adds no views or
 * setup of its own to the base checkout screen, and Pay hands the payment to PaymentModule.
 */
using BackendLibrary;
using Frontend.Activities;
using Android.App;
using Android.OS;
using Android.Views;
using TorriDor;


namespace Modules.PaymentProcessing
{
    [Activity(Theme = "@style/SyveTorTheme.BaseNoActionBar.CheckoutScreen", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateAlwaysHidden)]
    public class DonationChekoutActivity : BaseCheckoutActivity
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

        public override void SetupPrePaymentViews(ViewGroup container)
        {
            
        }

        public override void SetupPostPaymentViews(ViewGroup container)
        {
            
        }

        /// <summary>
        /// async void matches the base signature; the await lets errors and completion of
        /// PaymentModule.Pay surface on the calling context.
        /// </summary>
        public override async void Pay()
        {
            await PaymentModule.Instance.Pay();
        }
    }
}
