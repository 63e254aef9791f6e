/*
 * Shows a payment success dialog with a header and an amount. NewInstance places both in the
 * fragment's arguments, and OnCreateView reads them back. The close button dismisses the dialog,
 * and ShowMessage displays it through the SafeDialogFragment base. Exceptions in OnCreate or
 * OnCreateView are logged and the dialog is cancelled, so they don't propagate.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using TorriDor;
using BackendLibrary.LogFolder;
using Utils;
using BackendLibrary.Utils.i18n;

namespace Modules.Billing
{
    public class BillSucceededFragment : SafeDialogFragment
    {
        public static BillSucceededFragment NewInstance(String textHeader, String textValue)
        {
            var f = new BillSucceededFragment();
            var args = new Bundle();
            // The values travel in the arguments bundle, so they are still there if the system
            // recreates the fragment.
            args.PutString("MESSAGE_TEXT", textHeader);
            args.PutString("MESSAGE_AMOUNT", textValue);
            f.Arguments = args;
            return f;

        }

        string _textHeader;
        string _textValue;

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // The no-title style has to be applied here, before the dialog is created.
                SetStyle(StyleNoTitle, global::Android.Resource.Style.ThemeBlackNoTitleBar);
            }
            catch (System.Exception ex)
            {
                LpLogger.LOG_W("Super error in OnCreate of SuperPointsDialogFragment ", ex);

                // The dialog may not exist yet at this point, hence the null check before
                // cancelling.
                if(Dialog != null)
                {
                    //if dialog'e fragment was dismissed prior to super.OnCreate, that normally shouldn't happened we trying to close it as fast as possble
                    Dialog.Cancel();
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                // Inflated with no parent; the dialog window becomes its container.
                View _view = inflater.Inflate(Resource.Layout.bil_bill_succeeded_dialog_fragment, null);

                TextView textTv = _view.FindViewById<TextView>(Resource.Id.header_txt);
                TextView amountTv = _view.FindViewById<TextView>(Resource.Id.payment_amount_tv);

                Button closeBtn = _view.FindViewById<Button>(Resource.Id.close_btn);
                closeBtn.Click += (sender, e) => Dismiss();

                textTv.Text = Arguments.GetString("MESSAGE_TEXT");
                amountTv.Text = Arguments.GetString("MESSAGE_AMOUNT");

                return _view;
            }
            catch (System.Exception ex)
            {
                LpLogger.LOG_E("Super error in OnCreateView of SuperPointsDialogFragment ", ex);

                // Cancelling closes the dialog, which would otherwise be left with no content
                // view.
                Dialog.Cancel();
                return null;
            }
        }

        public void ShowMessage()
        {
            ShowFragment();
        }
    }
}
