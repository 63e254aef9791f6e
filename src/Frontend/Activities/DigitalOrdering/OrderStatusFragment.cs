/*
 * Full-screen dialog fragment showing the status of one paid digital order, looked up in
 * DOEngine.Orders by the id in its arguments, together with a message. The message goes into the
 * collapsing toolbar title when the layout has one, otherwise into a plain status text view. The
 * view shows the order time, number and address, and an optional support phone group whose text
 * can be tapped to call. The bottom button and the back key, routed through a KeyListener attached
 * on each resume, both end in ReadyOnClick, which leaves the screen and then notifies the backend.
 */
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.LogFolder;
using Frontend.Customviews;
using Frontend.Utils.Androidextensions;
using TorriDor;
using System.Linq;
using Utils;

namespace Frontend.Activities.DigitalOrdering
{
    public class OrderStatusFragment : SafeDialogFragment, KeyListener.IBackPressableFragment
    {
        /// <summary>
        /// Argument keys written by InitBundle and NewInstance and read back in OnCreate.
        /// </summary>
        public const string OrderId = "ORDER_ID";
        public const string Message = "MESSAGE";

        private DOPaidOrder _order;
        private string _message;
        /// <summary>
        /// Builds the same bundle as NewInstance(int, string) but also logs it, for callers that
        /// later pass it to NewInstance(Bundle).
        /// </summary>
        public static Bundle InitBundle(int orderId, string message)
        {
            LpLogger.LOG_D($"OrderStatusFragment.InitBundle orderId: {orderId}, message: {message}");
            var bundle = new Bundle();
            bundle.PutInt(OrderId, orderId);
            bundle.PutString(Message, message);
            return bundle;
        }

        public override ApplicationScreenType ScreenType => ApplicationScreenType.DOStatusScreen;

        public static OrderStatusFragment NewInstance(int orderId, string message)
        {
            var fragment = new OrderStatusFragment();
            var args = new Bundle();
            args.PutInt(OrderId, orderId);
            args.PutString(Message, message);
            fragment.Arguments = args;
            return fragment;
        }

