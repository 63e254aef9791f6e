/*
 * Shows the receipt for one digital-ordering order, found in LpBackend's DOEngine.Orders by the id
 * passed in the ORDER_ID extra. OnCreate fills the header fields and inflates a row for each cart
 * position through InitOrderInfoItem. It then writes the total, time and address, plus the
 * optional phone and number rows. The order total and each item price use a coin-style rendering
 * when the order or the position asks for it.
 */
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Utils.i18n;
using Frontend.Utils.Androidextensions;
using TorriDor;
using Utils.Customdrawables;

namespace Modules.DigitalOrdering
{
    [Activity(Theme = "@style/SyveTorTheme", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DigitalOrderingOrderInfoActivity : Frontend.Activities.BaseActivity
    {
        /// <summary>
        /// Intent extra key under which the caller passes the order id; a missing extra reads as
        /// -1.
        /// </summary>
        public const string OrderId = "ORDER_ID";

        public override ApplicationScreenType ScreenType
        {
            get { return ApplicationScreenType.DOOrderScreen; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Digitalordering_OrderInfoActivity_MainLayout);

            SupportActionBar.Title = I18N.ORDER_INFO_HEADER;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
           
            FindViewById<ImageView>(Resource.Id.ReceiptImage).SetImageDrawable(Drawables.GetReceiptBorderDrawable(this));

            var orderId = Intent.GetIntExtra(OrderId, -1);
            // FirstOrDefault yields null when no order has this id.
            var paidOrder = LpBackend.Instance.DOEngine.Orders.FirstOrDefault(o => o.OrderId == orderId);

            FindViewById<TextView>(Resource.Id.NumberValue).Text = paidOrder.GetFormattedNumberText();
            FindViewById<TextView>(Resource.Id.Status).Text = paidOrder.StatusString;

            var mainContainer = FindViewById<ViewGroup>(Resource.Id.MainReceiptContainer);
            // Emptied before filling so that only rows for this order's positions end up in the
            // receipt container.
            mainContainer.RemoveAllViews();

            foreach (var doCartEntity in paidOrder.Entities)
            {
                var orderInfoItem = LayoutInflater.From(this)
                    .Inflate(Resource.Layout.Digitalordering_OrderInfoActivity_OrderItem, mainContainer, false);
                InitOrderInfoItem(orderInfoItem, doCartEntity);
                mainContainer.AddView(orderInfoItem);
            }

            bool needToShowCoin;
            // GetFormattedSummary returns the total text and, through the out flag, whether it
            // must be drawn with the coin mark.
            var totalText = paidOrder.GetFormattedSummary(out needToShowCoin);

            FindViewById<TextView>(Resource.Id.TotalHeader).Text = I18N.DO_TOTAL;

            var totalValue = FindViewById<TextView>(Resource.Id.TotalValue);
            if (needToShowCoin)
            {
                // The coin variant appends " A" to the text and passes it to
                // SetTextWithLastSymbolCoin, which acts on the last symbol; the plain variant sets
                // the text unchanged.
                totalValue.SetTextWithLastSymbolCoin(totalText + " A");
            }
            else
            {
                totalValue.Text = totalText;
            }

            FindViewById<TextView>(Resource.Id.DateHeader).Text = paidOrder.OrderTimeHeader;
            FindViewById<TextView>(Resource.Id.DateValue).Text = paidOrder.GetFormattedTimeValue();

            FindViewById<TextView>(Resource.Id.OrderType).Text = paidOrder.Address;

            var phoneHeaderTextView = FindViewById<TextView>(Resource.Id.OrderPhoneHeader);
            phoneHeaderTextView.Text = paidOrder.DeliveryPhoneHeaderText;

            var phoneValueTextView = FindViewById<TextView>(Resource.Id.OrderPhoneValue);
            var numberValueTextView = FindViewById<TextView>(Resource.Id.Number);
            var numberValueHeaderTextView = FindViewById<TextView>(Resource.Id.NumberHeader);

            // Phone header and value are shown or hidden together, depending only on whether there
            // is a phone string to show; the header text was set above in either case.
            if (!string.IsNullOrEmpty(paidOrder.DeliveryServicePhoneToShow))
            {
                phoneHeaderTextView.Visibility = ViewStates.Visible;
                phoneValueTextView.Visibility = ViewStates.Visible;

                phoneValueTextView.Text = paidOrder.DeliveryServicePhoneToShow;
            }
            else
            {
                phoneHeaderTextView.Visibility = ViewStates.Gone;
                phoneValueTextView.Visibility = ViewStates.Gone;
            }

            // The number row appears only when the order carries custom text in place of a POS id,
            // yet its value still comes from GetFormattedNumber.
            if (string.IsNullOrEmpty(paidOrder.CustomTextToShowInsteadOfPosId))
            {
                numberValueTextView.Visibility = ViewStates.Gone;
                numberValueHeaderTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                numberValueTextView.Visibility = ViewStates.Visible;
                numberValueHeaderTextView.Visibility = ViewStates.Visible;

                numberValueTextView.Text = paidOrder.GetFormattedNumber();
            }
        }

        /// <summary>
        /// Fills one inflated receipt row with title, count and total price, using the coin
        /// rendering when the position's own flag asks for it. The modifiers line is hidden when
        /// there is no modifier text.
        /// </summary>
        private void InitOrderInfoItem(View root, DOCartPosition doCartEntity)
        {
            root.FindViewById<TextView>(Resource.Id.Name).Text = doCartEntity.Title;
            root.FindViewById<TextView>(Resource.Id.Count).Text = doCartEntity.Count.ToString();

            var priceTextView = root.FindViewById<TextView>(Resource.Id.Price);
             
            if (doCartEntity.Position.NeedToShowCoin)
            {
                priceTextView.SetTextWithLastSymbolCoin(doCartEntity.GetTotalPriceString() + " A");
            }
            else
            {
                priceTextView.Text = doCartEntity.GetTotalPriceString();
            }

            var modifiersTextView = root.FindViewById<TextView>(Resource.Id.Modifiers);
            modifiersTextView.Visibility = string.IsNullOrEmpty(doCartEntity.ModifiersText) ? ViewStates.Gone : ViewStates.Visible;
            modifiersTextView.Text = doCartEntity.ModifiersText;
        }
    }
}
