/*
 * Builds the details screen for the bill whose id arrives in the "ITEM_ID" intent extra, reading
 * all its data from the LpBackend singleton during OnCreate. The bill's
 * IsFullDetalizationAvailable result picks one of two layouts. One is a detalization view that
 * inflates a row for each bill part and may add an amount-due block. The other is a tariff view
 * filled from the bill's Tariff. The same flag also picks the title source and the status header
 * text, and for detalization bills a non-blank description is shown as a popup. A pay button
 * appears only when the bill allows it, and the Up arrow closes the screen.
 */
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Customviews;

namespace Modules.Billing
{
    [Activity(Theme = "@style/SyveTorTheme", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class BillActivity : Frontend.Activities.BaseActivity
    {

        private NavigationButtonsView _navigationButtons;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.BillScreen;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Billing_BillActivity_MainLayout);

            ShowPointsAction = false;

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Without loaded billing data there is nothing to show, so the id is logged (-1 when
            // the extra is absent) and the activity finishes before any view is filled.
            if (LpBackend.Instance.Billing == null)
            {
                LpLogger.LOG_E("No bill exist for id " + Intent.GetIntExtra("ITEM_ID", -1));
                Finish();
                return;
            }

            SupportActionBar.Title = LpBackend.Instance.Billing == null ? "" : LpBackend.Instance.Billing.Header;
            var bill = LpBackend.Instance.GetBillById(Intent.GetIntExtra("ITEM_ID", -1));

            // Detalization bills take their title from the category whose Id equals the bill's
            // SectionId; if none matches, the ?. leaves the title null. Other bills use their own
            // name.
            if (bill.IsFullDetalizationAvailable())
            {
                SupportActionBar.Title = LpBackend.Instance.Billing.BillCategories.FirstOrDefault(category => category.Id == bill.SectionId)?.HeaderText;
            }
            else
            {
                SupportActionBar.Title = bill.Name;
            }

            FindViewById<TextView>(Resource.Id.CurrentStatus).Text = bill.IsFullDetalizationAvailable() ?
                I18N.BILL_CURRENT_STATUS_HEADER_DETALIZATION : I18N.BILL_CURRENT_STATUS_HEADER_TARIFF;
     
            FindViewById<TextView>(Resource.Id.BillNumber).Text = bill.BillNumberToShow;

            // In the tariff layout the description fills the Category slot, which is why the popup
            // at the end of OnCreate is shown only for detalization bills.
            FindViewById<TextView>(Resource.Id.Category).Text = bill.IsFullDetalizationAvailable() ? bill.Name : bill.Description;
            FindViewById<TextView>(Resource.Id.PaymentInfo).Text = bill.GetFormattedTotalPaymentPriceVisible();
			// The amount text gets one of two fixed colours, chosen by NeedToPay.
			FindViewById<TextView>(Resource.Id.PaymentInfo).SetTextColor(bill.NeedToPay() ? Color.Rgb(235, 90, 90) : Color.Rgb(70, 164, 107));

            if (bill.IsFullDetalizationAvailable())
            {
                // The two main containers are toggled as a pair so that just one of them is
                // visible.
                FindViewById<View>(Resource.Id.TotalPaymentMainContainer).Visibility = ViewStates.Visible;
                FindViewById<View>(Resource.Id.TariffStatusMainContainer).Visibility = ViewStates.Gone;

                FindViewById<TextView>(Resource.Id.TotalPaymentHeader).Text = bill.CurrentBillText;
                FindViewById<TextView>(Resource.Id.TotalPaymentValue).Text = bill.GetFormattedCurrentBillValue();

                var billPartMainContainer = FindViewById<ViewGroup>(Resource.Id.BillPartMainContainer);
                // Cleared first so the part rows are not added after whatever this container
                // already holds.
                billPartMainContainer.RemoveAllViews();

                foreach (var billPart in bill.Detalization)
                {
                    // attachToRoot is false, so the row takes its layout params from the container
                    // but joins it only through the AddView call below.
                    var root = LayoutInflater.From(this).Inflate(Resource.Layout.Billing_BillActivity_BillPartItem, billPartMainContainer, false) as ViewGroup;
                    root.FindViewById<TextView>(Resource.Id.BillPartName).Text = billPart.BillPartName;
                    root.FindViewById<TextView>(Resource.Id.BillPartValue).Text = billPart.GetFormattedBillPartValue();
                    billPartMainContainer.AddView(root);
                }

                // The amount-due block is only switched on here; when NeedToPay is false it keeps
                // the visibility given in the layout.
                if (bill.NeedToPay())
                {
                    FindViewById<View>(Resource.Id.NeedPayFullContainer).Visibility = ViewStates.Visible;
                    FindViewById<TextView>(Resource.Id.NeedPayHeader).Text = I18N.NEED_TO_PAY_HEADER;
                    FindViewById<TextView>(Resource.Id.NeedPayValue).Text = bill.GetFormattedTotalPaymentPrice();
                }
            }
            else
            {
                FindViewById<View>(Resource.Id.TotalPaymentMainContainer).Visibility = ViewStates.Gone;
                FindViewById<View>(Resource.Id.TariffStatusMainContainer).Visibility = ViewStates.Visible;

                FindViewById<TextView>(Resource.Id.StatusHeader).Text = I18N.TARIFF_PAYMENT_HEADER;
                FindViewById<TextView>(Resource.Id.StatusValue).Text = bill.GetTariffStatusString();
                FindViewById<TextView>(Resource.Id.TariffHeader).Text = bill.Tariff.CurrentTariffHeader;
                FindViewById<TextView>(Resource.Id.FeeHeader).Text = bill.Tariff.ChargePeriodHeader;
                FindViewById<TextView>(Resource.Id.TariffValue).Text = bill.Tariff.CurrentTariffName;
                FindViewById<TextView>(Resource.Id.FeeValue).Text = bill.Tariff.GetFormattedChargePeriodValue();
            }

            _navigationButtons = FindViewById<NavigationButtonsView>(Resource.Id.NavigationButtons);

            // The button caption comes from the shared billing data, while the click hands this
            // particular bill to the backend's pay handler.
            if (bill.PaymentButtonEnabled)
            {
                _navigationButtons.SetOneLongAccentButton(LpBackend.Instance.Billing.PaymentButtonName, (sender, args) =>
                {
                    LpBackend.Instance.OnClickedPayButtonOnBillScreen(bill);
                });
            }
            else
            {
                // With payments disabled the whole navigation bar is hidden rather than left
                // empty.
                _navigationButtons.Visibility = ViewStates.Gone;
            }

            if (!string.IsNullOrWhiteSpace(bill.Description) && bill.IsFullDetalizationAvailable())
            {
                LpBackend.Instance.Frontend.ShowPopup(bill.Description);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The Up arrow enabled in OnCreate arrives as Android.Resource.Id.Home and just
                // finishes the activity; every other item goes to the base class.
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
