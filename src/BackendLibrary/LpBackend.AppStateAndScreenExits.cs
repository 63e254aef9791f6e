/*
 * Turns app lifecycle events and frontend callbacks (screen exits, button presses, dialog answers)
 * into model updates, sync scheduling, analytics events and user messages, working through the
 * shared Engine singleton, Frontend and MessagesConstructor. The resume and pause handlers do
 * nothing while an external registration or SMS authorization screen is showing. The social
 * "follow" exit handlers share one pattern: move the card from shown to hidden, re-sort sections,
 * redraw the main screen and schedule an immediate sync. The validation-screen exits clear
 * Engine.IsOnValidationScreen before scheduling their syncs. The info-screen and invite handlers
 * check network state first, and the city and language pickers run a download task whose callback
 * hides the loading indicator and opens the selection dialog.
 */
using System;
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;
using BackendLibrary.SocialNetworks.Facebook;
using BackendLibrary.SocialNetworks.Odnoklassniki;
using BackendLibrary.SocialNetworks.Vkontakte;
using Frontend.Helpers;
using TorriDor;
using Message = TorriDor.Message;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary
{
    public partial class LpBackend
    {
        /// <summary>
        /// Each social network's like re-check has its own try block, so a failure while checking
        /// Facebook still lets the Vkontakte check run. Only exceptions outside those inner blocks
        /// reach the outer catch, which logs them and calls
        /// FailEventsHandler.OnFailedDuringInitialLoading.
        /// </summary>
        public void OnApplicationResumed()
        {
            try
            {
                
                // If it's shown external screen - no need to make request to server.
                if (Frontend.GetCurrentScreenType() == ApplicationScreenType.ExternalRegistrationStartScreen ||
                    Frontend.GetCurrentScreenType() == ApplicationScreenType.ExternalRegistrationFormScreen ||
                    Frontend.GetCurrentScreenType() == ApplicationScreenType.SmsAuthorizationScreen)
                {
                    return;
                }

                // A resume during initial loading is ignored completely, so neither the engine nor
                // analytics hears about it.
                if (Engine.IsInitialLoading())
                {
                    return;
                }

                Engine.Instance.OnApplicationResumed();
                Engine.Instance.Analytics.APPLICATION_RESUMED();
                try
                {
                    // Every Facebook like is re-checked, while for Vkontakte only likes flagged
                    // NeedToCheckLike are. If the card under like.CardId is not a
                    // FollowGroupFacebookCard, the cast throws; the inner catch then ends the
                    // Facebook loop and skips the remaining likes.
                    if (IsLoggedIn(SocialAccount.SocialNetworkType.Facebook))
                    {
                        foreach (Like like in FacebookAccount.Likes)
                        {
                            FollowGroupFacebookCard card = (FollowGroupFacebookCard)GetCard(like.CardId);
                            if (card != null)
                            {
                                FacebookLike.CheckUserJoinedFacebook(card.GroupId, card.SuccessMessage, card.Id, FacebookAccount, false);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LpLogger.LOG_E("OnApplicationResumed(): Cant check like Facebook", ex);
                }

                try
                {
                    if (IsLoggedIn(SocialAccount.SocialNetworkType.Vkontakte))
                    {
                        foreach (Like like in VkontakteAccount.Likes)
                        {
                            if (like.NeedToCheckLike)
                            {
                                // A card of another type makes this cast throw, which ends the
                                // Vkontakte loop in the catch below; a missing card (null) is
                                // skipped quietly.
                                FollowGroupVkontakteCard card = (FollowGroupVkontakteCard)GetCard(like.CardId);
                                if (card != null)
                                {
                                    VkontakteLike.CheckUserJoinedVkontakte(card.Link, card.SuccessMessage, card.Id, VkontakteAccount, false);
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    LpLogger.LOG_E("OnApplicationResumed(): Cant check like Vkontakte", ex);
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("OnApplicationResumed(): backend exception", e);
                FailEventsHandler.OnFailedDuringInitialLoading();
            }
        }
        /// <summary>
        /// Mirrors the screen guard in OnApplicationResumed. Here Analytics is null-checked, and
        /// OnApplicationMinimized runs whether or not analytics exists.
        /// </summary>
        public void OnApplicationDeactivated()
        {
            if (Frontend.GetCurrentScreenType() == ApplicationScreenType.ExternalRegistrationStartScreen ||
                Frontend.GetCurrentScreenType() == ApplicationScreenType.ExternalRegistrationFormScreen ||
                Frontend.GetCurrentScreenType() == ApplicationScreenType.SmsAuthorizationScreen)
            {
                return;
            }
            
            if (Engine.Instance.Analytics != null)
            {
                Engine.Instance.Analytics.APPLICATION_PAUSED();
            }
            Engine.Instance.OnApplicationMinimized();
        }

        /// <summary>
        /// The handler acts only when a non-null like is passed; otherwise the exit changes
        /// nothing. The card is looked up again by id, and unlike the Vkontakte and Instagram
        /// handlers, there is no ShownCards check before moving it. The sync runs whether or not
        /// the user joined, and the success popup appears only on a join.
        /// </summary>
        public void OnExitFollowGroupFacebookScreen(FollowGroupFacebookCard card, Like like, bool isUserJoinedGroup)
        {
            try
            {
                if (like != null)
                {
                    Engine.Instance.Model.MoveCardFromShownToHidden(GetCard(card.Id));
                    Engine.Instance.Model.SortSections();
                    Frontend.UpdateMainScreen(false);
                    Engine.ScheduleSyncImmediately();
                    if (isUserJoinedGroup)
                    {
                        Frontend.ShowPopup(card.SuccessMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                LpLogger.LOG_W("OnExitFollowGroupFacebookScreen", ex);
            }
        }

        /// <summary>
        /// The Vkontakte account must hold a Like for this card id. The ShownCards check means a
        /// card that is already hidden is neither moved again nor causes a main-screen redraw, yet
        /// the sync and optional popup still happen.
        /// </summary>
        public void OnExitFollowGroupVkontakteScreen(bool isUserJoinedGroup, string successText, int cardId)
        {
            try
            {
                if (VkontakteAccount.FindLikeByCardId(cardId) != null)
                {
                    if (Engine.Instance.Model.ShownCards.Contains(GetCard(cardId)))
                    {
                        Engine.Instance.Model.MoveCardFromShownToHidden(GetCard(cardId));
                        Engine.Instance.Model.SortSections();
                        Frontend.UpdateMainScreen(false);
                    }
                    Engine.ScheduleSyncImmediately();
                    if (isUserJoinedGroup)
                    {
                        Frontend.ShowPopup(successText);
                    }
                }
            }
            catch (Exception ex)
            {
                LpLogger.LOG_W("OnExitFollowGroupVkontakteScreen", ex);
            }
        }

        /// <summary>
        /// The card is hidden if it is shown, even when the user did not join. A Like is added to
        /// the model's Instagram likes, and a sync scheduled, only when isUserJoinedGroup is true.
        /// </summary>
        public void OnExitFollowInstagramScreen(bool isUserJoinedGroup, FollowInstagramCard card)
        {
            try
            {
                if (Engine.Instance.Model.ShownCards.Contains(card))
                {
                    Engine.Instance.Model.MoveCardFromShownToHidden(card);
                    Engine.Instance.Model.SortSections();
                    Frontend.UpdateMainScreen(false);
                }
                if (isUserJoinedGroup)
                {
                    Engine.Instance.Model.InstagramLikes.Add(new Like(card.Id, card.PageId, true, true));
                    Engine.ScheduleSyncImmediately();
                    Frontend.ShowPopup(card.SuccessMessage);
                }
            }
            catch (Exception ex)
            {
                LpLogger.LOG_W("OnExitFollowInstagramScreen", ex);
            }
        }
        
        /// <summary>
        /// Three guards must pass before anything is recorded: the card must be an
        /// AddReviewTripadvisorCard, the HTML must be non-empty, and CheckHtmlForLeavedReview must
        /// find a review in it.
        /// </summary>
        public void OnHtmlLoadedOnAddReviewTripadvisorScreen(string html, int cardId)
        {
            try
            {
                Card card = GetCard(cardId);
                if (!(card is AddReviewTripadvisorCard))
                {
                    return;
                }
                if (string.IsNullOrEmpty(html))
                {
                    return;
                }
                if (!AddReviewTripadvisorCard.CheckHtmlForLeavedReview(html))
                {
                    return;
                }
                // The Tripadvisor like and the uber sync are set inside the OK-message callback,
                // so they happen only when that callback runs, not when the review is detected.
                MessagesConstructor.CreateOkMessage(((AddReviewTripadvisorCard) card).SuccessMessage, () =>
                {
                    Engine.Instance.Model.UserLikeTripadvisor = new Like(cardId, "", true, true);
                    Engine.ScheduleUberSync();
                }, ApplicationScreenType.Default);
            }
            catch (Exception ex)
            {
                LpLogger.LOG_W("OnHtmlLoadedOnAddReviewTripadvisorScreen", ex);
            }
        }

        /// <summary>
        /// Clears the validation flag, schedules the three-sync-with-sleep sequence, and only then
        /// shows the main screen.
        /// </summary>
        public void OnExitFromBonusCardValidationScreen()
        {
            Engine.IsOnValidationScreen = false;
            Engine.ScheduleThreeSyncWithSleep();
            Frontend.ShowMainScreen();
        }

        /// <summary>
        /// Unlike the bonus-card exit, this one shows the main screen first and then schedules a
        /// single uber sync.
        /// </summary>
        public void OnExitFromDiscountCardValidationScreen()
        {
            Engine.IsOnValidationScreen = false;
            Frontend.ShowMainScreen();
            Engine.ScheduleUberSync();
        }

        /// <summary>
        /// The next queued message, the flag reset and the uber sync all happen before the card
        /// check, so they run even when the present has gone. Navigation: a non-Present card (or
        /// null) goes to the main screen. A present with MoveToHiddenAfterUse and multicode
        /// validation goes back one screen. Every other present goes back two screens.
        /// </summary>
        public void OnExitFromPresentValidationScreen(int presentId, bool isMulticodeValidation = false)
        {
            Engine.Instance.MessageCenter.ShowNextMessage();
            Card card = GetCard(presentId);
            Engine.IsOnValidationScreen = false;
            Engine.ScheduleUberSync();
            if (!(card is Present))
            {
                LpLogger.LOG_W("OnExitFromPresentValidationScreen: present is null. Probably was removed while showing validation screen.");
                Frontend.ShowMainScreen();
                return;
            }
            if (((Present) card).MoveToHiddenAfterUse)
            {
                if (isMulticodeValidation)
                {
                    Frontend.NavigateBack();
                }
                else
                {
                    Frontend.NavigateBackTwoScreens();
                }
            }
            else
            {
                Frontend.NavigateBackTwoScreens();
            }
        }

        /// <summary>
        /// The rate dialog needs both LpBackendUtils.NeedToShowRateOnMarketMessage and a network
        /// state other than NoInternetConnection. With no connection, the warning is logged whether
        /// or not the dialog was due.
        /// </summary>
        public void AskToRateApplicationOnMarketIfNeeded(int presentId)
        {
            if (LpBackendUtils.NeedToShowRateOnMarketMessage(presentId) && Engine.NetworkState != NetworkState.NoInternetConnection)
            {
                LpLogger.LOG_I("Showing rate on market dialog");
                MessagesConstructor.CreateAskToRateAppOnMarketMessage();
                return;
            }
            if (Engine.NetworkState == NetworkState.NoInternetConnection)
            {
                LpLogger.LOG_W("Cant show AskToRateAppOnMarketMessage because of no internet connection");
            }
        }

        /// <summary>
        /// The ask timestamp is stored in server UTC milliseconds for every answer, including
        /// Later. Agree and DoNotDisturb both clear AskToLeaveMarketFeedback, and Agree also opens
        /// the partner's market link. Later leaves the flag as it is. The answer is saved right
        /// away and then synced.
        /// </summary>
        public void OnAskToRateAppOnMarketMessageboxButtonPressed(RateAppOnMarketAnswerType answer)
        {
            Engine.Instance.Model.LastRateOnMarketAskTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow);
            switch (answer)
            {
                case RateAppOnMarketAnswerType.Agree:
                    Engine.Instance.Model.AskToLeaveMarketFeedback = false;
                    Frontend.OpenRateAppOnMarket(Engine.Instance.Model.PartnerInfo.ApplicationsMarketLink);
                    break;
                case RateAppOnMarketAnswerType.DoNotDisturb:
                    Engine.Instance.Model.AskToLeaveMarketFeedback = false;
                    break;
                case RateAppOnMarketAnswerType.Later:
                    break;
            }
            Engine.Instance.Model.RateAppOnMarketAnswer = answer;
            Engine.ScheduleSaveModelImmediately();
            Engine.ScheduleUberSync();
        }

        /// <summary>
        /// Each push received while the app is open schedules an immediate sync.
        /// </summary>
        public void PushMessageReceivedWhileAppOpened(string message)
        {
            Engine.ScheduleSyncImmediately();
        }
        
        public void OnPartnerInfoChanged()
        {
        }

        /// <summary>
        /// Any enum value without a case here (there are four cases) leaves socialAccount null and
        /// yields false. Being logged in means the account object exists and has a non-empty
        /// AccessToken.
        /// </summary>
        public bool IsLoggedIn(SocialAccount.SocialNetworkType socialAccountType)
        {
            SocialAccount socialAccount = null;
            switch (socialAccountType)
            {
                case SocialAccount.SocialNetworkType.Facebook:
                    socialAccount = FacebookAccount;
                    break;
                case SocialAccount.SocialNetworkType.Twitter:
                    socialAccount = TwitterAccount;
                    break;
                case SocialAccount.SocialNetworkType.Vkontakte:
                    socialAccount = VkontakteAccount;
                    break;
                case SocialAccount.SocialNetworkType.Odnoklassniki:
                    socialAccount = OdnoklassnikiAccount;
                    break;
            }
            return socialAccount != null && !string.IsNullOrEmpty(socialAccount.AccessToken);
        }

        public void ApplyTwitterId(string id)
        {
            Backend.ModelFolder.SocialMethods.ApplyTwitterId(id);
        }

        public Message GetMessageById(long id)
        {
            return Engine.Instance.MessageCenter.GetMessageById(id);
        }

        /// <summary>
        /// Both Id and Version must match; for example, id 5 with version 3 does not match a stored
        /// form with id 5 and version 4. The method returns null both when no form matches and when
        /// Forms is null, but it logs the warning only in the null case.
        /// </summary>
        public Form GetFormFromModel(int id, long version)
        {
            if (Engine.Instance.Model.Forms != null)
            {
                return Engine.Instance.Model.Forms.FirstOrDefault(form =>
                        form.Id == id &&
                        form.Version == version);
            }
            else
            {
                LpLogger.LOG_W("Can't find form in model, id: " + id + ", version: " + version);
            }
            return null;
        }

        public void ShowOfflineTooLongMessage()
        {
            MessagesConstructor.CreateOkMessage(I18N.FAILED_UP_ALL_TEN_VALIDATION_CODES);
        }

        /// <summary>
        /// Returns false when EulaText is empty. It also returns false when any personal-info
        /// question is ever shown (WhenShow not Never) and the questions for this whenShow include
        /// no Email subtype. In every other case it returns true. Example: with no questions at
        /// all, the first Any is false, so the result is true. With one question shown at some
        /// stage but no email field among those for whenShow, the result is false.
        /// </summary>
        public bool NeedToShowEulaText(WhenShow whenShow)
        {
            if (string.IsNullOrEmpty(EulaText))
            {
                // no need because eula text is empty.
                return false;
            }
            // This checks all questions on Instance, while the email check on the next line uses
            // only the questions returned for whenShow.
            bool eulaTextIntersection = Instance.PersonalInfoQuestions.Any(question => question.WhenShow != WhenShow.Never);
            bool emailInTheForm = GetPersonalInfoQuestions(whenShow).Any(question => question.Subtype == ControlSubtype.Email);
            if (eulaTextIntersection && !emailInTheForm)
            {
                return false;
            }
            return true;  
        }

        public bool NeedToShowDeliveryEulaText()
        {
            return !String.IsNullOrEmpty(Menu.DeliveryEula);
        }

        /// <summary>
        /// The loading indicator is hidden at once. The cart clear, payment-option reset and model
        /// save run only in the OK callback, after the main screen is shown.
        /// </summary>
        public void OnDeliveryOrderAccepted(String messageFromServer)
        {
            Frontend.HideLoadingIndicator();
            MessagesConstructor.CreateOkMessage(messageFromServer, () =>
            {
                Frontend.ShowMainScreen();
                Engine.Instance.Model.Menu.SetDeliveryCartEmpty();
                Engine.Instance.Model.Menu.SelectedPaymentOption = TorriDor.PaymentMethod.Types.Default;
                Engine.ScheduleSaveModelImmediately();
            });
        }

        /// <summary>
        /// True only when the "delivery" feature is active and the cart holds at least one item.
        /// </summary>
        public bool IsDeliveryCartShowingNeeded()
        {
            return IsFeatureActive("delivery") && Menu.GetCartItems().Count != 0;
        }

        /// <summary>
        /// Always sets the panel's visibility, hiding it when showing is not needed, so it can be
        /// called after any cart change.
        /// </summary>
        public void ShowDeliveryCartIfNeeded()
        {
            if (IsDeliveryCartShowingNeeded())
            {
                Frontend.ShowDeliveryCartPanel();
            }
            else
            {
                Frontend.HideDeliveryCartPanel();
            }
        }

        /// <summary>
        /// A click within 1000 ms of the last accepted click is ignored. The timestamp is updated
        /// only on accepted clicks. Example: clicks at 0, 500 and 1200 ms are accepted, ignored and
        /// accepted, because 1200 − 0 ≥ 1000. Device time (LpDateTime.Now) is used here, not server
        /// time.
        /// </summary>
        public void OnClickedDoneButtonOnShowQRCodeCardValidationScreen()
        {
            if (LpDateTime.DateTimeTotalMillis(LpDateTime.Now) - _lastDoneButtonTimestamp < 1000L)
            {
                LpLogger.LOG_W("Multiply clicks on redeem button detected");
                return;
            }

            _lastDoneButtonTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);
            
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.PresentValidationScreen, I18N.GetKeyByValue(I18N.DONE), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.DONE));
            Engine.IsOnValidationScreen = false;
            Frontend.ShowMainScreen();
            Engine.ScheduleUberSync();
        }

        /// <summary>
        /// Records the techsupport button press in analytics and then opens the call-to-techsupport
        /// message.
        /// </summary>
        public void MakeCallToTechsupport()
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.Default, I18N.GetKeyByValue(I18N.TECHSUPPORT), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.TECHSUPPORT));
            MessagesConstructor.CreateCallToTechsupportMessage("");
        }
        
        /// <summary>
        /// The analytics event is recorded before the network and card checks, so it counts failed
        /// attempts too. The branches are tried in order: an installed native app always wins;
        /// Facebook asks about the native app and falls back to a web share link; Odnoklassniki
        /// opens a post URL; the ask-about-app prompt comes next; the final fallback posts directly
        /// or starts a social login.
        /// </summary>
        public void OnClickedSocialNetworkButtonOnInviteFriendScreen(SocialAccount.SocialNetworkType type, int cardId)
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.InviteFriendSecondScreen, "SOCIAL_BUTTON" + type);
            if (Engine.NetworkState == NetworkState.NoInternetConnection)
            {
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                return;
            }
            InviteFriendCard card = GetCard(cardId) as InviteFriendCard;
            if (card == null)
            {
                MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                LpLogger.LOG_E("OnClickedSocialNetworkButtonOnInviteFriendScreen(): InviteFriendcard is null");
                return;
            }
            if (Frontend.IsNativeAppExist(type))
            {
                LpLogger.LOG_I("InviteFriend, post with native app: " + type);
                Frontend.ShowNativePostMessage(type, card);
            }
            else if (SocialAccount.SocialNetworkType.Facebook == type)
            {
                MessagesConstructor.CreateAskAboutNativeAppAndroidMessage(type,
                    () =>
                    {
                        // CallbackToOkButton returns a delegate, and the extra parentheses invoke
                        // it at once.
                        SocialHelper helper = new SocialHelper(type);
                        helper.CallbackToOkButton()();
                    },
                    () =>
                    {
                        // The "no" answer for Facebook opens the web sharer with the card's link
                        // and skips login entirely.
                        Frontend.OpenUrl("https://www.facebook.com/sharer/sharer.php?u=" + card.LpLinkWithoutPrefix, true);
                    });
            }
            else if (type == SocialAccount.SocialNetworkType.Odnoklassniki)
            {
                string url = OdnoklassnikiAuth.PostUriWithoutApi(card);
                Frontend.OpenUrl(url, true);
            }
            else if (!IsBlackBerry() && _needToAskAboutApp || type == SocialAccount.SocialNetworkType.Twitter)
            {
                SocialHelper helper = new SocialHelper(type);
                Action yesListener = () =>
                {
                    helper.CallbackToOkButton()();
                    // Clearing the flag after either answer (except declining on Twitter) means
                    // later clicks for that network skip the prompt and use the final else branch.
                    _needToAskAboutApp = false;
                };
                MessagesConstructor.CreateAskAboutNativeAppAndroidMessage(type, yesListener,
                    () =>
                    {
                        // Declining on Twitter does nothing and leaves _needToAskAboutApp
                        // unchanged.
                        if (type == SocialAccount.SocialNetworkType.Twitter) 
                        {
                            return;
                        }
                        
                        _needToAskAboutApp = false;
                        if (IsLoggedIn(type))
                        {
                            LpLogger.LOG_I("InviteFriend, post with our message: "+ type);
                            Frontend.ShowInviteFriendPostMessage(type, card);
                        }
                        else
                        {
                            LpLogger.LOG_I("InviteFriend, preparing to login: "+ type);
                            Frontend.SocialNetworkLogin(type, card);
                        }
                    });
            }
            else if (type == SocialAccount.SocialNetworkType.Twitter)
            {
            }
            else
            {
                if (IsLoggedIn(type))
                {
                    LpLogger.LOG_I("InviteFriend, post with our message: " + type);
                    Frontend.ShowInviteFriendPostMessage(type, card);
                }
                else
                {
                    LpLogger.LOG_I("InviteFriend, preparing to login: " + type);
                    Frontend.SocialNetworkLogin(type, card);
                }
            }
        }

        /// <summary>
        /// Shows the invite card's QR code link; a missing or wrong-typed card leads to an
        /// "unavailable" message and an error log.
        /// </summary>
        public void OnClickedShowQrCodeOnInviteFriendScreen(int cardId)
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.InviteFriendSecondScreen, I18N.GetKeyByValue(I18N.INVITE_FRIEND_SHOW_QRCODE), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.INVITE_FRIEND_SHOW_QRCODE));
            InviteFriendCard card = GetCard(cardId) as InviteFriendCard;
            if (card != null)
            {
                Frontend.ShowInviteFriendQrCode(card.QrCodeLink);
            }
            else
            {
                MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                LpLogger.LOG_E("OnClickedSendSmsOnInviteFriendScreen(): InviteFriendcard is null");
            }
        }

        public void OnClickedSendSmsOnInviteFriendScreen(int cardId)
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.InviteFriendSecondScreen, I18N.GetKeyByValue(I18N.INVITE_FRIEND_SEND_SMS), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.INVITE_FRIEND_SEND_SMS));
            // The promo code is read from the model for this log line before the card lookup, so
            // it is accessed even when the card turns out to be missing.
            LpLogger.LOG_I("InviteFriend, preparing to send sms with code: " + Engine.Instance.Model.InviteFriendPromoCode.Code);
            InviteFriendCard card = GetCard(cardId) as InviteFriendCard;
            if (card != null)
            {
                Frontend.OpenSendSmsMessageScreen(card.GetSmsText(), "");
            }
            else
            {
                MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                LpLogger.LOG_E("OnClickedSendSmsOnInviteFriendScreen(): InviteFriendcard is null");
            }
        }

        /// <summary>
        /// This handler requires NormalConnection, which is stricter than the NoInternetConnection
        /// check used for invites, so any other network state is refused.
        /// </summary>
        public void OnClickedChangeCityOnInfoScreen()
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.InfoScreen, I18N.GetKeyByValue(I18N.CHANGE_CITY), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.CHANGE_CITY));
            LpLogger.LOG_I("Change city clicked on InfoScreen. Current cityId: " + Engine.Instance.Model.SelectedCityId);
            if (Engine.NetworkState != NetworkState.NormalConnection)
            {
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE
                );
                return;
            }
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT, ApplicationScreenType.Default);
            Engine.ScheduleTaskImmediately(new DownloadAvailableCitiesTask(false,
                () =>
                {
                    Frontend.HideLoadingIndicator();
                    // The old multicity feature picks from Cities with continue and cancel
                    // buttons, and the new one picks from Districts; both get empty callbacks, so
                    // this handler does no follow-up work after the choice.
                    if (Backend.EngineFolder.Engine.Instance.IsOldMulticityFeature)
                    {
                        MessagesConstructor.CreateOldSelectCityMessage(Engine.Instance.Model.TextToAskCity,
                            Engine.Instance.Model.Cities, I18N.CONTINUE, I18N.CANCEL,
                            () => { });
                    }
                    else
                    {
                        MessagesConstructor.CreateSelectCityMessage(Engine.Instance.Model.TextToAskCity,
                            Engine.Instance.Model.Districts, I18N.CANCEL,
                            () => { }, false);  
                    }
                }));
        }

        /// <summary>
        /// The network check comes before the log line here, the reverse of the city handler, so an
        /// offline click records analytics but no language log. The download-then-dialog flow
        /// matches the city picker and offers the Languages list.
        /// </summary>
        public void OnClickedChangeLanguageOnInfoScreen()
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.InfoScreen, I18N.GetKeyByValue(I18N.CHANGE_LANGUAGE), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.CHANGE_LANGUAGE));
            if (Engine.NetworkState != NetworkState.NormalConnection)
            {
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                return;
            }
            LpLogger.LOG_I("Change language clicked on InfoScreen. Current languageId: " + Engine.Instance.Model.SelectedLanguageId);
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT, ApplicationScreenType.Default);
            Engine.ScheduleTaskImmediately(new DownloadAvailableLanguagesTask(false,
                () =>
                {
                    Frontend.HideLoadingIndicator();
                    MessagesConstructor.CreateSelectLanguageMessage(Engine.Instance.Model.TextToAskLanguage,
                        Languages, I18N.OK, I18N.CANCEL,
                        () => { });
                }));    
        }

        /// <summary>
        /// Passes straight through to EngineUtils.NavigateFromLoadingScreen.
        /// </summary>
        public void NavigateFromLoadingScreen()
        {
            EngineUtils.NavigateFromLoadingScreen();
        }
    }
}
