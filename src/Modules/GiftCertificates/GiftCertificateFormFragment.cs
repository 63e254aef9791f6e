/*
 * Shows the payment confirmation page for a gift certificate: the name, price and preview of the
 * item and image chosen earlier, plus an email field. All data comes from the host, cast to
 * GiftCertificateActivity, so the fragment works only inside that activity. OnCreateView builds
 * the views and fixed labels. OnResume refreshes them from the activity's current selection each
 * time the fragment becomes visible. The pay button is enabled only when the email is non-blank
 * and both an item and an image are selected.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using Frontend.Customviews;
using static Frontend.Helpers.Consts;
using TorriDor;
using static BackendLibrary.Utils.i18n.I18N;

namespace Modules.GiftCertificates
{
    public class GiftCertificateFormFragment : Android.Support.V4.App.Fragment
    {

        /// <summary>
        /// These views are kept as fields so that OnResume and the text listener can update them
        /// after inflation.
        /// </summary>
        TextView _giftName;
        TextView _giftPrice;
        ImageView _certificateImage;
        EditText _userEmailInput;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.giftcertificate_payment_form, container, false);
            TextView mDoneText = view.FindViewById<TextView>(Resource.Id.done_text);
            _certificateImage = view.FindViewById<ImageView>(Resource.Id.certificate_image);
            TextView mPresentText = view.FindViewById<TextView>(Resource.Id.present_text);
            _giftName = view.FindViewById<TextView>(Resource.Id.gift_name);
            TextView mPriceText = view.FindViewById<TextView>(Resource.Id.price_text);
            _giftPrice = view.FindViewById<TextView>(Resource.Id.gift_price);
            TextView mEmailText = view.FindViewById<TextView>(Resource.Id.email_text);
            TextView mEmailText2 = view.FindViewById<TextView>(Resource.Id.email_text2);
            _userEmailInput = view.FindViewById<EditText>(Resource.Id.user_email_input);
            NavigationButtonsView confirmButton = view.FindViewById<NavigationButtonsView>(Resource.Id.confirm_button);


            view.FindViewById<TextView>(Resource.Id.page_title).Text = CONFIRM_GIFT_CERTIFICATE_PAYMENT;
            mDoneText.Text = YOUR_GIFT_CERTIFICATE_IS_DONE;
            mPresentText.Text = GIFT_CERTIFICATE_PRESENT_HEADER;
            mPriceText.Text = GIFT_CERTIFICATE_PRICE_HEADER;
            mEmailText.Text = GIFT_CERTIFICATE_ENTER_YOUR_EMAIL;
            mEmailText2.Text = GIFT_CERTIFICATE_ENTER_YOUR_EMAIL_HINT;
            _userEmailInput.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationEmailAddress;
            _userEmailInput.Hint = GIFT_CERTIFICATE_YOUR_EMAIL_PLACEHOLDER;
            // Re-evaluated on every edit, and the selections are read from the activity at that
            // moment. Text of only spaces, such as "   ", counts as blank and keeps the button
            // disabled.
            _userEmailInput.TextChanged += (sender, args) =>
            {
                GiftCertificateItem giftCertificate = ((GiftCertificateActivity)Activity).SelectedCertificateGift;
                GiftCertificateImage certificateImage = ((GiftCertificateActivity)Activity).SelectedCertificateImage;
                confirmButton.OneLongButtonEnabled = !string.IsNullOrWhiteSpace(_userEmailInput.Text) && giftCertificate != null && certificateImage != null;
            };
            // The button starts disabled until the first text change runs the check above.
            confirmButton.Enabled = false;
            // The label is the localized PAY text in upper case.
            confirmButton.SetOneLongAccentButton(PaymentTexts.PAY.ToUpper(),(sender,args)=> {   });
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            GiftCertificateItem giftCertificate = ((GiftCertificateActivity)Activity).SelectedCertificateGift;
            // Name and price are set only when an item is selected; otherwise the views keep their
            // current text.
            if (giftCertificate != null) {
                _giftName.Text = giftCertificate.Name;
                _giftPrice.Text = giftCertificate.GetPriceToShow();


            }
            GiftCertificateImage certificateImage = ((GiftCertificateActivity)Activity).SelectedCertificateImage;
            if (certificateImage != null) {
                ((GiftCertificateActivity)Activity).LoadLPImage(_certificateImage, certificateImage.PreviewImage, ImageTypesToLoad.ImageView);
            }
            // Setting Text fires TextChanged, so restoring a stored email also re-checks whether
            // the pay button can be enabled.
            if (!string.IsNullOrEmpty(((GiftCertificateActivity)Activity).SelectedEmail)) {
                _userEmailInput.Text = ((GiftCertificateActivity)Activity).SelectedEmail;
                // Puts the cursor after the restored email.
                _userEmailInput.SetSelection(_userEmailInput.Text.Length);
            }

        }
    }
}
