/*
 * Builds the checkout summary rows from the payment object's CheckoutStructure, inflating one
 * layout per field by type. Tip rows get percent minus/plus controls, Total rows a value row,
 * GiftCertificate a two-state ViewSwitcher, and every other type a common row. The tip value view,
 * the total value view and the switcher are kept so that UpdateCheckoutFieldValue can refresh them
 * in place. Until InitCheckoutFileds has built them, those references are null and updates do
 * nothing. Tip changes go through the payment object, and gift certificate state is read from the
 * GiftCertificatesModule singleton.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using BackendLibrary;

using Frontend.Activities.Viewhelpers;
using Frontend.Helpers;
using Frontend.Utils.Androidextensions;

using TorriDor;

using Android.Views;
using Android.Widget;

namespace Modules.PaymentProcessing
{
    public class CheckoutFields : ActivityViewExtractor
    {
        /// <summary>
        /// Supplies the row structure, the default tip and the tip increase/decrease logic.
        /// </summary>
        private readonly IObjectForPayment _objectForPayment;

        //Сумма заказа
        private TextView _total;

        //Сумма "спасибо"
        private TextView _tip;

        /// <summary>
        /// The same activity passed to base; it is used for inflation and color lookups.
        /// </summary>
        private readonly Context _context;

        /// <summary>
        /// Null until a GiftCertificate field has been inflated.
        /// </summary>
        private ViewSwitcher _giftCertificateSwitcher;

        public CheckoutFields(Activity activity, IObjectForPayment objectForPayment) : base(activity)
        {
            _context = activity;
            _objectForPayment = objectForPayment;
        }

        /// <summary>
        /// Rows are appended in CheckoutStructure order. A second call appends another set and
        /// repoints _tip, _total and the switcher to the new rows.
        /// </summary>
        public void InitCheckoutFileds()
        {
            LinearLayout filedsLayout = FindViewById<LinearLayout>(Resource.Id.linnerCheckout);
            foreach (var field in _objectForPayment.CheckoutStructure)
            {
                switch (field.Type)
                {
                    case CheckoutField.CheckoutFieldTypes.Tip:
                        InflateTipCheckoutField(filedsLayout, field);
                        break;

                    case CheckoutField.CheckoutFieldTypes.Total:
                        InflateTotalCheckoutField(filedsLayout, field);
                        break;

                    case CheckoutField.CheckoutFieldTypes.GiftCertificate:
                        InflateGiftCertificate(filedsLayout);
                        break;

                    default:
                        InflateCommonCheckoutFileld(filedsLayout, field);
                        break;
                }
            }
        }

        /// <summary>
        /// Only Tip, Total and GiftCertificate rows are refreshed; rows of other types keep the
        /// text they got at inflation. The GiftCertificate case ignores the field's contents and
        /// re-reads the current selection from the module.
        /// </summary>
        public void UpdateCheckoutFieldValue(CheckoutField field)
        {
            if (field.Type == CheckoutField.CheckoutFieldTypes.Tip)
            {
                if (_tip != null)
                {
                    _tip.Text = field.FormattedValue;
                }
                return;
            }

            if (field.Type == CheckoutField.CheckoutFieldTypes.Total)
            {
                if (_total != null)
                {
                    _total.Text = field.FormattedValue;
                }
                return;
            }

            if (field.Type == CheckoutField.CheckoutFieldTypes.GiftCertificate)
            {
                if (_giftCertificateSwitcher != null)
                {
                    UpdateGiftCertificate();
                }
            }
        }

        /// <summary>
        /// The switcher has a selected child and an unselected child, and NextView is the hidden
        /// one. If a certificate is selected while the unselected view shows, NextView is the
        /// selected view, so ShowNext flips to it; if the selected view already shows, nothing
        /// flips. The switcher must be non-null before this runs.
        /// </summary>
        public void UpdateGiftCertificate()
        {
            var giftCertificate = GiftCertificatesModule.Instance.GetCurrentSelectedGiftCertificate();
            if (giftCertificate != null)
            {
                if (_giftCertificateSwitcher.NextView.Id == Resource.Id.checkout_item_giftcertificate_selected)
                {
                    _giftCertificateSwitcher.ShowNext();
                }
                // The certificate number is rewritten on every call, even when the view did not
                // flip.
                _giftCertificateSwitcher.FindViewById<TextView>(Resource.Id.checkout_item_giftcertificate_selected_value)
                    .Text = giftCertificate.FormattedNumber;
            }
            else
            {
                if (_giftCertificateSwitcher.NextView.Id == Resource.Id.checkout_item_giftcertificate_unselected)
                {
                    _giftCertificateSwitcher.ShowNext();
                } 
            }
        }

        private void InflateGiftCertificate(LinearLayout checkoutFiledsContainer)
        {
            // The layout's root must be a ViewSwitcher; the as-cast gives null otherwise.
            _giftCertificateSwitcher =
                LayoutInflater.From(_context).Inflate(Resource.Layout.checkout_item_giftcertificate,
                    checkoutFiledsContainer, false) as ViewSwitcher;

            _giftCertificateSwitcher.SetFadeAnimations();

            // The click handlers only notify GiftCertificatesModule; the switcher itself changes
            // only when UpdateGiftCertificate runs again.
            _giftCertificateSwitcher.FindViewById(Resource.Id.checkout_item_giftcertificate_unselected).Click += (sender, args) =>
            {
                GiftCertificatesModule.Instance.OnClickedUseGiftCertificateForPayment();
            };

            _giftCertificateSwitcher.FindViewById(Resource.Id.checkout_item_giftcertificate_cancel).Click += (sender, args) =>
            {
                GiftCertificatesModule.Instance.OnClickedCancelUsingGiftCertificateForPayment();
            };

            // This syncs the switcher to the current selection before the row is added to the
            // container.
            UpdateGiftCertificate();

            checkoutFiledsContainer.AddView(_giftCertificateSwitcher);
        }

        private void InflateTotalCheckoutField(ViewGroup parentView, CheckoutField field)
        {
            View containerTotal = LayoutInflater.From(_context).Inflate(Resource.Layout.checkout_item_total, parentView, false);
            // Kept so later Total updates can rewrite this row's value.
            _total = containerTotal.FindViewById<TextView>(Resource.Id.checkout_item_total_value);
            FillCheckoutFiled(containerTotal, field);
            parentView.AddView(containerTotal);
        }

        private void InflateCommonCheckoutFileld(ViewGroup parentView, CheckoutField field)
        {
            View containerCommon = LayoutInflater.From(_context).Inflate(Resource.Layout.checkout_item_common, parentView, false);
            FillCheckoutFiled(containerCommon, field);
            parentView.AddView(containerCommon);
        }

        private void InflateTipCheckoutField(ViewGroup parentView, CheckoutField field)
        {
            View containerTip = LayoutInflater.From(_context).Inflate(Resource.Layout.checkout_item_tip, parentView, false);
            FillCheckoutFiled(containerTip, field);

            TextView percentView = containerTip.FindViewById<TextView>(Resource.Id.checkout_item_tip_percent_value);
            // A DefaultTip of 15 shows as "15%".
            percentView.Text = _objectForPayment.DefaultTip + "%";

            TextView percentMinusView = containerTip.FindViewById<TextView>(Resource.Id.checkout_item_tip_percent_minus);
            TextView percentPlusView = containerTip.FindViewById<TextView>(Resource.Id.checkout_item_tip_percent_plus);

            percentMinusView.SetIconFontSymbol("-");
            percentPlusView.SetIconFontSymbol("+");

            percentMinusView.Click += (sender, args) =>
            {
                string valueText = percentView.Text;
                // The current percent text is passed by ref, and whatever string comes back is
                // displayed.
                _objectForPayment.TipPercentDecreaseClick(ref valueText);
                percentView.Text = valueText;
            };

            percentPlusView.Click += (sender, args) =>
            {
                string valueText = percentView.Text;
                _objectForPayment.TipPercentIncreaseClick(ref valueText);
                percentView.Text = valueText;
            };

            // The tip row's amount view uses the same id as the total row's value view, so it is
            // found within this row's container and kept in _tip.
            TextView tipView = containerTip.FindViewById<TextView>(Resource.Id.checkout_item_total_value);
            _tip = tipView;

            parentView.AddView(containerTip);
        }

        /// <summary>
        /// Every row layout must contain views with ids checkout_item_title and
        /// checkout_item_total_value.
        /// </summary>
        private void FillCheckoutFiled(View container, CheckoutField field)
        {
            TextView headerView = container.FindViewById<TextView>(Resource.Id.checkout_item_title);
            headerView.Text = field.Header;
            TextView valueView = container.FindViewById<TextView>(Resource.Id.checkout_item_total_value);
            valueView.Text = field.FormattedValue;

            // Discount rows get both their header and their value drawn in gray.
            if (field.Type == CheckoutField.CheckoutFieldTypes.Discount)
            {
                headerView.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.gray_levkii)));
                valueView.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.gray_levkii)));
            }
        }
    }
}
