/*
 * Checkout screen for delivery and pickup orders that fills the base checkout layout's two slots:
 * a header text above payment and a native delivery form below it. InitiateParams picks the header
 * text from the menu type. The post-payment slot hosts the form fragment, and Pay sends that
 * fragment's fields and answers to the backend, so the form must have been added before Pay runs.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Forms;
using Frontend.Fragments;
using Modules.PaymentProcessing;
using Utils.Java_Extensions;

namespace Frontend.Activities.Delivery
{
    [Activity(Theme = "@style/SyveTorTheme.BaseNoActionBar.CheckoutScreen", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateAlwaysHidden)]
    public class DeliveryCheckoutActivity : BaseCheckoutActivity
    {
        private NativeFormFragment _formFragment;
        private string _title;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.Default;

        protected override void InitiateParams()
        {
            // Only MenuType.Delivery gets the delivery text; every other menu type falls back to
            // the pickup text.
            _title = LpBackend.Instance.Menu.Type == MenuType.Delivery
                ? LpBackend.Instance.Menu.DeliveryFormText
                : LpBackend.Instance.Menu.PickUpFormText;
        }

        public override void SetupPrePaymentViews(ViewGroup container)
        {
            // An empty or null title hides the whole container, though the header view is still
            // inflated, given the title and added below.
            if(string.IsNullOrEmpty(_title))
                container.Visibility = ViewStates.Gone;
            TextView textView = LayoutInflater.From(this).Inflate(Resource.Layout.DelivaryFormHeader, container, false) as TextView;
            textView.Text = _title;
            container.AddView(textView);
        }

        public override void SetupPostPaymentViews(ViewGroup container)
        {
            // The fragment is kept in a field because Pay later reads its fields and answers.
            _formFragment = NativeFormFragment.NewInstance(NativeFormFragment.Type.DeliveryForm, WhenShow.Default);
            SupportFragmentManager.BeginTransaction().Add(container.Id, _formFragment).Commit();
        }

        public override void Pay()
        {
            LpBackend.Instance.OnClickedCompleteCheckoutButtonOnDeliveryFormScreen(_formFragment.Fileds as System.Collections.Generic.List<QuestionField>, _formFragment.GetAnswers(), true);
        }
    }
}
