/*
 * Base screen shared by the checkout activities. It fills the common checkout layout, sets the
 * toolbar title, wires the main pay button and the payment-method row, and leaves InitiateParams,
 * SetupPrePaymentViews, SetupPostPaymentViews and Pay to subclasses. It creates an AndroidPay
 * helper only when Android Pay is available and a Stripe key exists, then forwards lifecycle calls
 * and activity results to it. A ViewSwitcher shows either the Android Pay fragment or the bottom
 * pay button, chosen from the current payment method each time the screen resumes.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Frontend.Activities;
using BackendLibrary;
using Frontend.Customviews;
using Android.App;
using Utils.Customdrawables;
using Frontend.Utils.Androidextensions;
using TorriDor;

namespace Modules.PaymentProcessing
{
    public abstract class BaseCheckoutActivity : BaseActivity, IViewCheckout
    {
        private AndroidPay _androidPay;
        private BottomButton _bottomButton;
        private ViewSwitcher _paymentButtonSwitcher;
        private Android.Support.V7.Widget.Toolbar _toolbar;
        private TextView _paymentChooseButton;
        private CheckoutFields _checkoutFields;

        /// <summary>
        /// Taken from PaymentModule during OnCreate and passed to CheckoutFields, so subclasses can
        /// read it after base.OnCreate returns.
        /// </summary>
        protected IObjectForPayment ObjectForPayment { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.CheckoutLayout);

            ObjectForPayment = PaymentModule.Instance.PaymentObject;

            _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(_toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = PaymentModule.Instance.GetCheckoutScreenTitle();

            // The helper is created and configured before the rest of the views, so the Android
            // Pay fragment is already in its container when the switcher is set up below.
            if (CanPayViaAndroidPay())
            {
                _androidPay = new AndroidPay(this);
                _androidPay.SetupGoogleApiClient();
                _androidPay.SetupAndroidPayFragment(Resource.Id.AndroidPayButton);
            }

            _bottomButton = FindViewById<BottomButton>(Resource.Id.BottomButton);
            UpdatePaymentButtonText();
            _bottomButton.SetActionButtonClick((sender, args) =>
            {
                // PayActionPreventer gates the click, so a tap is ignored unless CanUse allows it.
                if (PaymentModule.Instance.PayActionPreventer.CanUse())
                {
                    Pay();
                }
            });
            _bottomButton.ActionButtonInvalidate();

            _paymentButtonSwitcher = FindViewById<ViewSwitcher>(Resource.Id.PaymentButtonViewSwitcher);
            _paymentButtonSwitcher.SetFadeAnimations();

            _checkoutFields = new CheckoutFields(this, ObjectForPayment);

            _checkoutFields.InitCheckoutFileds();

            _paymentChooseButton = FindViewById<TextView>(Resource.Id.PaymentChoose);
            // When the module says no method choice is needed, both the row and the button are
            // hidden, and the label text set later in SelectPaymentMethod simply stays invisible.
            if (PaymentModule.Instance.NeedToShowSelectPaymentMethodOnCheckoutScreen())
            {
                _paymentChooseButton.Click += (sender, args) =>
                {
                    PaymentModule.Instance.OnClickedShowPaymentMethodsOnCheckoutScreen();
                };
            }
            else
            {
                FindViewById(Resource.Id.PaymentMethodRow).Visibility = ViewStates.Gone;
                _paymentChooseButton.Visibility = ViewStates.Gone;
            }

            // Subclass hooks run after the common views exist, in this order: InitiateParams, then
            // the header, then the footer.
            InitiateParams();

            ViewGroup headerView = FindViewById<ViewGroup>(Resource.Id.headerView);

            SetupPrePaymentViews(headerView);

            ViewGroup footerView = FindViewById<ViewGroup>(Resource.Id.footerView);

            SetupPostPaymentViews(footerView);

            FindViewById<ImageView>(Resource.Id.actionReceiptLine).SetImageDrawable(Drawables.GetReceiptBorderDrawable(this));
        }

        /// <summary>
        /// Both conditions must hold: the frontend must report Android Pay available and the module
        /// must have a non-null Stripe key, which AndroidPay sends as the publishable key.
        /// </summary>
        bool CanPayViaAndroidPay()
        {
            return PaymentModule.Instance.Frontend.IsAndroidPayAvailable() && PaymentModule.Instance.GetStripeApiKey() != null;
        }

        /// <summary>
        /// Switches only when the wanted view is the next one, so repeated calls never flip it
        /// back. For example, if the Android Pay method is chosen and AndroidPayButton is next,
        /// ShowNext displays it; a second call finds BottomButton next and does nothing. A null
        /// method counts as not Android Pay.
        /// </summary>
        void ChoosePayButton(PaymentMethod paymentMethod)
        {
            if (paymentMethod != null && paymentMethod.Type == PaymentMethod.Types.AndroidPay)
            {
                if (_paymentButtonSwitcher.NextView.Id == Resource.Id.AndroidPayButton)
                {
                    _paymentButtonSwitcher.ShowNext();
                }
            }
            else if (_paymentButtonSwitcher.NextView.Id == Resource.Id.BottomButton)
            {
                _paymentButtonSwitcher.ShowNext();
            }
        }

        /// <summary>
        /// Request code 100 with an Ok result only refreshes the gift certificate and skips the
        /// base call. Every other result goes first to the AndroidPay helper, if one exists, and
        /// then to the base class.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] global::Android.App.Result resultCode, Intent data)
        {
            if (requestCode == 100 && resultCode == Result.Ok)
            {
                _checkoutFields.UpdateGiftCertificate();
            }
            else
            {
                if (_androidPay != null)
                {
                    await _androidPay.GetActivitiyResult(requestCode, resultCode, data);
                }
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }

        /// <summary>
        /// Re-reads the current payment method on each resume, so a choice made on another screen
        /// or in the chooser dialog updates the label and the pay button.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            SelectPaymentMethod();
        }

        /// <summary>
        /// OnStart and OnStop connect and disconnect the wallet client together with the activity;
        /// the null checks cover screens where Android Pay was not set up.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            if (_androidPay != null)
            {
                _androidPay.OnStart();
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_androidPay != null)
            {
                _androidPay.OnStop();
            }
        }

        protected abstract void InitiateParams();

        public void UpdateCheckoutFieldValue(CheckoutField field)
        {
            _checkoutFields.UpdateCheckoutFieldValue(field);
        }

        /// <summary>
        /// Also reachable through PaymentFrontend.SelectPaymentMethod while this screen is the
        /// current context. It shows the method's header, or the select prompt when no method is
        /// set, and then picks the matching pay button.
        /// </summary>
        public void SelectPaymentMethod()
        {
            var method = PaymentModule.Instance.GetCurrentPaymentMethod();
            if (method != null)
            {
                _paymentChooseButton.Text = method.Header;
            }
            else
            {
                _paymentChooseButton.Text = PaymentTexts.SELECT_PAYMENT_METHOD;
            }

            ChoosePayButton(method);
        }

        public void UpdatePaymentButtonText()
        {
            _bottomButton.ActionText.Text = PaymentModule.Instance.PaymentButtonName;
        }

        public abstract void SetupPrePaymentViews(ViewGroup container);

        public abstract void SetupPostPaymentViews(ViewGroup container);

        public abstract void Pay();
    }
}