        public static OrderStatusFragment NewInstance(Bundle fragmentArguments)
        {
            return new OrderStatusFragment { Arguments = fragmentArguments };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            SetStyle(StyleNoTitle, Resource.Style.RoundedFullScreenDialog);
            // SetStyle comes before the dialog is created; a missing order id argument defaults to
            // -1 and the first order with a matching id is used.
            _order = LpBackend.Instance.DOEngine.Orders.FirstOrDefault(o => o.OrderId == Arguments.GetInt(OrderId, -1));
            _message = Arguments.GetString(Message);
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // inflate the layout
            View v = inflater.Inflate(Resource.Layout.fragment_do_order_status, container, false) as ViewGroup;

            var statusTitle = v.FindViewById<TextView>(Resource.Id.status_title);
            var orderTitle = v.FindViewById<TextView>(Resource.Id.order_title);
            var orderValue = v.FindViewById<TextView>(Resource.Id.order_value);
            var timeValue = v.FindViewById<TextView>(Resource.Id.time_value);
            var numberValue = v.FindViewById<TextView>(Resource.Id.number_value);
            var needHelpTitle = v.FindViewById<TextView>(Resource.Id.needhelp_title);
            var needHelpValue = v.FindViewById<TextView>(Resource.Id.needhelp_value);
            var addressValue = v.FindViewById<TextView>(Resource.Id.order_address);
            var iconReady = v.FindViewById<TextView>(Resource.Id.icon_ready);
            var titleCustom = v.FindViewById<TextView>(Resource.Id.toolbar_collapsing);
            var cookingTime = v.FindViewById<TextView>(Resource.Id.cooking_time);

            var collapsing = v.FindViewById<CollapsingToolbarLayout>(Resource.Id.toolbar_layout);
            // The layout may or may not contain a collapsing toolbar; when it does, the message
            // becomes its title and the separate status text is hidden.
            if (collapsing != null)
            {
                collapsing.Title = _message;
                statusTitle.Visibility = ViewStates.Gone;
            }
            else
            {
                statusTitle.Visibility = ViewStates.Visible;
                statusTitle.Text = _message;
            }

            // Custom text replaces the time and number: it is shown in iconReady while timeValue
            // and numberValue are hidden, although numberValue still receives its text below.
            if (string.IsNullOrEmpty(_order.CustomTextToShowInsteadOfPosId))
            {
                iconReady.Visibility = ViewStates.Gone;
            }
            else
            {
                iconReady.Visibility = ViewStates.Visible;
                iconReady.Text = _order.CustomTextToShowInsteadOfPosId;
                timeValue.Visibility = ViewStates.Gone;
                numberValue.Visibility = ViewStates.Gone;
            }
            orderTitle.Text = _order.OrderTimeHeader;
            orderValue.Text = _order.GetFormattedTimeValue();
            //number
            numberValue.Text = _order.GetFormattedNumber();
            //address
            cookingTime.Text = _order.Address;

            var needHelpGroup = v.FindViewById(Resource.Id.need_help_group);

            // A phone number that is empty or only whitespace hides the whole help group; the
            // shown number and the dialled number come from two separate order fields.
            if (string.IsNullOrWhiteSpace(_order.DeliveryServicePhoneToShow))
            {
                needHelpGroup.Visibility = ViewStates.Gone;
            }
            else
            {
                needHelpGroup.Visibility = ViewStates.Visible;

                needHelpTitle.Text = BackendLibrary.Utils.i18n.I18N.NEED_HELP.ToUpper();
                needHelpValue.Text = BackendLibrary.Utils.i18n.I18N.DO_CALL_SUPPORT(_order.DeliveryServicePhoneToShow);

                needHelpTitle.Visibility = ViewStates.Visible;
                needHelpValue.Visibility = ViewStates.Visible;
                // The call uses DeliveryServicePhoneToCall, not the number shown in the text.
                needHelpValue.Click += (sender, e) => LpBackend.Instance.Frontend.MakeCall(_order.DeliveryServicePhoneToCall);
            }

            // addressValue only carries an icon-font symbol; the address text itself is put into
            // cookingTime above.
            addressValue.SetIconFontSymbol("v");

            var bottom = v.FindViewById<BottomButton>(Resource.Id.bottomButton);
            // The handler is hooked up before ActionButtonInvalidate is called on the bottom
            // button.
            bottom.ActionButton.Click += ReadyOnClick;
            bottom.ActionButtonInvalidate();

            // Sets the engine's message-center flag each time this view is created.
            BackendLibrary.Backend.EngineFolder.Engine.Instance.MessageCenter.IsMessageShowing = true;
            
            return v;
        }

        private void ReadyOnClick(object sender, System.EventArgs eventArgs)
        {
            // Inside MainScreenActivity the dialog is simply dismissed; from any other host the
            // main screen is opened instead. In both cases the backend is notified afterwards.
            if (Activity is MainScreenActivity)
            {
                Dismiss();
            }
            else
            {
                LpBackend.Instance.Frontend.ShowMainScreen();
            }

            LpBackend.Instance.OnClickedDoneButtonOnOrderStatusScreen();
        }

        public override void OnResume()
        {
            base.OnResume();

            // The root view must be focusable in touch mode and hold focus to receive key events;
            // the KeyListener gets this fragment as its IBackPressableFragment and is attached
            // again on every resume.
            View.FocusableInTouchMode = true;

            View.RequestFocus();

            View.SetOnKeyListener(new KeyListener(this));
        }

        public void OnBackPressed()
        {
            // Back behaves exactly like the done button; the null sender and arguments are not
            // read by ReadyOnClick.
            ReadyOnClick(null, null);
        }
    }
}
