/*
 * Handles user actions around digital ordering of gifts and presents, logs analytics for the
 * digital-order hint, and keeps the user's profile image in the cache. Three fields carry state
 * between calls: OnlyDissmissDOHint, ClickedOnDOCardOnHint and
 * PresentIdThatWeWantToGetInDigitalOrder. OnClickedToGetInOrderButton stores the chosen present
 * id, and the hint handlers then log events with that id. The dismiss and back handlers reset the
 * id to 0. The profile image methods save, load and delete the same cache file, UserImageFilename.
 */
namespace BackendLibrary
{
    using System.Linq;
    using BackendLibrary.Backend;
    using BackendLibrary.Backend.Blackbox;
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
    using BackendLibrary.Backend.ModelFolder.Forms;
    using BackendLibrary.CacheFolder;
    using BackendLibrary.Frontend;
    using BackendLibrary.PlatformConfiguration;
    using BackendLibrary.Utils.i18n;
    using BackendLibrary.UtilsFolder;

    public partial class LpBackend
    {
        public void OnClickedDOGiftPosition(int giftPositionId)
        {
            // Only positions in the presents category match; an id from any other category returns
            // without showing anything.
            var p = DOEngine.MenuPositions.FirstOrDefault(arg => arg.Id == giftPositionId && arg.CategoryId == DOEngine.PresentsCategoryId);
            if (p == null)
            {
                return;
            }
            // The image load is queued at high priority before the screen opens.
            Engine.ScheduleHighPriorityLoadLpImage(p.Image);
            Frontend.ShowDOGiftPositionScreen(p as TorriDor.DOGiftPosition);
        }

        public void OnClickedGetPresentNowButton(int presentId)
        {
            // Getting a present now leaves the in-order hint flow, so all three hint fields are
            // cleared.
            OnlyDissmissDOHint = false;
            ClickedOnDOCardOnHint = false;
            PresentIdThatWeWantToGetInDigitalOrder = 0;
            Analytics.CUSTOM_EVENT("TRY_TO_GET_GIFT_NOW", new AnalyticsOption(AnalyticsOption.CardId, presentId));
            if ((GetCard(presentId) as Present) is Present p)
            {
                // Presents bought with points first show a redeem confirmation; all others go
                // straight to the proceed handler.
                if (p.IsCardForPoints())
                {
                    TorriDor.MessagesConstructor.CreateRedeemPresentMessage(p);
                }
                else
                {
                    OnClickedProceedButtonOnRedeemMessageBoxOnPresentScreen(p.Id);
                }
            }
        }

        public void AnalyticsClickedBackOnDOScreenAfterHint()
        {
            // Logs only when the user reached the digital-order screen from the hint card and a
            // present id is still stored. Resetting the fields afterwards stops a second back
            // press from logging again.
            if (ClickedOnDOCardOnHint && PresentIdThatWeWantToGetInDigitalOrder > 0)
            {
                Analytics.CUSTOM_EVENT("[DO] CLICKED_BACK_ON_DO_SCREEN_AFTER_HINT", new AnalyticsOption(AnalyticsOption.CardId, PresentIdThatWeWantToGetInDigitalOrder));
                ClickedOnDOCardOnHint = false;
                OnlyDissmissDOHint = false;
                PresentIdThatWeWantToGetInDigitalOrder = 0;
            }
        }

        public void AnalyticsDissmissDOHint()
        {
            ClickedOnDOCardOnHint = false;
            OnlyDissmissDOHint = true;
            Analytics.CUSTOM_EVENT("[DO] DISSMISS_DO_HINT_WITHOUT_OPENNING_DO", new AnalyticsOption(AnalyticsOption.CardId, PresentIdThatWeWantToGetInDigitalOrder));
            // The id is cleared after logging, so later events no longer carry this present.
            PresentIdThatWeWantToGetInDigitalOrder = 0;
        }

        public void AnalyticsClickedOnDOCardOnHint()
        {
            OnlyDissmissDOHint = false;
            ClickedOnDOCardOnHint = true;
            // The id is kept here so a later back press can still report it.
            Analytics.CUSTOM_EVENT("[DO] CLICKED_ON_DO_CARD_ON_DO_HINT", new AnalyticsOption(AnalyticsOption.CardId, PresentIdThatWeWantToGetInDigitalOrder));
        }

        public bool OnClickedToGetInOrderButton(int presentId)
        {
            OnlyDissmissDOHint = false;
            ClickedOnDOCardOnHint = false;
            // The id is stored before any check, so it stays set even when this method returns
            // false.
            PresentIdThatWeWantToGetInDigitalOrder = presentId;
            Analytics.CUSTOM_EVENT("[DO] TRY_TO_GET_GIFT_IN_ORDER", new AnalyticsOption(AnalyticsOption.CardId, presentId));
            if (!((GetCard(presentId) as Present) is Present))
            {
                return false;
            }
            var en = DOEngine;

            if (en == null)
            {
                return false;
            }

            // Without a show-menu card, digital ordering is treated as unavailable and the user
            // gets an apology message.
            if (GetShowMenuCard() == null)
            {
                TorriDor.MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE, null, ApplicationScreenType.Default);
                return false;
            }
            Frontend.ShowMainScreen();
            // Asks for the hint to be shown on the main screen that was just opened.
            NeedToShowDOHintOnMainScreen = true;
            return true;
        }

        public bool CheckConnectionAndShowMessageIfNeeded()
        {
            // Counts as connected when either cellular data or Wi-Fi is enabled.
            if (Instance.PlatformConfiguration.IsCellularDataEnabled() || Instance.PlatformConfiguration.IsWiFiEnabled())
            {
                return true;
            }

            TorriDor.MessagesConstructor.CreateOkMessage(Utils.i18n.I18N.INET_REQUIRED_TO_CONTINUE, null, ApplicationScreenType.Default);
            return false;
        }

        public string GetPublicIdText()
        {
            // For example, a PublicId of 42 gives "ID 42".
            return "ID " + PublicId;
        }

        public void SetUserProfileImage(byte[] bytes)
        {
            Cache.SaveBytes(UserImageFilename, bytes);
        }

        public byte[] GetUserProfileImage()
        {
            return Cache.LoadBytes(UserImageFilename);
        }

        public void DeleteUserProfileImage()
        {
            Cache.DeleteFile(UserImageFilename);
        }

        public void OnClickedToLoginWithEmail()
        {
            Frontend.ShowStartQuestionaryScreen(WhenShow.Default, true);
        }

        public void OnIncorrectImageBytes(LPImage image)
        {
            // Clears the bytes held in memory and deletes the cached copy, so the faulty image is
            // not loaded from cache again.
            image.Image = null;
            ImagesCache.DeleteImage(image);
        }

        public void OnSelectProcessOnDOSelectionMessage(int processId)
        {
            Instance.Frontend.ShowDOProcessesScreen(processId);
        }
    }
}
