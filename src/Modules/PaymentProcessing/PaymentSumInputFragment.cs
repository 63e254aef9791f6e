/*
 * A keypad fragment for entering a payment sum. In OnCreate it takes the payment object from
 * PaymentModule, its amount and its decimal-dot setting; OnCreateView then seeds the input and the
 * commission views. OnCreate must therefore run before OnCreateView. Each key change recomputes
 * _amount from the digit string and refreshes the sum shown with commission. Confirm hands the
 * last computed _amount back to PaymentModule.
 */
using System;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using BackendLibrary;

using Frontend.Activities;
using Frontend.Activities.Viewhelpers;

using TorriDor;

using Object = Java.Lang.Object;

namespace Modules.PaymentProcessing
{
    public class PaymentSumInputFragment : LpKeyboardFragment
    {
        private TextView _percentsValue;
        private TextView _percentsHeader;
        private TextView _amountHeader;
        private TextView _amountValue;

        /// <summary>
        /// Captured once in OnCreate from PaymentModule.Instance.PaymentObject.
        /// </summary>
        private IObjectForPayment _objectForPayment;

        /// <summary>
        /// Starts as the payment object's amount and is replaced on every TextChanged; this value
        /// is sent on confirm.
        /// </summary>
        private decimal _amount;

        public static PaymentSumInputFragment NewInstance()
        {
            // With ShowsDialog false, the fragment's view is embedded like a regular fragment
            // instead of being shown in a dialog window.
            var instance = new PaymentSumInputFragment
            {
                ShowsDialog = false
            };
            return instance;
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            _objectForPayment = PaymentModule.Instance.PaymentObject;
            _amount = _objectForPayment.GetPaymentAmount();

            IsDotEnabled = _objectForPayment.NeedToShowDot();

            // The empty input reads "0.00" when a decimal dot is allowed and "0" otherwise.
            DefaultValueNum = IsDotEnabled ? "0.00" : "0";
        }

        protected override int GetLayoutRes()
        {
            return Resource.Layout.fragment_payment_sum;
        }

        protected override void TextChanged(string text, string symbol, bool delete)
        {
            // The raw digit string is converted to a decimal by the backend.
            _amount = LpBackend.Instance.GetSumFromDigitsString(text);
            // _amountValue is null before OnCreateView. After that it is updated even when it was
            // hidden because no commission is shown.
            if (_amountValue != null)
            {
                _amountValue.Text = PaymentModule.Instance.PaymentProcessingModel.GetFormattedSumWithCommission(
                    _amount);
            }
                

            InputView.Text = text;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = base.OnCreateView(inflater, container, savedInstanceState);

            // The starting text is the initial amount formatted for the dot setting.
            InputView.Text = PaymentModule.GetDotFormattedText(_amount, IsDotEnabled);

            _percentsValue = root.FindViewById<TextView>(Resource.Id.paymentsum_payment_comission_tv);
            _percentsHeader = root.FindViewById<TextView>(Resource.Id.paymentsum_payment_comission_percent_tv); 
            _amountHeader = root.FindViewById<TextView>(Resource.Id.paymentsum_amount_header);                 
            _amountValue = root.FindViewById<TextView>(Resource.Id.paymentsum_amount);
                                          
            // Without a commission, all four commission and amount views are removed from the
            // layout.
            if (PaymentModule.Instance.PaymentProcessingModel.NeedToShowComission())
            {
                _percentsValue.Text = PaymentModule.Instance.PaymentProcessingModel.GetFormatComission();
                _amountValue.Text = PaymentModule.Instance.PaymentProcessingModel.GetFormattedSumWithCommission(
                    _amount);
            }
            else
            {
                _percentsHeader.Visibility = ViewStates.Gone;
                _percentsValue.Visibility = ViewStates.Gone;
                _amountHeader.Visibility = ViewStates.Gone;
                _amountValue.Visibility = ViewStates.Gone;
            }

            return root;
        }

        protected override void OnClickInputButton(string inputText)
        {
            // inputText is ignored; the amount comes from the last TextChanged, or from OnCreate
            // if no key was pressed.
            PaymentModule.Instance.OnClickedConfirmSumButton(_amount);
        }
    }
}
