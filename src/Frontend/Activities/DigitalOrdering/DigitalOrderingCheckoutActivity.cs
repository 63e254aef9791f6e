/*
 * Checkout screen for the backend's current digital order, which InitiateParams stores in _order
 * before the setup methods dereference it. SetupPrePaymentViews adds the address and the time
 * header. For delivery it also adds an address-details field plus date and time spinners; for any
 * other order it adds a single time text. SetupPostPaymentViews adds a form fragment only when the
 * order has a form. Pay reads these controls back, stores the chosen delivery date and time on the
 * order, and passes the form answers to DOOrder.Pay.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.FormProxy;
using BackendLibrary.Utils.i18n;
using Frontend.Fragments;
using Modules.PaymentProcessing;
using TorriDor.Modules.DigitalOrdering;

namespace Frontend.Activities.DigitalOrdering
{
    /// <summary>
    /// Оформление цифрового заказа: адрес (и квартира для доставки), день и время, форма процесса; оплата - DOOrder.Pay
    /// </summary>
    [Activity(Theme = "@style/SyveTorTheme.BaseNoActionBar.CheckoutScreen", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateAlwaysHidden)]
    public class DigitalOrderingCheckoutActivity : BaseCheckoutActivity
    {
        private DOOrder _order;
        private Spinner _dateSpinner;
        private Spinner _timeSpinner;
        private EditText _address2Input;
        private NativeFormFragment _formFragment;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.DOCheckoutScreen;

        protected override void InitiateParams()
        {
            _order = LpBackend.Instance.DOEngine.CurrentOrder;
        }

        public override void SetupPrePaymentViews(ViewGroup container)
        {
            container.AddView(new TextView(this) { Text = _order.Address });

            if (_order.IsDelivery())
            {
                _address2Input = new EditText(this) { Hint = I18N.DO_ADDRESS_DETAILS, Text = _order.Address2 };
                container.AddView(_address2Input);
            }

            container.AddView(new TextView(this) { Text = _order.TimeHeader });

            int selectedDateIndex;
            // selectedDateIndex is used as a position in this key list, both for the spinner
            // selection and for picking the date given to FillTimes.
            var dates = _order.GetDateControlValues(out selectedDateIndex).Keys.ToList();
            if (!_order.IsDelivery())
            {
                // самовывоз и заказ в зале - как можно скорее
                container.AddView(new TextView(this) { Text = _order.GetFormattedTimeValue() });
                return;
            }

            _dateSpinner = new Spinner(this);
            _dateSpinner.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, dates);
            _dateSpinner.SetSelection(selectedDateIndex);
            container.AddView(_dateSpinner);

            _timeSpinner = new Spinner(this);
            container.AddView(_timeSpinner);
            // Times are filled once for the preselected date. After that, the ItemSelected handler
            // refills them by position in the same dates list whenever the date changes.
            FillTimes(dates[selectedDateIndex]);
            _dateSpinner.ItemSelected += (sender, args) => FillTimes(dates[args.Position]);
        }

        private void FillTimes(string date)
        {
            int selectedTime;
            var times = _order.GetTimeControlValues(date, out selectedTime);
            _timeSpinner.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, times);
            // With an empty time list nothing is selected, so SelectedItem stays null and Pay
            // shows the cannot-process popup for the current zone.
            if (times.Count > 0)
                _timeSpinner.SetSelection(selectedTime);
        }

        public override void SetupPostPaymentViews(ViewGroup container)
        {
            // Without a form, no fragment is created, and Pay then sends an empty answer list.
            if (_order.Form == null)
                return;
            _formFragment = NativeFormFragment.NewInstance(NativeFormFragment.Type.DigigitalOrdering);
            SupportFragmentManager.BeginTransaction().Add(container.Id, _formFragment).Commit();
        }

        public override void Pay()
        {
            var proxies = _formFragment != null ? _formFragment.GetAnswers() : new List<IFormProxy>();
            if (!_order.IsDelivery())
            {
                // Non-delivery orders pay with no date and no address details, because the
                // spinners and the details field were never created for them.
                _order.Pay(null, proxies);
                return;
            }

            var date = _dateSpinner.SelectedItem?.ToString();
            var time = _timeSpinner.SelectedItem?.ToString();
            if (string.IsNullOrEmpty(time))
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.WE_CANNOT_PROCESS_YOUR_ORDER(_order.CurrentZone));
                return;
            }
            // The date and time are stored on the order before paying. Pay also receives the date
            // and the details text directly.
            _order.SetDate(date);
            _order.SetTime(time);
            _order.Pay(date, proxies, _address2Input.Text);
        }
    }
}
