/*
 * Displays one card (a present, an offer, a pay-with-points card or a QR-code card), which is
 * looked up by the id passed in the launching intent. OnCreate loads the card, and InitCardContent
 * fills the title, description and bottom button according to the card's subtype. Each button
 * handler hands the action to LpBackend. The backend can later call ShowQrCode, which switches the
 * screen into a validation view; from then on both Back and Done go through
 * ExitFromValidationScreen. For offers, a share intent is built on a background thread once the
 * preview image is loaded, and OnContentUpdated refreshes the image or rebuilds the share intent
 * when the backend reports changes for this card.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Activities.Viewhelpers;
using Frontend.Helpers;
using TorriDor;

namespace Frontend.Activities
{
    [Activity(Theme = "@style/LPTransparentStatusBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CardActivity : BaseActivity
    {
        /// <summary>
        /// The card being shown; every lifecycle method and click handler reads it, so it must be
        /// set before InitCardContent runs.
        /// </summary>
        private Card _card;
        private CardActivityView _views;
        private IMenuItem _shareItem;
        /// <summary>
        /// Holds the preview image URL that was last written into a share intent, so a preview
        /// update for the same URL does not rebuild the intent.
        /// </summary>
        private string _intentPreviewImageUrl;
        /// <summary>
        /// Remains null until GetShareActionIntent finishes, and the share menu item does nothing
        /// while it is null.
        /// </summary>
        private Intent _shareIntent;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // This screen can show redeemable QR codes.
            PreventScreenShots();

            SetContentView(Resource.Layout.activity_card_screen);
            _views = new CardActivityView(this);
            _views.SetupTransparentToolBar();

            // Set to true first and then cleared below for every card that is neither a Present
            // nor a PayWithPointsCard.
            ShowPointsAction = true;

            var cardId = Intent.GetIntExtra("CARD_ID", -1);
            _card = LpBackend.Instance.GetCard(cardId);

            // Needs both _views and _card to be set, which is why it runs only after the lookup
            // and the view setup.
            InitCardContent();

            // If the big image is not loaded yet, it is set later by OnContentUpdated when an
            // UpdateCouponScreen update arrives.
            if (_card.BigImage.IsLoaded())
                _views.SetImage(_card.BigImage);

            if (!(_card is Present) && !(_card is PayWithPointsCard))
            {
                ShowPointsAction = false;
            }

            var qrCodeCard = _card as ShowQRCodeCard;
            // The validation screen opens straight away only for a ShowQRCodeCard whose intent
            // asks for it; the extra defaults to false.
            if (qrCodeCard != null && Intent.GetBooleanExtra(Consts.NeedToShowQrcode, false))
            {
                LpBackend.Instance.Frontend.ShowQRCodeCardValidationScreen(qrCodeCard.Text, qrCodeCard.QRCodeString, qrCodeCard);
            }
        }

        protected override void InflatePointsView()
        {
            base.InflatePointsView();
            // Points title and count are drawn in white, presumably to sit over the card image
            // under the transparent toolbar.
            var color = new Color(ContextCompat.GetColor(this, Android.Resource.Color.White));
            TopPointsView.FindViewById<TextView>(Resource.Id.reward_title).SetTextColor(color);
            TopPointsView.FindViewById<TextView>(Resource.Id.reward_count).SetTextColor(color);
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            LpBackend.Instance.OnPresentScreenOpened(_card.Id);
        }

        public override ApplicationScreenType ScreenType
        {
            get
            {
                // The subtype checks run in order, so a Present never reaches the Offer check.
                // ShowQRCodeCard and any other card type fall through to Default.
                if (_card is Present)
                    return ApplicationScreenType.PresentScreen;

                if (_card is Offer)
                    return ApplicationScreenType.OfferScreen;

                if (_card is PayWithPointsCard)
                    return ApplicationScreenType.PayWithPointsCardScreen;

                return ApplicationScreenType.Default;
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var result = base.OnCreateOptionsMenu(menu);

            _shareItem = menu.FindItem(Resource.Id.share);
            _shareItem.SetTitle(I18N.SHARE_TO_FRIENDS_BUTTON);

            // If the preview image is still loading, OnContentUpdated calls ShowShareButton once
            // an UpdatePreviewImage notification arrives.
            if (_card.PreviewImage.IsLoaded())
                ShowShareButton();

            return result;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // A tap on the share item before the intent exists is simply passed on to the base
            // class.
            if (item == _shareItem && _shareIntent != null)
            {
                LpBackend.Instance.Analytics.OFFER_SHARE_BUTTON_PRESSED(_card);
                StartActivity(Intent.CreateChooser(_shareIntent, I18N.SHARE_TO_FRIENDS_BUTTON));
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The activity finishes when the returned intent either lacks "ResutlCodeExtra" (the
            // default is 2) or carries 2; a null data intent never finishes it.
            if (data != null && data.GetIntExtra("ResutlCodeExtra", 2) == 2)
            {
                Finish();
            }
        }

        /// <summary>
        /// Three conditions must hold: the "share-offers" feature is active, the card is an Offer,
        /// and the menu has already been created. The await resumes on the UI thread, so the menu
        /// item is shown there.
        /// </summary>
        private async void ShowShareButton()
        {
            if (LpBackend.Instance.IsFeatureActive("share-offers")
                && _card is Offer
                && _shareItem != null)
            {
                _shareIntent = await GetShareActionIntent(_card as Offer);
                _shareItem.SetVisible(true);
            }
        }

        /// <summary>
        /// Builds a send intent for the offer on a thread-pool thread. A failure in any single step
        /// is logged, and the intent is returned with whatever it holds at that point.
        /// </summary>
        private System.Threading.Tasks.Task<Intent> GetShareActionIntent(Offer card)
        {
            LpBackend.Instance.Analytics.OFFER_SHARE_BUTTON_PRESSED(_card);
            return System.Threading.Tasks.Task.Run(() =>
            {
                var intent = new Intent(Intent.ActionSend);
                intent.SetType("image/*");

                try
                {
                    // If the share text cannot be produced, the intent is still returned, just
                    // without text.
                    var shareText = card.GetTextToShare();
                    intent.PutExtra(Intent.ExtraText, shareText);
                }
                catch (Exception)
                {
                    LpLogger.LOG_W("Can't generate text for sharing");
                }

                // Without mounted external storage, the image file cannot be written, so only text
                // is shared.
                if (Android.OS.Environment.ExternalStorageState != Android.OS.Environment.MediaMounted)
                {
                    LpLogger.LOG_W("Can't save image to share because External Storage not mounted.");
                    return intent;
                }

                // The preview bytes are decoded only when the heap has room for the bitmap.
                if (card.PreviewImage.IsLoaded() && FastBitmapCache.HasEnoughHeapForImage(card.PreviewImage.Image))
                {
                    try
                    {
                        byte[] bitmapData = card.PreviewImage.Image;
                        Bitmap bitmap = BitmapFactory.DecodeByteArray(bitmapData, 0, bitmapData.Length);
                        // Every share writes to the same "card.png" in the app's external files
                        // directory; FileMode.Create overwrites the previous file.
                        Java.IO.File toShareFile = new Java.IO.File(GetExternalFilesDir(null), "card.png");
                        var shareStream = new System.IO.FileStream(toShareFile.AbsolutePath, System.IO.FileMode.Create);
                        bitmap.Compress(Bitmap.CompressFormat.Png, 100, shareStream);
                        shareStream.Close();
                        intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(toShareFile));
                        // Records which image went into this intent; OnContentUpdated compares
                        // against it.
                        _intentPreviewImageUrl = card.PreviewImage.ImageUrl;
                    }
                    catch (Exception ex)
                    {
                        LpLogger.LOG_W("Problems while generating image for share intent", ex);
                    }
                }

                return intent;
            });
        }

        /// <summary>
        /// Called with the QR bytes for a card. It does nothing unless that card is the one on
        /// screen. The bottom button changes to Done, which leads to ExitFromValidationScreen.
        /// </summary>
        public void ShowQrCode(byte[] qrCode, AbstractCard card, string digitalValidationCode = null)
        {
            if (_card.Equals(card))
            {
                _views.SetUpNavigationButton(I18N.DONE, ExitFromValidationScreen, false, true, null, false);
                // The digit code and its hint appear only for a Present that has a non-blank
                // digital validation code; every other case shows just the QR image.
                if (_card is Present && !string.IsNullOrWhiteSpace(digitalValidationCode)) {
                    _views.QrCodeContainer.QrCodeType = Customviews.QrCodeValidation.ValidationType.QrCodeWithText;

                    _views.QrCodeContainer.SetHintText(I18N.PRESENT_VALIDATION_SCREEN_DIGITAL_VALIDATION_CODE);
                    _views.QrCodeContainer.SetDigits(digitalValidationCode);
                } else {
                    _views.QrCodeContainer.QrCodeType = Customviews.QrCodeValidation.ValidationType.OnlyQrCode;
                }

                LoadImage(_views.QrCodeContainer.QrCode, qrCode, Consts.ImageTypesToLoad.QRcode);
                _views.ShowQrCode();
            }
        }

        /// <summary>
        /// Handles leaving the validation view, both from the Done button and from Back (which
        /// passes null arguments).
        /// </summary>
        private void ExitFromValidationScreen(object sender, EventArgs eventArgs)
        {
            if (_card is Present)
            {
                // A Present bought with points, or one not opened from the menu, lets the backend
                // decide what happens next. A menu Present that is not for points just goes back.
                if ((_card as Present).IsCardForPoints() || !(_card as Present).IsCardFromMenu())
                {
                    LpBackend.Instance.OnClickedDoneButtonOnPresentValidationScreen(_card.Id);

                }
                else
                {
                    // Calls base.OnBackPressed rather than the override; while the QR is shown,
                    // the override would route straight back into this method.
                    base.OnBackPressed();
                }
            }
            else if (_card is PayWithPointsCard)
            {
                LpBackend.Instance.OnClickedDoneButtonOnPayWithPointsCardValidationScreen();
            }
            else if (_card is ShowQRCodeCard)
            {
                LpBackend.Instance.OnClickedDoneButtonOnShowQRCodeCardValidationScreen();
            }
            else
            {
                base.OnBackPressed();
            }
        }

        public override void OnBackPressed()
        {
            // While the QR validation view is visible, Back behaves like the Done button.
            if (_views.QrCodeShown)
            {
                ExitFromValidationScreen(null, null);
            }
            else
            {
                base.OnBackPressed();
            }
        }

        protected override void OnDestroy()
        {
            // If the activity is destroyed while the QR is still visible, the backend is told that
            // validation ended.
            if (_views.QrCodeShown)
            {
                LpBackend.Instance.OnValidationScreenClosed(_card);
            }

            base.OnDestroy();
        }


        protected override void OnContentUpdated(Bundle bundle = null)
        {
            base.OnContentUpdated(bundle);
            // A null bundle carries no card id, so nothing more than the base update happens.
            if (bundle != null)
            {
                var cardId = bundle.GetInt("CARD_ID");
                var updateType = bundle.GetInt("UPDATE_TYPE");

                if (cardId == _card.Id)
                {
                    // Re-fetches the card and shows its new big image, but only when the current
                    // card's big image is already loaded.
                    if (updateType == Consts.UpdateCouponScreen &&
                        _card.BigImage.IsLoaded())
                    {
                        _card = LpBackend.Instance.GetCard(_card.Id);
                        _views.SetImage(_card.BigImage);
                    }
                    else if (updateType == Consts.UpdatePreviewImage &&
                             _card.PreviewImage.IsLoaded() &&
                             _intentPreviewImageUrl != _card.PreviewImage.ImageUrl)
                    {
                        ShowShareButton();
                    }
                }
            }
        }

        /// <summary>
        /// Sets up the title, description and bottom button from the card subtype. Each branch
        /// either returns or is exclusive. A Coupon that is neither an Offer nor a Present only
        /// gets a title. A card matching none of the branches is left without content.
        /// </summary>
        private void InitCardContent()
        {
            if (_card is PayWithPointsCard)
            {
                var card = _card as PayWithPointsCard;
                _views.SetUpNavigationButton(PaymentTexts.PAY,
                    RedeemPayWithPointsCard,false, true);
                _views.SetDescription(card.Description, null);
                _views.Title = card.ShortTitle;
                return;
            }

            if (_card is ShowQRCodeCard)
            {
                _views.SetDescription((_card as ShowQRCodeCard).Text, null);
                _views.Title = _card.PreviewText;
                return;
            }

            var coupon = _card as Coupon;
            if (coupon != null)
            {
                _views.Title = coupon.PreviewText;

                // If an offer has both a call button and an open-URL button, the call button wins.
                if (coupon is Offer && (coupon as Offer).CallButtonOffer != null)
                {
                    _views.SetUpNavigationButton((coupon as Offer).CallButtonOffer.Text,
                        ProceedWithCallEvent,
                        false, true);
                    _views.SetDescription(coupon.ShortDescription, coupon.OfferDetails);
                }
                else if (coupon is Offer && (coupon as Offer).OpenUrlButtonOffer != null)
                {
                    _views.SetUpNavigationButton((coupon as Offer).OpenUrlButtonOffer.Text,
                        ProceedWithOpenUrlEvent,
                        false, true);
                    _views.SetDescription(coupon.ShortDescription, coupon.OfferDetails);
                }
                else if (coupon is Offer)
                {
                    // A plain offer gets a button with no text and no handler.
                    _views.SetUpNavigationButton(null, null, false, true);
                    _views.SetDescription(coupon.ShortDescription, coupon.OfferDetails);
                }
                else if (coupon is Present)
                {
                    var present = coupon as Present;
                    bool useCoinPriceIconDesign;
                    var price = present.GetPriceTextToShow(out useCoinPriceIconDesign);
                    bool canBeUsed = false;
                    // The Redeem button is enabled only when neither condition applies. For
                    // example, when a custom unable-to-use reason is present, that reason is shown
                    // and canBeUsed stays false.
                    if (present.NeedToShowUnableUseCustomReason())
                    {
                        _views.UnableToUseCustom = present.PresentUseConditionUnableCustomReason;
                    }
                    else if (present.NeedToShowEnableIntervalForUsing())
                    {
                        var enableInterval = present.GetIntervalForUsingValue();
                        _views.UnableToUseCustom = I18N.PRESENT_WILL_BE_ENABLED_AT (enableInterval);
                    }
                    else
                    {
                        canBeUsed = true;
                    }

                    // TEXT ON BUTTON
                    _views.SetUpNavigationButton(I18N.REDEEM,
                        RedeemPresent,
                        false, canBeUsed, price, useCoinPriceIconDesign);
                    _views.SetDescription(coupon.ShortDescription, coupon.OfferDetails);
                }
            }
        }

        private void RedeemPresent(object sender, EventArgs args)
        {
            // Blocks repeat taps on the Redeem button before the backend call runs.
            PreventViewDoubleClick(sender as View);
            // The screen closes only when the backend reports that the present was handed out.
            if (LpBackend.Instance.OnClickedGetPresentOnPresentScreen(_card.Id))
                Finish();
        }

        private void RedeemPayWithPointsCard(object sender, EventArgs args)
        {
            PreventViewDoubleClick(sender as View);
            LpBackend.Instance.OnClickedToPayWithPoints();
        }

        /// <summary>
        /// The action button is logged to analytics, the offer's ActionText is dialled through the
        /// frontend, and then the call click is logged.
        /// </summary>
        private void ProceedWithCallEvent(object sender, EventArgs args)
        {
            LpBackend.Instance.Analytics.GoogleAnalytics.ACTION_BUTTON_PRESSED(_card as Offer);
            LpBackend.Instance.Frontend.MakeCall((_card as Offer).CallButtonOffer.ActionText);
            LpBackend.Instance.Analytics.CALL_PHONE_CLICKED((_card as Offer).Id);
        }

        /// <summary>
        /// Follows the same pattern as the call button, but the backend opens the offer's URL
        /// instead.
        /// </summary>
        private void ProceedWithOpenUrlEvent(object sender, EventArgs args)
        {
            LpBackend.Instance.Analytics.GoogleAnalytics.ACTION_BUTTON_PRESSED(_card as Offer);
            LpBackend.Instance.OpenUrlFromOffer(_card as Offer);
            LpBackend.Instance.Analytics.OPEN_URL_CLICKED((_card as Offer).Id);
        }
    }
}
