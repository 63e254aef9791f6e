/*
 * Implements the IFrontend callbacks that the backend library uses to drive the Android screens.
 * Most methods do one of three things: start an activity with extras naming the card, form or
 * entity to load; post a Handler message to the current BaseActivity; or call a method on the
 * current activity directly. Every call acts on whichever Context LpApplication.ScreenController
 * reports at that moment, so the outcome depends on which screen is in front. Handler messages
 * carry a Consts code in Arg1 and usually an entity id in Arg2, so the activity redraws only that
 * item. Public static helpers cover URL opening, image decoding, pixel conversion and back-stack
 * logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend;
using BackendLibrary.Backend.BlackboxFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.Utils.QRCode;
using BackendLibrary.Frontend;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;
using static BackendLibrary.SocialNetworks.SocialAccount;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using BackendLibrary.UtilsFolder;
using Frontend.Activities;
using Frontend.Activities.Delivery;
using Frontend.Activities.DigitalOrdering;
using Frontend.Activities.ExternalRegistration;
using Frontend.Activities.SmsAuthorization;
using Frontend.Fragments;
using Frontend.Helpers;
using Frontend.Messages;
using Frontend.Utils;
using Frontend.Utils.Androidextensions;
using TorriDor;
using TorriDor.Modules.DigitalOrdering;
using TorriDor.Utils;
using Modules.Billing;
using Modules.DigitalOrdering;
using Modules.Feedback;
using Modules.GiftCertificates;
using Modules.PaymentProcessing;
using Modules.SocialLogin;
using Android.Gms.Common;
using Android.Support.V4.Content;
using Android.Util;
using Com.Securepreferences;
using ZendaRia.Frontend.Helpers;
using Xamarin.Facebook.Login;
using com.syvetor.partner.lorsatra.Services;
using com.syvetor.partner.lorsatra.Screens;
using Android.Support.V4.App;
using Uri = Android.Net.Uri;
using Message = Android.OS.Message;
using Environment = System.Environment;

namespace Frontend
{
    /// <summary>
    /// Android side of the IFrontend contract. Apart from ShowCouponScreenRequestCode and the
    /// constants, it keeps no per-instance state. Everything else is read from the current Context
    /// on each call, so one instance serves whichever screen is active.
    /// </summary>
    public class LpFrontend : IFrontend
    {
        /// <summary>
        /// Extra key under which NavigateBack and NavigateBackTwoScreens store their result code in
        /// the result Intent. Any code that reads the extra must use this exact string.
        /// </summary>
        public const string ResutlCodeExtra = "ResutlCodeExtra";
        /// <summary>
        /// NavigateBack sends 1 and NavigateBackTwoScreens sends 2 under ResutlCodeExtra. The
        /// activity that receives the result tells the two requests apart only by this value.
        /// </summary>
        public const int ResutlCodeNavigateBack = 1;
        public const int ResutlCodeNavigateBackTwoScreens = 2;

        /// <summary>
        /// Re-read from the screen controller on every access, so two reads in one method can
        /// differ if the foreground screen changes in between. Many methods cast it to BaseActivity
        /// or Activity, so they require such a screen to be in front.
        /// </summary>
        private static Context Context => LpApplication.ScreenController.Context;

        #region IFrontend implementation
        
        /// <summary>
        /// Posts Consts.UpdateScreen to the current screen's Handler, which then refreshes that
        /// screen. The cast is unchecked, so this requires a BaseActivity to be in front.
        /// </summary>
        public void UpdateMainScreen(bool forceUpdate = false)
        {
            var message = new Message() {Arg1 = Consts.UpdateScreen};

            ((BaseActivity)Context).Handler.SendMessage(message);
        }
        
        public void UpdatePreviewImage(Card card)
        {
            // A null card is ignored. The message is sent only when a BaseActivity is in front, so
            // calls made during a screen change are dropped instead of throwing.
            if (card == null) return;

            // Arg2 carries the card id, which lets the receiving handler redraw only that card's
            // preview instead of the whole screen.
            var message = new Message()
            {
                Arg1 = Consts.UpdatePreviewImage,
                Arg2 = card.Id
            };

            if (Context is BaseActivity)
                ((BaseActivity)Context).Handler.SendMessage(message);
        }
        
        /// <summary>
        /// Unlike UpdatePreviewImage, this has no null or type guard. It needs a non-null category
        /// and a BaseActivity in front.
        /// </summary>
        public void UpdateCategoryPreviewImage(MenuCategory menuCategory)
        {
            var message = new Message()
            {
                Arg1 = Consts.UpdateCategoryPreviewImage,
                Arg2 = menuCategory.Id
            };
            ((BaseActivity)Context).Handler.SendMessage(message);
        }
        
        /// <summary>
        /// Same pattern for a menu item's preview image: the item id goes in Arg2, and the
        /// unchecked cast requires a BaseActivity.
        /// </summary>
        public void UpdateMenuItemPreviewImage(MenuCard menuItem)
        {
            var message = new Message()
            {
                Arg1 = Consts.UpdateItemPreviewImage,
                Arg2 = menuItem.Id
            };
            ((BaseActivity)Context).Handler.SendMessage(message);
        }

        /// <summary>
        /// Differs from UpdateMenuItemPreviewImage only in the message code,
        /// Consts.UpdateItemImage, so the handler can tell the big image from the preview.
        /// </summary>
        public void UpdateMenuItemBigImage(MenuCard menuItem)
        {
            var message = new Message
            {
                Arg1 = Consts.UpdateItemImage,
                Arg2 = menuItem.Id
            };
            ((BaseActivity)Context).Handler.SendMessage(message);
        }
        
        /// <summary>
        /// No id is sent, so the delivery cart screen has to redraw its whole list rather than a
        /// single row.
        /// </summary>
        public void UpdateCartListOnDeliveryCartScreen()
        {
            Message message = new Message()
            {
                Arg1 = Consts.UpdateDeliveryCartScreen
            };
            ((BaseActivity)Context).Handler.SendMessage(message);
        }

        /// <summary>
        /// The percent value is passed through unchanged in Arg2 with no clamping, so its range is
        /// whatever the caller sends. The message is dropped when no BaseActivity is in front.
        /// </summary>
        public void SetLoadingScreenProgressBarValue(int percent)
        {
            var message = new Message()
            {
                Arg1 = Consts.UpdateProgressBar,
                Arg2 = percent
            };
            if (Context is BaseActivity)
                ((BaseActivity)Context).Handler.SendMessage(message);
        }
        
        /// <summary>
        /// Tells the coupon screen that the image for this card id is ready. This requires a
        /// non-null card and a BaseActivity in front.
        /// </summary>
        public void OnCouponImageLoaded(Card card)
        {
            var message = new Message()
            {
                Arg1 = Consts.UpdateCouponScreen,
                Arg2 = card.Id
            };
            ((BaseActivity)Context).Handler.SendMessage(message);
        }
        
        public void OpenRateAppOnMarket(string urlToMarket)
        {
            OpenUrl(urlToMarket);
        }

        /// <summary>
        /// Chooses the fragment by hint type. The digital QR code button hint gets a fragment built
        /// from the whole message. Every other hint type gets the general fragment, built from the
        /// message id alone.
        /// </summary>
        public IMessage CreateHintMessage(HintMessage message)
        {
            if (message.Hint.Type == HintType.DigitalQrCodeButtonHint)
                return DigitalCodeHintFragment.NewInstance(message);
            return HintGeneralFragment.NewInstance(message.Id);
        }

        /// <summary>
        /// Returns true for every input without inspecting it. Undecodable bytes show up later, for
        /// example as a false return from LoadImageWithMemCheck when the decoder yields null.
        /// </summary>
        public bool CanCreateImageFromBytes(byte[] bytes)
        {
            return true;
        }

        public void ShowLoadingScreen()
        {
            
        }

        public void ShowInfoScreen()
        {
            // Skips the launch when the info screen or the debug screen is already in front. This
            // stops repeated calls from stacking copies of the info screen and keeps the debug
            // screen from being covered.
            if (!(Context is InfoScreenActivity) && !(Context is DebugActivity))
            {
                var intent = new Intent(Context, typeof (InfoScreenActivity));
                Context.StartActivity(intent);
            }
        }

        public void ShowUserProfileScreen()
        {
            var intent = new Intent(Context, typeof (UserProfileActivity));
            Context.StartActivity(intent);
            // A social login screen is finished after the profile launch, so Back from the profile
            // does not return to it. Any other calling screen stays in the back stack.
            if (Context is SocialLoginActivity)
                ((Activity) Context).Finish();
        }

        public void ShowStartQuestionaryScreen(WhenShow whenShow, bool backButtonEnabled)
        {
            var intent = new Intent(Context, typeof(FormActivity));
            // NoUserAction suppresses the onUserLeaveHint callback on the screen being covered.
            // The questionary opens in StartQuestionaryScreen mode, and backButtonEnabled travels
            // under the key EXIT_APP_ON_CLOSING_ACTIVITY.
            intent.AddFlags(ActivityFlags.NoUserAction);
            intent.PutExtra("APPLICATION_SCREEN_TYPE", (int)ApplicationScreenType.StartQuestionaryScreen);
            intent.PutExtra("PERSONAL_INFO_SCREEN_WHEN_SHOW", (int) whenShow);
            intent.PutExtra("EXIT_APP_ON_CLOSING_ACTIVITY", backButtonEnabled);
            Context.StartActivity(intent);
        }

        public void ShowMainScreen()
        {
            var intent = new Intent(Context, typeof (MainScreenActivity));
            // ClearTop reuses an existing MainScreenActivity in the task and finishes every
            // activity above it. NoUserAction is added only when the launch comes from
            // StartActivity.
            intent.AddFlags(ActivityFlags.ClearTop);
            if (Context is StartActivity)
                intent.AddFlags(ActivityFlags.NoUserAction);
            Context.StartActivity(intent);
            // Form, slideshow and social login screens finish after launching the main screen, so
            // Back cannot return to them.
            if (Context is FormActivity || Context is SlideshowActivity || Context is SocialLoginActivity)
                ((Activity) Context).Finish();
        }

        public void ShowDebugScreen()
        {
            var intent = new Intent(Context, typeof(DebugActivity));
            Context.StartActivity(intent);
        }

        public void ShowSumInputScreen(bool showDot, string text, string title, LoyaltyCard card)
        {
            // Packs the sum input state into a bundle. card.Id is read before the branch, so a
            // null card throws here.
            var sumInputBundle = new Bundle();
            sumInputBundle.PutBoolean("SUM_INPUT_ACTIVITY_DOT", showDot);
            sumInputBundle.PutString("SUM_INPUT_ACTIVITY_TEXT", text);
            sumInputBundle.PutInt("CARD_ID", card.Id);
            // When the validation activity is already in front, the bundle goes straight into its
            // sum input fragment. Otherwise a new validation activity receives it as the
            // SUM_INPUT_DELEGATE extra together with the title.
            if (Context is LoyaltyValidationCardActivity)
            {
                ((LoyaltyValidationCardActivity) Context).ShowSumInputFragment(sumInputBundle, title);
            }
            else
            {
                var intent = new Intent(Context, typeof(LoyaltyValidationCardActivity));
                intent.PutExtra("SUM_INPUT_DELEGATE", sumInputBundle);
                intent.PutExtra("VALIDATION_SCREEN_TITLE_TEXT", title);
                Context.StartActivity(intent);
            }
        }

        public void ShowBonusCardValidationScreen(string textToShowOnValidationScreen, string sumString,
            string qrString, string sumText)
        {
            // Bonus cards use validation type 1. The same helper also serves discount cards with 2
            // and pay-with-points cards with 4, so the validation activity tells them apart by
            // this number.
            ShowLoayltyValidationCard(textToShowOnValidationScreen, sumString, qrString, sumText,
                1);
        }

        public void ShowDiscountCardValidationScreen(string textToShowOnValidationScreen, string discountCardNumberString, string qrString)
        {
            ShowLoayltyValidationCard(textToShowOnValidationScreen, discountCardNumberString, qrString, null,
                2);
        }

        /// <summary>
        /// Reuses the validation activity when it is already in front by passing the new content to
        /// SetContent, which takes no sumText argument. Otherwise it starts the activity with all
        /// five values as extras.
        /// </summary>
        private void ShowLoayltyValidationCard(string titleText, string validationScreenMainText, string qrString, string sumText, int validationType)
        {
            if (Context is LoyaltyValidationCardActivity)
            {
                ((LoyaltyValidationCardActivity) Context).SetContent(validationType, qrString, validationScreenMainText, titleText);
            }
            else
            {
                var intent = new Intent(Context, typeof (LoyaltyValidationCardActivity));
                intent.PutExtra("VALIDATION_SCREEN_TITLE_TEXT", titleText);
                intent.PutExtra("VALIDATION_SCREEN_MAIN_TEXT", validationScreenMainText);
                intent.PutExtra("VALIDATION_SCREEN_SUMM_TEXT", sumText);
                intent.PutExtra("VALIDATION_QR_CODE", qrString);
                intent.PutExtra("VALIDATION_TYPE", validationType);
                Context.StartActivity(intent);
            }
            // A card screen that started validation is finished after the launch, so Back from the
            // validation screen goes to whatever was below the card.
            if (Context is CardActivity)
                ((Activity) Context).Finish();
        }

        public void ShowPayWithPointsCardValidationScreen(PayWithPointsCard payWithPointsCard, string textToShow, string qrCodeString, string currencyString)
        {
            // Only the text, the currency string and the QR string reach the validation screen.
            // The payWithPointsCard object itself is not passed on.
            ShowLoayltyValidationCard(textToShow, currencyString, qrCodeString, null,
                4);
        }

        public void ShowPresentScreen(Present present)
        {
            // Presents and offers share CardActivity through ShowCouponScreen and differ only in
            // the COUPON_TYPE extra: 0 here, 1 for offers.
            ShowCouponScreen(present.Id, 0);
        }

        public void ShowPresentValidationScreen(Present present, string textToShowOnValidationScreen, string qrCodeString, bool needToShowQRCode, string digitalValidationCode)
        {
            // A null or empty QR string becomes a one-byte array instead of generated bits, so
            // ShowQrCode always receives a non-null array.
            var convertedQrCode = string.IsNullOrEmpty(qrCodeString) ? new byte[1] : FastBitmapCache.ConvertBitMatrixToByteArray(QRCodeGenerator.GenerateQrCodeBits(qrCodeString));
            var cardActivity = Context as CardActivity;
            
            // Nothing happens unless a CardActivity is in front. RunOnUiThread makes the view
            // update run on the UI thread whatever thread calls this method.
            cardActivity?.RunOnUiThread(() => cardActivity.ShowQrCode(convertedQrCode, present, digitalValidationCode));
        }

        public void ShowOfferScreen(Offer offer)
        {
            ShowCouponScreen(offer.Id, 1);
        }

        public void OpenUrlInFullBrowser(string url)
        {
            // Hands the URL to the static OpenUrl, which fires a browsable ACTION_VIEW intent. The
            // system then picks the app to handle it, which need not be a browser.
            OpenUrl(url);
        }

        #region MultiFunctionalCard

        /// <summary>
        /// RequestCode used for starting CardActivity for result.
        /// Make sure it's unique for Activity with loaded Coupon Image.
        /// </summary>
        public int ShowCouponScreenRequestCode = 100;

        /// <summary>
        /// Starts CardActivity for result with ShowCouponScreenRequestCode, so the caller's result
        /// handler can recognise the return, for example the ResutlCodeExtra value set by
        /// NavigateBack. The current context must be an Activity, because StartActivityForResult is
        /// not available on a plain Context.
        /// </summary>
        private void ShowCouponScreen(int couponID, int couponType)
        {
            var intent = new Intent(Context, typeof(CardActivity));
            intent.PutExtra("CARD_ID", couponID);
            intent.PutExtra("COUPON_TYPE", couponType);
            ((Activity) Context)
                .StartActivityForResult(intent, ShowCouponScreenRequestCode);
        }

        public void MakeCall(string phone)
        {
            try
            {
                // An empty or null number is logged and ignored, and no dialer opens.
                if (string.IsNullOrEmpty(phone))
                {
                    LpLogger.LOG_W("Empty phone number");
                    return;
                }
                
                // ACTION_DIAL opens the dialer with the number filled in and leaves placing the
                // call to the user, so no call permission is needed.
                var callIntent = new Intent(Intent.ActionDial);
                callIntent.SetData(Uri.Parse("tel:" + phone));
                Context.StartActivity(callIntent);
            }
            catch (ActivityNotFoundException)
            {
                LpLogger.LOG_W("This device : " + Build.Model + Build.VERSION.Codename + " - doesn't support making calls!");
                TorriDor.MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
            }
        }

        public void OpenUrl(string url, bool openInFullBrowser, bool isSecured = false)
        {
            if (string.IsNullOrEmpty(url.Replace("http://", "")) || string.IsNullOrEmpty(url.Replace("https://", "")))
            {
                LpLogger.LOG_W("Empty coupon url");
                return;
            }
            
            // The full browser path goes through the system intent. Otherwise the in-app
            // WebViewActivity opens, and isSecured is passed along as the IS_SECURED extra.
            if (openInFullBrowser)
            {
                OpenUrlInFullBrowser(url);
            }
            else
            {
                OpenUrlInWebView(url, isSecured);
            }
        }

        public void ShowFollowGroupVkontakteScreen(FollowGroupVkontakteCard followGroupVkontakte)
        {
            // Builds the VK like dialog from the card's full link, success message, link and id.
            var webView =
                WebViewDialogFragment.NewInstance(WebViewDialogFragment.ActionType.VkLike,
                    followGroupVkontakte.FullLink, followGroupVkontakte.SuccessMessage, followGroupVkontakte.Link,
                    followGroupVkontakte.Id);
            var fragmentActivity = Context as FragmentActivity;
            // Shows the dialog only when a FragmentActivity is in front and not finishing.
            // Otherwise the request is dropped, which avoids a fragment transaction on a screen
            // that is closing.
            if (fragmentActivity != null && !(fragmentActivity).IsFinishing)
                webView.ShowFragment();
        }

        public void ShowFollowGroupFacebookScreen(FollowGroupFacebookCard followGroupFacebook)
        {
            var socialHelper = new SocialHelper(SocialNetworkType.Facebook);
            // Registers the web page dialog as the callback for the OK button of the SocialHelper
            // prompt, so the page opens only after that button is pressed.
            socialHelper.CallbackToOkButton(
                () => { ShowFollowGroupFacebookWebpageScreen(followGroupFacebook); });
        }

        public void ShowLikeFacebookScreen(FollowGroupFacebookCard followGroupFacebook)
        {
            // The like screen gets only the card id and loads the rest of the card itself.
            var intent = new Intent(Context, typeof(LikeFacebookActivity));
            intent.PutExtra("CARD_ID", followGroupFacebook.Id);
            Context.StartActivity(intent);
        }

        public void ShowFollowInstagramScreen(FollowInstagramCard followInstagramCard)
        {
            // Same guarded dialog flow as the VK like screen, but keyed by the card's PageId.
            var webView =
                WebViewDialogFragment.NewInstance(WebViewDialogFragment.ActionType.FollowInstagram, followInstagramCard.FullLink, followInstagramCard.SuccessMessage, followInstagramCard.PageId, followInstagramCard.Id);
            var fragmentActivity = Context as FragmentActivity;
            if (fragmentActivity != null && !(fragmentActivity).IsFinishing)
                webView.ShowFragment();
        }

        private void ShowFollowGroupFacebookWebpageScreen(FollowGroupFacebookCard followGroupFacebook)
        {
            // Opened from the OK callback in ShowFollowGroupFacebookScreen. The GroupId is passed
            // where the VK dialog passes its link.
            var webView =
                WebViewDialogFragment.NewInstance(WebViewDialogFragment.ActionType.FbLike,
                    followGroupFacebook.FullLink, followGroupFacebook.SuccessMessage, followGroupFacebook.GroupId,
                    followGroupFacebook.Id);
            var fragmentActivity = Context as FragmentActivity;
            if (fragmentActivity != null && !(fragmentActivity).IsFinishing)
                webView.ShowFragment();
        }

        public void ShowFollowTripadvisorScreen(AddReviewTripadvisorCard leaveReviewTripadvisor)
        {
            // The review dialog takes only the link and the card id; no success message is passed.
            var webView =
                WebViewDialogFragment.NewInstance(WebViewDialogFragment.ActionType.TripAdvPost,
                    leaveReviewTripadvisor.Link, leaveReviewTripadvisor.Id);
            var fragmentActivity = Context as FragmentActivity;
            if (fragmentActivity != null && !(fragmentActivity).IsFinishing)
                webView.ShowFragment();
        }

        public void ShowMakeCallCardScreen(MakeCallCard makeCall)
        {
            // Make-call and open-URL cards both open MultiBrandListActivity keyed only by the card
            // id, so that activity decides from the card what to present.
            var intent = new Intent(Context, typeof(MultiBrandListActivity));
            intent.PutExtra("CARD_ID", makeCall.Id);
            Context.StartActivity(intent);
        }

        public void ShowOpenUrlCardScreen(OpenUrlCard openUrl)
        {
            var intent = new Intent(Context, typeof(MultiBrandListActivity));
            intent.PutExtra("CARD_ID", openUrl.Id);
            Context.StartActivity(intent);
        }

        private void OpenPosOnMapCardScreen(PosOnMapCard posOnMap, bool withLocation)
        {
            // Checks three things in order before opening the map: at least one outlet exists, the
            // device supports OpenGL ES 2.0 or newer, and Google Play Services are available. The
            // first failed check returns early.
            if (posOnMap == null || posOnMap.Outlets.Count < 1)
            {
                LpLogger.LOG_E("No outlets to show on map!");
                return;
            }

            // ReqGlEsVersion keeps the major version in its upper 16 bits, so 0x00020000 means 2.0
            // and anything lower stops here.
            if ((((ActivityManager) Context.GetSystemService(Context.ActivityService)).DeviceConfigurationInfo
                 .ReqGlEsVersion < 0x00020000))
            {
                LpLogger.LOG_W("Device doesn't support OpenGL v2, so can't show maps!");
                return;
            }

            try
            {
                var isAvailable = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Context);
                if (isAvailable != ConnectionResult.Success)
                {
                    // For a user-resolvable Play Services error, the current BaseActivity is sent
                    // GooglePlayUserRecoverableError with the status code in Arg2. Any other error
                    // gets a generic OK message. In both cases the map is not opened.
                    if (GoogleApiAvailability.Instance.IsUserResolvableError(isAvailable))
                    {
                        var message = new Message()
                        {
                            Arg1 = Consts.GooglePlayUserRecoverableError,
                            Arg2 = isAvailable
                        };
                        ((BaseActivity) Context).Handler.SendMessage(message);
                        LpLogger.LOG_W("Google Maps lib in app is not available cause of \"user recoverable\" error with GooglePlayServices (status code = " +
                                       isAvailable + ")");
                    }
                    else
                    {
                        TorriDor.MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                        LpLogger.LOG_W("Google Maps lib in app is not available cause of unknown error with GooglePlayServices (status code = " +
                                       isAvailable + ")");
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error while checking availability of Google Play Services", e);
            }
            var intent = new Intent(Context, typeof (MapWithMarkersActivity));
            intent.PutExtra("CARD_ID", posOnMap.Id);
            // WITH_LOCATION tells the map screen whether location permission was granted.
            // ShowPosOnMapCardScreen passes true from the granted branch and false from the
            // refused branch.
            intent.PutExtra("WITH_LOCATION", withLocation);
            Context.StartActivity(intent);
        }

        public void ShowPosOnMapCardScreen(PosOnMapCard posOnMap)
        {
            // Runs the fine-location permission flow. If permission is granted the map opens with
            // location, and if refused it opens without it. When no BaseActivity is in front,
            // DoWithPermissionCheck goes straight to the fail branch, so the map still opens
            // without location.
            DoWithPermissionCheck(() => OpenPosOnMapCardScreen(posOnMap, true),
                () => OpenPosOnMapCardScreen(posOnMap, false), LpPermission.Location);
        }

        public void ShowDeliveryOrMenuScreen()
        {
            // Opens the delivery menu with no extras; the activity chooses its content itself.
            var intent = new Intent(Context, typeof(DeliveryMenuActivity));
            Context.StartActivity(intent);
        }

        public void ShowDeliveryCategoryScreen(MenuCategory category)
        {
            var intent = new Intent(Context, typeof(CategoryActivity));
            // The category is identified only by its id; CategoryActivity reads it from
            // DELIVERY_CATEGORY_ID.
            intent.PutExtra("DELIVERY_CATEGORY_ID", category.Id);
            Context.StartActivity(intent);
        }

        public void ShowDeliveryItemScreen(MenuCard menuItem)
        {
            var intent = new Intent(Context, typeof(ItemActivity));
            // The menu item is identified by its id under DELIVERY_MENU_ITEM_ID.
            intent.PutExtra("DELIVERY_MENU_ITEM_ID", menuItem.Id);
            Context.StartActivity(intent);
        }

        public void ShowDeliveryCartScreen()
        {
            var intent = new Intent(Context, typeof(CartActivity));
            Context.StartActivity(intent);
        }
        
        public void ShowSlideshowScreen()
        {
            // Counts how many of the six slide drawables are bitmaps more than 2 pixels tall, and
            // passes only that count on. For example, if slides 1 to 3 pass and 4 to 6 do not,
            // SLIDES_COUNT is 3.
            var slidesCount = 0;
            int[] slideIds = {Resource.Drawable.slide_1, Resource.Drawable.slide_2, Resource.Drawable.slide_3, Resource.Drawable.slide_4, Resource.Drawable.slide_5, Resource.Drawable.slide_6};
            foreach (var slideId in slideIds)
                if (ContextCompat.GetDrawable(Android.App.Application.Context, slideId) is BitmapDrawable drawable &&
                    drawable.Bitmap.Height > 2)
                    slidesCount++;
            
            // With no qualifying slides, the slideshow is skipped and the backend continues
            // straight from the loading screen.
            if (slidesCount == 0)
            {
                LpBackend.Instance.NavigateFromLoadingScreen();
            }
            else
            {
                var intent = new Intent(Context, typeof(SlideshowActivity));
                intent.PutExtra("SLIDES_COUNT", slidesCount);
                // As in ShowMainScreen, NoUserAction is added only when the launch comes from
                // StartActivity.
                if (Context is StartActivity)
                    intent.AddFlags(ActivityFlags.NoUserAction);
                Context.StartActivity(intent);
            }
        }

        #endregion

        #region Form

        public void ShowFormCardScreen(FormCard card)
        {
            var intent = new Intent(Context, typeof (FormActivity));
            // FormActivity serves several modes selected by APPLICATION_SCREEN_TYPE. Here it loads
            // the form that belongs to the given card.
            intent.PutExtra("APPLICATION_SCREEN_TYPE", (int) ApplicationScreenType.FormCardScreen);
            intent.PutExtra("CARD_ID", card.Id);
            Context.StartActivity(intent);
        }

        public void ShowFormScreen(int id, long version)
        {
            // A custom form is identified by its id and version. The version is a long extra, so
            // the reader has to fetch it as a long.
            var intent = new Intent(Context, typeof(FormActivity));
            intent.PutExtra("APPLICATION_SCREEN_TYPE", (int) ApplicationScreenType.CustomFormScreen);
            intent.PutExtra("FORM_ID", id);
            intent.PutExtra("FORM_VERSION", version);
            Context.StartActivity(intent);
        }

        #endregion

        public void ShowPopup(string text)
        {
            ((Activity) Context).RunOnUiThread(() =>
            {
                var toast = Toast.MakeText(Context, text, ToastLength.Long);
                toast.Duration = ToastLength.Long;
                // The two validation hints are pinned to the top centre with a 20 px vertical
                // offset. Every other text keeps the default toast position.
                if (text == I18N.BC_VALIDATION_HINT || text == I18N.PRESENT_VALIDATION_HINT) {
                    toast.SetGravity (GravityFlags.Top | GravityFlags.CenterHorizontal, 0, 20);
                }
                toast.Show();
            });
        }
        #endregion

        public static void OpenUrl (string url)
        {
            // A null URL is logged and ignored.
            if (url == null)
            {
                LpLogger.LOG_E ("Trying to open url with null reference");
                return;
            }
            
            if (!url.StartsWith ("http://") && !url.StartsWith ("https://") && !url.StartsWith ("market://"))
            {
                url = "http://" + url;
            }
            try
            {
                var webPage = Uri.Parse (url);
                Intent intent = new Intent (Intent.ActionView, webPage);
                // CATEGORY_BROWSABLE limits the handlers to activities that accept links from a
                // browser. If none match, ActivityNotFoundException is logged and nothing else
                // happens.
                intent.AddCategory (Intent.CategoryBrowsable);
                Context.StartActivity (intent);
            }
            catch (ActivityNotFoundException e)
            {
                LpLogger.LOG_E ("ActivityNotFoundException: ", e);
            }
        }

        public static void OpenUrlInWebView(string url, bool isSecured)
        {
            // Only the URL and IS_SECURED carry data; the social post message and group id are
            // sent empty, and DIALOG_ID_BUTTON is fixed at 7.
            var intent = new Intent(Context, typeof(WebViewActivity));
            intent.PutExtra("DIALOG_ID_BUTTON", 7);
            intent.PutExtra("SOCIAL_POST_URL", url);
            intent.PutExtra("SOCIAL_POST_MESSAGE", "");
            intent.PutExtra("SOCIAL_POST_GROUP_ID", "");
            intent.PutExtra("IS_SECURED", isSecured);
            Context.StartActivity(intent);
        }
        
        public static void Exit()
        {
            // Tells the backend the application is closing, then relaunches StartActivity with
            // ClearTop and FLAG_START_ACTIVITY 3, which removes every activity above the start
            // screen. ExitApplication sends the same intent without the backend notification.
            LpBackend.Instance.OnApplicationClosed();
            
            var intent = new Intent(Context, typeof(StartActivity));
            intent.PutExtra("FLAG_START_ACTIVITY", 3);
            intent.AddFlags(ActivityFlags.ClearTop);
            Context.StartActivity(intent);
        }

        public static bool LoadImageWithMemCheck(View imageView, LPImage lpImage, bool setAsBackground = false)
        {
            // Estimates the decode cost at 4 bytes per pixel plus a fixed 4 MiB margin, and
            // refuses to decode when the heap headroom is smaller. For a 1000 by 800 image that is
            // 3,200,000 + 4,194,304 = 7,394,304 bytes. With a 64 MiB heap of which 60 MiB is in
            // use, only 4,194,304 bytes are left, so the method returns false.
            var maxMemory = Java.Lang.Runtime.GetRuntime().MaxMemory ();
            // Used heap is the total allocated minus the free part. Max minus used is the room the
            // heap can still grow into.
            var usingMemory = Java.Lang.Runtime.GetRuntime ().TotalMemory () - Java.Lang.Runtime.GetRuntime ().FreeMemory ();

            var imageUsesMemory = lpImage.Size.Width * lpImage.Size.Height * 4 + 4 * 1024 * 1024;
            
            if (maxMemory - usingMemory < imageUsesMemory)
            {
                LpLogger.LOG_W("Don't have enough memory to display image. Currently using " +
                               usingMemory + "b of maximum "+ maxMemory + "b.");
                return false;
            }

            try
            {
                var bitmapData = lpImage.Image;
                // DecodeByteArray returns null for data it cannot decode, and that is reported as
                // false without logging.
                var bitmap = BitmapFactory.DecodeByteArray(bitmapData, 0, bitmapData.Length);
                if (bitmap == null)
                {
                    return false;
                }
                // With setAsBackground, any View works. Otherwise the view must be an ImageView; a
                // mismatched view throws on the cast, and the catch below turns that into a logged
                // false.
                if (setAsBackground)
                {
                    imageView.SetBackground(new BitmapDrawable(bitmap));
                }
                else
                {
                    ((ImageView) imageView).SetImageBitmap(bitmap);
                }
                return true;
            }
            catch (Exception ex)
            {
                // The log line includes the heap figures measured before decoding, to help tell
                // memory failures from bad image data.
                LpLogger.LOG_E("Error while creating image. Heap " + maxMemory + "/" + usingMemory + " (max/used) bytes. " + ex);
                return false;
            }
        }

        /// <summary>
        /// Downloads on the calling thread, which blocks until the whole body arrives. The body is
        /// decoded with Encoding.Default, not with any charset the server declares. A failed
        /// request throws WebException from DownloadData and reaches the caller.
        /// </summary>
        public static string GetPageContentByUrl(string urlString)
        {
            WebClient client = new WebClient();
            byte[] buffer = client.DownloadData(urlString);
            return Encoding.Default.GetString(buffer);
        }

        public static void ShowConnectionSettingsScreen()
        {
            // Opens the system wireless settings screen; no result comes back to this code.
            Context.StartActivity(new Intent(Android.Provider.Settings.ActionWirelessSettings));
        }

        /// <summary>
        /// Renders the view into a new ARGB_8888 bitmap of its current size. The background is
        /// drawn first, or the canvas is cleared to transparent if there is none, and then the view
        /// itself. The view must already be laid out, because Bitmap.CreateBitmap rejects a zero
        /// width or height.
        /// </summary>
        public static Bitmap GetShotImageOfView(View view)
        {
            Bitmap bmp = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bmp);
            Drawable bgDrawable = view.Background;
            if (bgDrawable != null) bgDrawable.Draw(canvas);
            else canvas.DrawColor(Color.Transparent);
            view.Draw(canvas);
            return bmp;
        }

        public static int DpToPixels(int sizeInDp)
        {
            // Converts using the display density. For example, 16 dp at density 2.0 gives 32 px,
            // and 15 dp at density 1.5 gives 22.5, which the int cast truncates to 22.
            return (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, sizeInDp, Context.Resources.DisplayMetrics);
        }

        #region unused

        public static Bitmap LoadBitmap(byte[] imageBytes, int type)
        {
            return null;
        }

        public static void DumpMemory()
        {
            // Logs used heap, then total allocated, then maximum heap, all in bytes, under the
            // [DBG] tag.
            Android.Util.Log.Debug("[DBG]",
                (Java.Lang.Runtime.GetRuntime ().TotalMemory () - Java.Lang.Runtime.GetRuntime ().FreeMemory () +
                 " : " + Java.Lang.Runtime.GetRuntime ().TotalMemory () + " & " +
                 Java.Lang.Runtime.GetRuntime ().MaxMemory ()));
        }

        #endregion

        public IMessage CreatePointsWithTextMessage(TextWithPointsMessage serverMessage)
        {
            // This and the following dialog factories pass only the message id to the fragment,
            // not the message object.
            return SuperPointsDialogFragment.NewInstance(serverMessage.Id);
        }

        public IMessage CreatePlainTextMessage(TorriDor.Message message)
        {
            return PlainTextMessageDialogFragment.NewInstance(message.Id);
        }

        public IMessageWithTextField CreateMessageWithTextField(TextInputMessage message)
        {
            return MessageWithTextFieldDialogFragment.NewInstance(message.Id);
        }

        public IMessageSelectAnswer CreateMessageWithSelection(PlainSelectorMessage message)
        {
            return MessageWithSelectionDialogFragment.NewInstance(message.Id);
        }

        public IMessage CreateTextWithCardMessage(TextWithCardMessage message)
        {
            return TextWithCardMessageDialogFragment.NewInstance(message.Id);
        }

        public IMessage CreateCvvHintMessage(CvvMessage message)
        {
            // The same first argument, -3, is passed to the CVV hint, external support, district
            // selector and feedback fragments.
            return CVVHintFragment.NewInstance(-3, message.Id);
        }

        public IMessage CreateExternalSupportMessage(ExternalSupportMessage message)
        {
            return ExternalRegistrationPhoneNotFoundFragment.NewInstance(-3, message.Id);
        }

        public void ShowGiftCertificateImagesScreen()
        {
            // GiftCertificateActivity switches on SCREEN_TYPE. This method sends 0, and
            // ShowGiftCertificateItemScreen sends 1.
            var intent = new Intent(Context, typeof(GiftCertificateActivity));
            intent.PutExtra("SCREEN_TYPE", 0);
            Context.StartActivity(intent);
        }

        public void ShowGiftCertificateItemScreen(GiftCertificateImage certificateImage)
        {
            var intent = new Intent(Context, typeof(GiftCertificateActivity));
            intent.PutExtra("SCREEN_TYPE", 1);
            // The item id travels inside a nested GIFT_CERTIFICATE_PARAMS bundle under ITEM_ID,
            // not as a top-level extra.
            var bundle = new Bundle();
            bundle.PutInt("ITEM_ID", certificateImage.Id);
            intent.PutExtra("GIFT_CERTIFICATE_PARAMS", bundle);
            Context.StartActivity(intent);
        }

        public void UpdateGiftCertificateImage(GiftCertificateImage giftCertificate)
        {
            // Uses the literal 110 as the message code where the other update methods use Consts
            // values, so the receiving handler has to match that literal.
            var message = new Message()
            {
                Arg1 = 110,
                Arg2 = giftCertificate.Id
            };
            ((BaseActivity)Context).Handler.SendMessage(message);
        }

        public void UpdateGeofenceZones()
        {
            try
            {
                // Geofencing is started or refreshed only when Google Play Services report
                // success; otherwise a warning is logged.
                var availability = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Context) == ConnectionResult.Success;
                if (availability)
                {
                    LpApplication.UpdateGeofenceZonesAndInitGeofencing();
                }
                else
                {
                    LpLogger.LOG_W("Can't init or update geofence zones, because Google Play Services are not available.");
                }
            }
            catch (Exception exception)
            {
                LpLogger.LOG_E("Exception in Geofence init", exception);
            }
        }
        
        public void ShowDigitalLoyaltyCardCode(string code)
        {
            // Message.Obj must hold a Java object, so the code string is wrapped in
            // Java.Lang.String. Arg2 switches the validation screen to Consts.TypeDigitalCode.
            var message = new Message()
            {
                Arg1 = Consts.SwitchValidationScreenType,
                Arg2 = Consts.TypeDigitalCode,
                Obj = new Java.Lang.String(code)
            };
            ((BaseActivity)Context).Handler.SendMessage(message);
        }

        public void ShowLoyaltyCardQrCode()
        {
            // Counterpart of ShowDigitalLoyaltyCardCode: it switches back to Consts.TypeQrCode and
            // carries no payload.
            var message = new Message()
            {
                Arg1 = Consts.SwitchValidationScreenType,
                Arg2 = Consts.TypeQrCode
            };
            ((BaseActivity)Context).Handler.SendMessage(message);
        }

        #region Exit screens
        public void RestartApplication()
        {
            // Relaunches StartActivity with ClearTop, which finishes every activity above the
            // existing start screen in the task. FLAG_START_ACTIVITY 2 marks this as a restart,
            // while ExitApplication and Exit send 3.
            var intent = new Intent(Context, typeof (StartActivity));
            intent.PutExtra("FLAG_START_ACTIVITY", 2);
            intent.AddFlags(ActivityFlags.ClearTop);
            Context.StartActivity(intent);
        }

        public void ExitApplication()
        {
            // Same intent as Exit, but the backend is not told the application is closing.
            var intent = new Intent(Context, typeof(StartActivity));
            intent.PutExtra("FLAG_START_ACTIVITY", 3);
            intent.AddFlags(ActivityFlags.ClearTop);
            Context.StartActivity(intent);
        }
        #endregion

        public void ClearCacheFromDebug()
        {
            // Deletes the push registration token, wipes all shared preferences and, on API 15 and
            // newer, logs out the session held by LoginManager.
            GcmRegistrationIntentService.DeleteToken(Context);
            SharedPreference.GetInstance(Context).ClearAll();
            if (Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwichMr1)
            {
                LoginManager.Instance.LogOut();
            }
        }

        public void OpenCheckConnectionSettings()
        {
            var activity = Context as Activity;
            if (activity != null)
            {
                // Opens the system settings for result with request code 0. When the start screen
                // is in front, FLAG_START_ACTIVITY 1 is also written into that activity's own
                // Intent, so the value is there when it reads its intent after settings closes.
                activity.StartActivityForResult(new Intent(Android.Provider.Settings.ActionSettings), 0);
                if (Context is StartActivity)
                {
                    activity.Intent.PutExtra("FLAG_START_ACTIVITY", 1);
                }
            }
        }

        public ApplicationScreenType GetCurrentScreenType()
        {
            return LpApplication.ScreenController.CurrentScreenType;
        }

        /// <summary>
        /// The network type is ignored: every social button shows the same please-wait indicator.
        /// </summary>
        public void ShowLoadingIndicatorOnSocialNetworkButton(SocialNetworkType type)
        {
            ShowLoadingIndicator(I18N.PLEASE_WAIT);
        }

        public void HideLoadingIndicatorOnSocialNetworkButtons()
        {
            HideLoadingIndicator();
        }

        public void OpenSendSmsMessageScreen(string smsText, string phoneNumber)
        {
            try
            {
                // Uses an sms: URI with the text in the sms_body extra, where messaging apps look
                // for the prefilled body. A device without a handler gets the unavailable-function
                // message.
                var intent = new Intent(Intent.ActionView, Uri.Parse("sms:" + phoneNumber));
                intent.PutExtra("sms_body", smsText);
                Context.StartActivity(intent);
            }
            catch (ActivityNotFoundException e)
            {
                LpLogger.LOG_W("This device : " + Build.Model + Build.VERSION.Codename + " - doesn't support sending sms!", e);
                TorriDor.MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
            }
        }

        public bool IsNativeAppExist(SocialNetworkType type)
        {
            // The answer comes entirely from SocialHelper for the given network.
            var socialHelper = new SocialHelper(type);
            return socialHelper.IsNativeApplicationExist();
        }

        public void SocialNetworkLogin(SocialNetworkType type, InviteFriendCard card)
        {
            // Maps each network to its web post action. ActionFinished stays for any network not
            // listed.
            WebViewDialogFragment.ActionType actionType = WebViewDialogFragment.ActionType.ActionFinished;
            switch (type)
            {
                case SocialNetworkType.Facebook:
                    actionType = WebViewDialogFragment.ActionType.FbPost;
                    break;
                case SocialNetworkType.Vkontakte:
                    actionType = WebViewDialogFragment.ActionType.VkPost;
                    break;
                case SocialNetworkType.Twitter:
                    actionType = WebViewDialogFragment.ActionType.TwPost;
                    break;
                case SocialNetworkType.Odnoklassniki:
                    actionType = WebViewDialogFragment.ActionType.OkPost;
                    break;
            }
            // When the Facebook native app is installed and a BaseActivity is in front, login goes
            // through the app and the action type plays no part. In every other case the web
            // dialog for the card is shown, but only while the current FragmentActivity is not
            // finishing.
            if (type == SocialNetworkType.Facebook && new SocialHelper(SocialNetworkType.Facebook).IsNativeApplicationExist() && Context is BaseActivity)
            {
                (Context as BaseActivity).FacebookLoginWithApp();
            }
            else
            {
                var fragment = WebViewDialogFragment.NewInstance(actionType, card);
                var fragmentActivity = Context as FragmentActivity;
                if (fragmentActivity != null && !(fragmentActivity).IsFinishing)
                    fragment.ShowFragment();
            }
        }

        public void ShowInviteFriendPostMessage(SocialNetworkType type, InviteFriendCard card)
        {
            // Each of the four networks opens SocialNetworksDialogFragment with its own numeric
            // dialog id and the card id. A network outside these four opens nothing.
            switch (type)
            {
                case SocialNetworkType.Facebook:
                    SocialNetworksDialogFragment.NewInstance(10, card.Id).ShowFragment();
                    break;
                case SocialNetworkType.Vkontakte:
                    SocialNetworksDialogFragment.NewInstance(9, card.Id).ShowFragment();
                    break;
                case SocialNetworkType.Odnoklassniki:
                    SocialNetworksDialogFragment.NewInstance(12, card.Id).ShowFragment();
                    break;
                case SocialNetworkType.Twitter:
                    SocialNetworksDialogFragment.NewInstance(11, card.Id).ShowFragment();
                    break;
            }
        }

        public void ShowNativePostMessage(SocialNetworkType type, InviteFriendCard card)
        {
            // Posts through the native app, using the card's wall text for that network and the
            // card's LpLink.
            var socialHelper = new SocialHelper(type);
            var wallText = card.GetWallText(type);
            socialHelper.PostMessageWithNativeApp(new SocialMessage(wallText, card.LpLink));
        }
        
        public void ShowDeliveryCartPanel()
        {
            // No-op unless the current screen is a BaseDelivery activity; the same guard is used
            // for hiding the panel.
            if (!(Context is BaseDelivery))
                return;
            
            ((BaseDelivery)Context).ShowCartBar();
        }

        public void HideDeliveryCartPanel()
        {
            if (!(Context is BaseDelivery))
                return;

            ((BaseDelivery)Context).HideCartBar();
        }

        public void ShowDeliveryOrderFormScreen(List<QuestionField> questions, string text)
        {
            // Opens FormActivity in delivery order mode; only the screen type travels in the
            // intent.
            var intent = new Intent(Context, typeof(FormActivity));
            intent.PutExtra("APPLICATION_SCREEN_TYPE", (int) ApplicationScreenType.DeliveryOrderForm);
            Context.StartActivity(intent);
        }

        public void ShowDeliveryAddToCartControl()
        {
            // Both delivery control switches are no-ops unless a BaseDelivery activity is in
            // front.
            if (Context is BaseDelivery)
                ((BaseDelivery)Context).ShowDeliveryAddToCartControl();
        }

        public void ShowDeliveryAddRemoveControl()
        {
            if (Context is BaseDelivery)
                ((BaseDelivery)Context).ShowDeliveryAddRemoveControl();
        }

        public void ShowQRCodeCardValidationScreen(string textToShowOnValidationScreen, string qrString, ShowQRCodeCard showQrCodeCard)
        {
            if (!(Context is CardActivity))
            {
                // from the main screen: the card's screen opens and shows the code itself
                var intent = new Intent(Context, typeof(CardActivity));
                intent.PutExtra("CARD_ID", showQrCodeCard.Id);
                intent.PutExtra(Consts.NeedToShowQrcode, true);
                Context.StartActivity(intent);
                return;
            }
            // On the card screen itself, the QR string is turned into a bit matrix, then into a
            // byte array, and handed to the activity directly.
            var qrCode = FastBitmapCache.ConvertBitMatrixToByteArray(QRCodeGenerator.GenerateQrCodeBits(qrString));
            (Context as CardActivity)?.ShowQrCode(qrCode, showQrCodeCard);
        }

        public void ShowLoadingIndicator(string text, ApplicationScreenType screenType = ApplicationScreenType.Default)
        {
            // Text and screen type travel in the message's Data bundle because Arg1 and Arg2 only
            // hold ints. Nothing is sent when no BaseActivity is in front.
            Bundle bundle = new Bundle();
            Message message = new Message();
            bundle.PutString("PROGRESS_DIALOG_TEXT", text);
            bundle.PutInt("PROGRESS_DIALOG_SCREEN_TYPE", (int)screenType);
            message.Arg1 = Consts.ShowProgressCircle;
            message.Data = bundle;
            (Context as BaseActivity)?.Handler.SendMessage(message);
        }

        public void HideLoadingIndicator()
        {
            var message = new Message()
            {
                Arg1 = Consts.RemoveProgressCircle
            };
            // Also checks the Handler for null, so a screen whose Handler is not yet set is
            // skipped instead of throwing.
            if (Context is BaseActivity && ((BaseActivity)Context).Handler != null)
            {
                ((BaseActivity)Context).Handler.SendMessage(message);
            }
        }

        public static string GetTextForLoggingTasks(Activity activity, string comment)
        {
            try
            {
                // Builds a multi-line dump of the activity's class, task id, task-root status,
                // intent, flags and each extra as a key and value pair.
                var e = new StringBuilder();
                e.Append(" --- Android Tasks And Back Stack ---  ").Append(Environment.NewLine);
                e.Append(" Called ").Append(activity.Class.Name).Append(" - ").Append(comment).Append(Environment.NewLine);
                e.Append(" Activity - task id: ").Append(activity.TaskId).Append(" is Root: ").Append(activity.IsTaskRoot).Append(Environment.NewLine);
                e.Append(" Intent: ").Append(activity.Intent.ToString()).Append(Environment.NewLine);
                e.Append(Environment.NewLine);
                if (activity.Intent != null)
                {
                    var flags = activity.Intent.Flags;
                    e.Append("     ").Append("Flags: ").Append(flags).Append(Environment.NewLine);
                }
                if (activity.Intent != null && activity.Intent.Extras != null && !activity.Intent.Extras.IsEmpty)
                {
                    var extras = activity.Intent.Extras;
                    e.Append("     ").Append("Extras: ").Append(Environment.NewLine);
                    foreach (var key in extras.KeySet())
                    {
                        e.Append("     ").Append(key).Append(" ").Append(extras.Get(key).ToString()).Append(Environment.NewLine);
                    }
                }
                return e.ToString();
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        public static void LogTasksAndBackStackStatistics(Activity activity, string comment)
        {
                // A shorter dump than GetTextForLoggingTasks, with no flags or extras, written
                // straight to the warning log. There is no try block, so an exception here reaches
                // the caller.
                var sb = new StringBuilder();
                sb.Append(" --- Android Tasks And Back Stack ---  ");
                sb.Append(" Comment:  ").Append(comment).Append(Environment.NewLine);
                sb.Append(" Called from ").Append(activity.Class.Name).Append(" task id: ").Append(activity.TaskId)
                    .Append(" is Root: ").Append(activity.IsTaskRoot).Append(Environment.NewLine);
                sb.Append(" Intent:  ").Append(comment).Append(Environment.NewLine);
                sb.Append("     ").Append(activity.Intent.ToString()).Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                LpLogger.LOG_W(sb.ToString());
        }

        public void ShowMainScreenFullSectionAndroid(Section section)
        {
            // The section is identified only by its id under SECTION_ID.
            var intent = new Intent(Context, typeof(FullSectionActivity));
            intent.PutExtra("SECTION_ID", section.Id);
            Context.StartActivity(intent);
        }

        public void ShowSettingsScreen()
        {
            var intent = new Intent(Context, typeof(SettingsActivity));
            Context.StartActivity(intent);
        }

        public void ShowTechsupportScreen()
        {
            var intent = new Intent(Context, typeof(TechSupportActivity));
            Context.StartActivity(intent);
        }

        public void ShowInviteFriendFirstScreen(InviteFriendCard card)
        {
            // Both invite friend screens receive only the card id. The second screen's
            // qrCodeString is not put in the intent.
            var intent = new Intent(Context, typeof(InviteFriendDescriptionActivity));
            intent.PutExtra("CARD_ID", card.Id);
            Context.StartActivity(intent);
        }

        public void ShowInviteFriendSecondScreen(InviteFriendCard card, string qrCodeString)
        {
            var intent = new Intent(Context, typeof(InviteFriendPromoCodeActivity));
            intent.PutExtra("CARD_ID", card.Id);
            Context.StartActivity(intent);
        }

        public void UpdateChildSectionImage(ChildSection section)
        {
            // Same preview refresh pattern, keyed by the subsection id; it requires a BaseActivity
            // in front.
            var message = new Message()
            {
                Arg1 = Consts.UpdateSubsectionPreviewImage,
                Arg2 = section.Id
            };
            ((BaseActivity)Context).Handler.SendMessage(message);
        }

        public void NavigateBack()
        {
            // Closes the current activity with Result.Ok and ResutlCodeExtra set to 1, so the
            // activity that started it for result can see why it returned. NavigateBackTwoScreens
            // sends 2 instead.
            if (Context != null)
            {
                (Context as Activity).SetResult(Result.Ok, new Intent().PutExtra(ResutlCodeExtra, ResutlCodeNavigateBack));
                (Context as Activity).Finish();
            }
        }

        public void NavigateBackTwoScreens()
        {
            if (Context != null)
            {
                (Context as Activity).SetResult(Result.Ok, new Intent().PutExtra(ResutlCodeExtra, ResutlCodeNavigateBackTwoScreens));
                (Context as Activity).Finish();
            }
        }

        public static string ApplicationName
        {
            get
            {
                try
                {
                    // Reads the Name field of the app's own ApplicationInfo. Any failure during
                    // the lookup yields an empty string.
                    return Context.PackageManager
                        .GetApplicationInfo(Context.PackageName, PackageInfoFlags.MetaData)
                        .Name;
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Returns the largest power of two that still leaves both decoded sides at least the
        /// requested size. For a 4000 by 3000 image and a 500 by 500 request, the halves are 2000
        /// and 1500. The loop goes 1 to 2 to 4 and stops because 1500 / 4 = 375 is no longer above
        /// 500, so the result is 4, giving 1000 by 750 pixels.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            var height = options.OutHeight;
            var width = options.OutWidth;
            var inSampleSize = 1;
            // An image that already fits in both dimensions is decoded at full size.
            if (height <= reqHeight && width <= reqWidth)
            {
                return inSampleSize;
            }

            int halfHeight = height / 2;
            int halfWidth = width / 2;
            while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
            {
                inSampleSize *= 2;
            }

            return inSampleSize;
        }

        public static void RestartFrontendAfterSystemKilling()
        {
            // Does nothing when the current context is not an Activity.
            if (Context is Activity)
            {
                var activity = (Activity) Context;
                // On the activity's UI thread, logs its task state, then starts StartApplication.
                // ClearTask with NewTask empties the current task and makes the new activity its
                // root, and the old activity is then finished.
                activity.RunOnUiThread(() =>
                {
                    Android.Util.Log.Error("[IPL]", GetTextForLoggingTasks(activity, "RestartFrontendAfterSystemKilling"));
                    var intent = new Intent(activity, typeof(StartApplication));
                    intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    activity.StartActivity(intent);
                    activity.Finish();
                });
            }
        }

        public void ShowBillingsListScreen()
        {
            // Opens the bills list with no extras.
            var intent = new Intent(Context, typeof(BillsListActivity));
            Context.StartActivity(intent);
        }

        public void ShowBillScreen(Bill bill)
        {
            var intent = new Intent(Context, typeof(BillActivity));
            // The bill is identified by its id under ITEM_ID.
            intent.PutExtra("ITEM_ID", bill.Id);
            Context.StartActivity(intent);
        }

        public void ShowExternalRegistrationStartScreen()
        {
            var intent = new Intent(Context, typeof(ExternalRegistrationGreetingActivity));
            // NoUserAction here and in the next two registration and authorization screens
            // suppresses the leave-hint callback on the screen they cover.
            intent.AddFlags(ActivityFlags.NoUserAction);
            Context.StartActivity(intent);
        }

        public void ShowExternalRegistrationFormScreen(string phoneNumber)
        {
            var intent = new Intent(Context, typeof(ExternalRegistrationRegisterActivity));
            intent.AddFlags(ActivityFlags.NoUserAction);
            // The phone number is passed under MESSAGE_PHONE, the same key the SMS authorization
            // screen uses.
            intent.PutExtra("MESSAGE_PHONE", phoneNumber);
            Context.StartActivity(intent);
        }

        public void ShowSmsAuthorizationScreen(string phone)
        {
            var intent = new Intent(Context, typeof(SmsAuthorizationActivity));
            intent.AddFlags(ActivityFlags.NoUserAction);
            intent.PutExtra("MESSAGE_PHONE", phone);
            Context.StartActivity(intent);
        }

        public void SetTextFieldError(string error, TextFieldErrorType type)
        {
            var bundle = new Bundle();
            // The error text and field type go in the Data bundle for the
            // Consts.EditTextErrorHighlight handler. The message is dropped when no BaseActivity
            // is in front.
            var message = new Message()
            {
                Arg1 = Consts.EditTextErrorHighlight,
            };
            bundle.PutString("ERROR_HIGHLIGHT_TEXT", error);
            bundle.PutInt("ERROR_HIGHLIGHT_TYPE", (int) type);
            message.Data = bundle;
            if (Context is BaseActivity)
                ((BaseActivity) Context).Handler.SendMessage(message);
        }

        public void RestartSmsAuthorizationTimer()
        {
            // Works only while the SMS authorization screen is in front; otherwise the call does
            // nothing.
            if (Context is SmsAuthorizationActivity)
                ((SmsAuthorizationActivity) Context).RestartTimer();
        }

        public ILpGoogleAnalyticsTracker GetLpGoogleAnalyticsTracker()
        {
            return LpGoogleAnalyticsTracker.Instance;
        }

        public void ShowTriggerOpenUrlCardScreen(OpenUrlCard card)
        {
            // Uses the first button's ActionText as the URL, so the card must have at least one
            // button.
            var webView =
                WebViewDialogFragment.NewInstance(WebViewDialogFragment.ActionType.ShowUrl,
                    card.Buttons[0].ActionText, card.Id);
            var fragmentActivity = Context as FragmentActivity;
            if (fragmentActivity != null && !(fragmentActivity).IsFinishing)
                webView.ShowFragment();
        }

        public void UpdatePoints()
        {
            if (Context is BaseActivity)
                ((BaseActivity) Context).UpdatePoints();
        }

        public void OpenSocialLink(string url, bool openInFullBrowser, string id = null)
        {
            // Tries native apps before the web. A facebook.com link opens the app by page id or
            // through a facewebmodal URL. An instagram.com link goes through the /_u/ profile URL.
            // vk.com, twitter.com and tripadvisor.ru links go to a matching installed app. If none
            // of these launches, the URL ends in the full browser or the in-app web view.
            if (LpBackend.IsCorrectWebLink(url, "facebook\\.com"))
            {
                var pm = Context.PackageManager;
                try
                {
                    string uri = null;
                    // GetPackageInfo throws NameNotFoundException when that app is not installed,
                    // and the catch sends control on to the later branches.
                    var fbVersion = pm.GetPackageInfo("com.facebook.katana", 0).VersionCode;

                    // A page id wins whatever the app version. Without one, the facewebmodal form
                    // is used only at version code 3002850 or higher. A lower version leaves uri
                    // null, so the later checks run.
                    if (!string.IsNullOrWhiteSpace(id))
                    {
                        uri = "fb://page/" + id;
                    }
                    else if (fbVersion >= 3002850)
                    {
                        uri = "fb://facewebmodal/f?href=" + url;
                    }
                    if (uri != null)
                    {
                        var fbPage = new Intent(Intent.ActionView, Uri.Parse(uri));
                        Context.StartActivity(fbPage);
                        return;
                    }
                    
                }
                catch (PackageManager.NameNotFoundException)
                {
                    // ok, we will open in browser
                }
            }

            if (LpBackend.IsCorrectWebLink(url, "instagram\\.com"))
            {
                var reg = "^(http\\:\\/\\/|https\\:\\/\\/)(www\\.)?(instagram\\.com\\/)+([a-zA-Z0-9._]+)";
                var instaPage = "http://instagram.com/_u/" + Regex.Match(url, reg).Groups[4];            
                var instagram = new Intent(Intent.ActionView, Uri.Parse(instaPage));
                instagram.SetPackage("com.instagram.android");
                // Launches only if some activity in that package can handle the intent; otherwise
                // control falls through to the next checks.
                if (IsIntentAvailable(instagram))
                {
                    Context.StartActivity(instagram);
                    return;
                }
            }

            if (LpBackend.IsCorrectWebLink(url, "vk\\.com","twitter\\.com", "tripadvisor\\.ru"))
            {
                var intent = new Intent(Intent.ActionView, Uri.Parse(url));
                // Lists every activity that can view the URL and takes the first one from the
                // three listed packages. The intent is then pinned to that package, so the system
                // does not offer other handlers.
                foreach (var resolveInfo in Context.PackageManager.QueryIntentActivities(intent, 0))
                {
                    if (resolveInfo.ActivityInfo.PackageName == "com.vkontakte.android" ||
                        resolveInfo.ActivityInfo.PackageName == "com.twitter.android" ||
                        resolveInfo.ActivityInfo.PackageName == "com.tripadvisor.tripadvisor")
                    {
                        intent.SetPackage(resolveInfo.ActivityInfo.PackageName);
                        Context.StartActivity(intent);
                        return;
                    }
                }
            }
            // Reached when the link matched none of the native apps or none of them could be used.
            if (openInFullBrowser)
            {
                OpenUrlInFullBrowser(url);
            }
            else
            {
                OpenUrlInWebView(url, false);
            }
        }

        private bool IsIntentAvailable(Intent intent)
        {
            // MatchDefaultOnly restricts the query to activities with CATEGORY_DEFAULT, which are
            // the ones an implicit StartActivity can reach. A count above zero means the launch
            // will resolve.
            return Context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0;
        }

        public void DoWithPermissionCheck(Action action, Action failAction, LpPermission permission)
        {
            // Without a BaseActivity in front, failAction runs at once.
            if (!(Context is BaseActivity))
            {
                failAction.Invoke();
                return;
            }

            var message = "To continue you should accept permission request on next screen";
            var frontendPermission = ConvertPermission(permission);
            
            var activity = (Context as BaseActivity) ;
            // A permission that ConvertPermission cannot map comes back as null, and then the
            // action runs directly with no request.
            if (frontendPermission == null)
            {
                action.Invoke();
            } else
            {

                // The flag is set before DoSensitiveAction, so it is already true when the
                // permission dialog covers the start screen.
                if (activity is StartActivity)
                    ((StartActivity)activity).PreventQuitingOnMinimazeDailogIsShowingNow = true;
                // The activity receives the Android permission string, the explanatory message and
                // both callbacks, and decides which callback runs.
                activity.DoSensitiveAction(frontendPermission, message, action, failAction);
            }
        }

        public void ShowDOProcessesScreen(int selectedProcessId)
        {
            var anIntent = new Intent(Context, typeof(ProcessChooserActivity));
            // The preselected process id travels under SELECTED_PROCESS_ID.
            anIntent.PutExtra("SELECTED_PROCESS_ID", selectedProcessId);
            Context.StartActivity(anIntent);
        }

        public void ShowDOMainScreen(int categoryId = -1)
        {
            var anIntent = new Intent(Context, typeof(DigitalOrderingMainActivity));
            // categoryId defaults to -1 and is sent under CATEGORY_ID_KEY when no category is
            // chosen.
            anIntent.PutExtra("CATEGORY_ID_KEY", categoryId);
            Context.StartActivity(anIntent);
        }

        public void ShowDOCategoryScreen(DOCategory category)
        {
            var anIntent = new Intent(Context, typeof(DigitalOrderingCategoryActivity));
            anIntent.PutExtra("CategoryId", category.Id);
            Context.StartActivity(anIntent);
        }

        public void ShowDOMenuPositionScreen(DOMenuPosition position)
        {
            ShowDoPositionScreen(position);
        }

        public void ShowDOCartScreen()
        {
            var intent = new Intent(Context, typeof(DigitalOrderingCartActivity));
            Context.StartActivity(intent);
        }

        public void ShowDOStatusScreen(DOPaidOrder order, string message)
        {
            // The status screen is not a separate activity. MainScreenActivity is brought forward
            // with ClearTop and told what to show through ACTION_ACTIVITY_TYPE 0 and the
            // OrderStatusFragment bundle.
            var bundle = OrderStatusFragment.InitBundle(order.OrderId, message);
            var intent = new Intent(Context, typeof(MainScreenActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.PutExtra("ACTION_ACTIVITY_TYPE", 0);
            intent.PutExtra("ACTION_ACTIVITY_ARGUMENTS", bundle);
            Context.StartActivity(intent);
        }

        public void ShowDOOrderScreen(DOPaidOrder dOOrder)
        {
            var anIntent = new Intent(Context, typeof(DigitalOrderingOrderInfoActivity));
            // The order is identified by its OrderId under ORDER_ID.
            anIntent.PutExtra("ORDER_ID", dOOrder.OrderId);
            Context.StartActivity(anIntent);
        }

        private string ConvertPermission(LpPermission permission)
        {
            // Maps the app's permission enum to Android manifest permission strings. Any other
            // value is logged and returns null, which DoWithPermissionCheck treats as needing no
            // request.
            switch (permission)
            {
                case LpPermission.PhoneState:
                    return Manifest.Permission.ReadPhoneState;
                case LpPermission.Location:
                    return Manifest.Permission.AccessFineLocation;
                case LpPermission.Accounts:
                    return Manifest.Permission.GetAccounts;
                case LpPermission.ReadStorage:
                    return Manifest.Permission.ReadExternalStorage;
                default:
                    LpLogger.LOG_E($"ConvertPermission unknown permission: {permission}");
                    return null;
            }
        }

        public void ShowSocialLoginScreen(bool backButtonEnabled)
        {
            var intent = new Intent(Context, typeof(SocialLoginActivity));
            // backButtonEnabled is passed under the same EXIT_APP_ON_CLOSING_ACTIVITY key that the
            // start questionary uses.
            intent.PutExtra("EXIT_APP_ON_CLOSING_ACTIVITY", backButtonEnabled);
            intent.AddFlags(ActivityFlags.NoUserAction);
            Context.StartActivity(intent);
            // A slideshow that led here is finished, so Back from the login screen does not replay
            // it.
            if (Context is SlideshowActivity)
                ((Activity) Context).Finish();
        }

        public static void CreateLocalNotification(string message, AbstractCard card = null, byte[] imageBytes = null)
        {
            
        }

        public void CheckGeofencePermission()
        {
            bool geofencePermissionShowed = SharedPreference.GetInstance(Context).ShowedGeofenceRequest;
            bool isGrantedLocationPermission = (ContextCompat.CheckSelfPermission(Context, Manifest.Permission.AccessFineLocation) == Permission.Granted);
            bool isGeofenceEnable = LpBackend.Instance.IsGeofencingEnabled();
            bool isAndroidM = Build.VERSION.SdkInt >= BuildVersionCodes.M;
        }

        public void CheckDeviceAutoStartSettings()
        {
            var preferences = SharedPreference.GetInstance(Context);
            // The prompt appears at most once until the preferences are cleared, for example by
            // ClearCacheFromDebug. The flag is set right after the message is created, so later
            // calls skip the prompt whatever the user did with it.
            if (!preferences.ShowedAutoStartSettings && IsAutostartManagerInstalled())
            {
                LpLogger.LOG_W("Asus autostart manager is installed. User may not receive geofences and push-notifications");                
                TorriDor.MessagesConstructor.CreateCheckAsusAutostartManagerMessage();
                preferences.ShowedAutoStartSettings = true;
            }
        }

        private bool IsAutostartManagerInstalled()
        {
            // True when either of the two vendor autostart activities resolves on this device.
            return IsIntentAvailable(getAsusAutostartManagerIntent()) || IsIntentAvailable(getXiaomiAutostartManagerIntent());
        }

        /// <summary>
        /// Opens the first autostart screen that resolves, trying getAsusAutostartManagerIntent
        /// before getXiaomiAutostartManagerIntent. If neither resolves, nothing happens; any
        /// exception during the launch is logged.
        /// </summary>
        public void OpenAutostartManager()
        {
            try
            {
                var asusAutostartIntent = getAsusAutostartManagerIntent();
                var xiaomiAutostartIntent = getXiaomiAutostartManagerIntent();
                if (IsIntentAvailable(asusAutostartIntent))
                {
                    Context.StartActivity(asusAutostartIntent);
                }
                else if (IsIntentAvailable(xiaomiAutostartIntent))
                {
                    Context.StartActivity(xiaomiAutostartIntent);
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Can't open autostart manager", e);
            }
        }

        private Intent getXiaomiAutostartManagerIntent()
        {
            var xiaomiAutostartIntent = new Intent("android.intent.action.MAIN");
            // An explicit intent built from a package/class string with UnflattenFromString, so it
            // resolves only if that exact component is installed.
            xiaomiAutostartIntent.SetComponent(ComponentName.UnflattenFromString("com.miui.securitycenter/com.miui.permcenter.autostart.AutoStartManagementActivity"));
            return xiaomiAutostartIntent;
        }

        private Intent getAsusAutostartManagerIntent()
        {
            var asusAutostartIntent = new Intent("android.intent.action.MAIN");
            asusAutostartIntent.SetComponent(ComponentName.UnflattenFromString("com.asus.mobilemanager/com.asus.mobilemanager.MainActivity"));
            asusAutostartIntent.AddCategory("android.intent.category.LAUNCHER");
            // NewTask lets Context.StartActivity launch the intent even when the current context
            // is not an Activity.
            asusAutostartIntent.SetFlags(ActivityFlags.NewTask);
            return asusAutostartIntent;
        }

        public bool CanShowDialogNow()
        {
            // True only for a BaseActivity that is not finishing and whose CanShowDialog is set;
            // any other context returns false.
            if (Context is BaseActivity)
            {
                var baseActivity = ((BaseActivity) Context);
                return baseActivity.IsFinishing == false && baseActivity.CanShowDialog;
            }

            return false;
        }

        public void UpdateDOCategoryPreviewImage(DOCategory category)
        {
            // Same guard pattern as UpdatePreviewImage: a null category is ignored and the message
            // is sent only to a BaseActivity.
            if (category == null) return;

            var message = new Message()
            {
                Arg1 = Consts.UpdateDOCategoryPreviewImage,
                Arg2 = category.Id
            };

            if (Context is BaseActivity)
                ((BaseActivity)Context).Handler.SendMessage(message);
        }

        public void UpdateDOPositionPreviewImage(DOMenuPosition position)
        {
            // Same guards for a position's preview: a null position is ignored, and nothing is
            // sent without a BaseActivity.
            if (position == null) return;

            var message = new Message()
            {
                Arg1 = Consts.UpdateDOPositionPreviewImage,
                Arg2 = position.Id
            };

            if (Context is BaseActivity)
                ((BaseActivity)Context).Handler.SendMessage(message);
        }

        public void ShowPresentRedeemSelectionMessage(int presentId)
        {
            // The dialog is built from the present id alone and shown through ShowFragment.
            var giftSelectionFragment = ChoosePresentGiftDialogFragment.NewInstance(presentId);
            giftSelectionFragment.ShowFragment();
        }

        public void ShowDOSelectProcessMessage()
        {
            // Shows the process chooser dialog; it takes no arguments.
            ChooseProcessDialogFragment.NewInstance().ShowFragment();
        }

        public void ShowDOGiftPositionScreen(DOGiftPosition position)
        {
            // Menu positions and gift positions share ShowDoPositionScreen.
            ShowDoPositionScreen(position);
        }

        /// <summary>
        /// Both kinds of position open the same item activity, keyed only by the entity id under
        /// ItemId.
        /// </summary>
        private void ShowDoPositionScreen(BaseDOEntity position)
        {
            var intent = new Intent(Context, typeof(DigitalOrderingItemActivity));
            intent.PutExtra("ItemId", position.Id);
            Context.StartActivity(intent);
        }

        public void ShowDOHintOnMainScreen()
        {
            // Works only while the main screen is in front; otherwise the call does nothing.
            if (Context is MainScreenActivity)
                ((MainScreenActivity)Context).ShowDoHintOnMainScreen();
        }

        public void UpdateSharePromoCode()
        {
        }

        public void ShowInviteFriendQrCode(string qrCodeLink)
        {
        }

        public IPaymentFrontend InitPaymentModule()
        {
            // Returns a new module frontend on every call; nothing is cached here.
            return new PaymentFrontend();
        }

        public ISmartSelectCityMessage CreateSmartSelectDistrictMessage(DistictSelectorMessage message)
        {
            return SmartSelectCityDialogFragment.NewInstance(-3, message.Id);
        }

        public IMessageWithStarsAndTextField CreateLeaveFeedbackMessage(LeaveFeedbackMessage message)
        {
            return FeedbackMainFragment.NewInstance(-3, message.Id);
        }

        public IGiftCertificatesFrontend InitGiftCertificatesModule()
        {
            // Like InitPaymentModule, builds a fresh object on every call.
            return new GiftCertificatesFrontend();
        }

        public bool IsSpecialCardSlidesSizeCorrect()
        {
            // Checks the drawable with this resource id the same way ShowSlideshowScreen checks
            // slides: it must be a bitmap more than 2 pixels tall.
            return ContextCompat.GetDrawable(Android.App.Application.Context, 2130837771) is BitmapDrawable drawable && drawable.Bitmap.Height > 2;
        }
    }
}
