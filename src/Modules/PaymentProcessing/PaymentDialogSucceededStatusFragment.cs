/*
 * Shows a non-cancelable payment-result dialog with an icon, a message and a single Done button.
 * NewInstance stores the message and success flag in the arguments bundle and keeps the callback
 * in a field, and OnCreateView reads both back when building the view. Pressing Done runs the
 * callback if one was given, otherwise returns to the main screen only on success, then dismisses.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Frontend.Customviews;
using Frontend.Helpers;
using BackendLibrary;
using BackendLibrary.Utils.i18n;
using Utils;

namespace Modules.PaymentProcessing
{
    public class PaymentDialogSucceededStatusFragment : SafeDialogFragment
    {
        /// <summary>
        /// Run by the Done button; when null, the button falls back to the success-dependent
        /// navigation instead.
        /// </summary>
        private System.Action _action;

        /// <summary>
        /// OnCreateView reads both argument keys set here, so instances should come from this
        /// factory; Cancelable false means the dialog closes only through Done.
        /// </summary>
        public static PaymentDialogSucceededStatusFragment NewInstance(string message, bool success, System.Action action)
        {

            var fragment = new PaymentDialogSucceededStatusFragment();
            fragment._action = action;
            var args = new Bundle();

            args.PutString("MESSAGE_TEXT", message);
            args.PutBoolean("IS_SUCCEEDED", success);
            fragment.Arguments = args;
            fragment.Cancelable = false;

            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // NoFrame removes the standard dialog frame so the inflated layout provides the whole
            // look.
            SetStyle((int)DialogFragmentStyle.NoFrame, 16973833);
        }

        public override ApplicationScreenType ScreenType
        {
            get
            {
                return ApplicationScreenType.PaymentStatusScreen;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view = inflater.Inflate(Resource.Layout.ConfirmationStatusDialog, null) as ViewGroup;


            NavigationButtonsView actionButtonsView = view.FindViewById<NavigationButtonsView>(Resource.Id.Navigation_Buttons);

            TextView iconTextView = view.FindViewById<TextView>(Resource.Id.Icon);
            TextView header = view.FindViewById<TextView>(Resource.Id.Dialog_Header);
            TextView description = view.FindViewById<TextView>(Resource.Id.Dialog_Description);

            Typeface typeface = FontsLoader.LoadTypeface(Activity, "icon_fonts.ttf");
            iconTextView.SetTypeface(typeface, TypefaceStyle.Normal);
            // A missing flag defaults to true, so the success glyph appears when the argument is
            // absent.
            iconTextView.Text = (Arguments.GetBoolean("IS_SUCCEEDED", true)) ? "2" : "3";

            // With no callback and a false flag, Done only closes the dialog; the callback or
            // navigation always runs before Dismiss.
            actionButtonsView.SetOneLongAccentButton(I18N.DONE, (sender, args) =>
                {
                    if (_action != null)
                    {
                        _action();
                    }
                    else if (Arguments.GetBoolean("IS_SUCCEEDED", true))
                    {
                        LpBackend.Instance.Frontend.ShowMainScreen();
                    }
                    
                    Dismiss();
                });

            description.Text = Arguments.GetString("MESSAGE_TEXT");
            return view;
        }

    }



}
