/*
 * Checkout screen for buying a gift certificate. InitiateParams pulls the pending checkout item
 * from PaymentModule. The pre-payment area shows the certificate's preview image and name, and the
 * post-payment area holds an email field prefilled from the checkout item. Pay sends whatever
 * email is in that field, which the user may have changed from the one originally supplied.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using Frontend.Helpers;
using static Frontend.Helpers.Consts;
using TorriDor;
using Modules.PaymentProcessing;

namespace Modules.GiftCertificates
{
    [Activity(Theme = "@style/SyveTorTheme.BaseNoActionBar.CheckoutScreen"
        , WindowSoftInputMode = SoftInput.StateAlwaysHidden
        , ScreenOrientation = ScreenOrientation.Portrait
        )]
    public class GiftCertificateChekoutActivity : BaseCheckoutActivity
    {
        private GiftCertificateItem _giftCertificateItem;
        private GiftCertificateImage _certificateImage;

        private string _email;

        private ImageView _certificateImageView;
        private TextView _giftName;
        private TextView _emailField;
        private GiftCertificateCheckoutItem _checkoutItem;

        protected override void InitiateParams()
        {
            // The as cast yields null for any other payment object type, and the next line would
            // then throw, so this screen must only be opened while a GiftCertificateCheckoutItem
            // is pending.
            _checkoutItem = PaymentModule.Instance.PaymentObject as GiftCertificateCheckoutItem;
            _email = _checkoutItem.Email;
            _certificateImage = _checkoutItem.GiftCertificateImage;
            _giftCertificateItem = _checkoutItem.GiftCertificateItem;
        }

        public override ApplicationScreenType ScreenType
        {
            get { return ApplicationScreenType.GiftCertificateFormScreen; }
        }

        public override void SetupPrePaymentViews(ViewGroup container)
        {
            var rootview = LayoutInflater.From(this).Inflate(Resource.Layout.PreinstallInfoLayout, container, false);
            _certificateImageView = rootview.FindViewById<ImageView>(Resource.Id.icon);
            LoadLPImage(_certificateImageView, _certificateImage.PreviewImage, ImageTypesToLoad.ImageView);

            _giftName = rootview.FindViewById<TextView>(Resource.Id.name);
            _giftName.Text = _giftCertificateItem.Name;

            container.AddView(rootview);
        }

        public override void SetupPostPaymentViews(ViewGroup container)
        {
            var rootview = LayoutInflater.From(this).Inflate(Resource.Layout.PostInstallInfoLayout, container, false);
            _emailField = rootview.FindViewById<TextView>(Resource.Id.post_installation_info_gift_card_number);
            _emailField.Text = _email;
            // A TextView hint shows only while the field is empty, which happens when the checkout
            // item carried no email.
            _emailField.Hint = BackendLibrary.Utils.i18n.I18N.GIFT_CERTIFICATE_ENTER_YOUR_EMAIL;

            container.AddView(rootview);
        }

        public override void Pay()
        {
            // SetupPostPaymentViews must have run first, because _emailField is only assigned
            // there.
            _checkoutItem.Pay(_emailField.Text);
        }
    }
}
