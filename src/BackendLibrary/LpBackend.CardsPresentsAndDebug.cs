/*
 * Handles user actions on the main screen, form, sum input, validation, present, feedback, payment
 * and debug screens. Most handlers record a button press in analytics first, then check the model
 * and either show a message, queue an engine task or move the frontend to another screen.
 * OnClickedCardOnMainScreen is the main entry point: it finds the tapped card by id, updates
 * shared state such as CurrentShowingCard and LastObjectId, and passes the card to a type-specific
 * handler, mostly in LpBackendUtils. The three validation-screen Done handlers share
 * _lastDoneButtonTimestamp to ignore repeated taps. Present redemption runs a fixed chain of
 * checks before it validates or opens a confirmation message.
 */
using BackendLibrary.Backend;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.CacheFolder;
using BackendLibrary.FormProxy;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils;
using BackendLibrary.Utils.i18n;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Android.OS;
using TorriDor;
using RestSharp;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using TorriDor.ModelFolder.Cards.Coupons;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary
{
    public partial class LpBackend
    {
        /// <summary>
        /// Declared async void, so the UI caller cannot await it; control returns to the caller at
        /// the first await in the digital-ordering branch. Every card path runs the same
        /// bookkeeping first, then exactly one type branch is taken. The branches test concrete
        /// types in order, so a card matching several of them is handled only by the first.
        /// </summary>
        public async void OnClickedCardOnMainScreen(int cardId)
        {
            Card card = GetCard(cardId);
            // A missing id means the screen shows a card the model no longer has, so the main
            // screen is refreshed to rebuild it from the model.
            if (card == null)
            {
                LpLogger.LOG_E($"OnClickedCardOnMainScreen(): card {cardId} not found");
                Engine.ScheduleTaskImmediately(new RefreshMainScreenTask());
                return;
            }

            CurrentShowingCard = card;

            // Only a card with an unloaded big image gets a high-priority load, so the card screen
            // can show it soon. Cards without a big image skip this step.
            if (card.BigImage != null && !card.BigImage.IsLoaded())
            {
                Engine.ScheduleHighPriorityLoadLpImage(card.BigImage);
            }

            // The flag is set before the immediate save, so the saved model already marks the card
            // as opened.
            card.WasOpened = true;
            Engine.ScheduleSaveModelImmediately();
            LastObjectId = cardId;
            Engine.Instance.Analytics.CARD_OPENED(card);

            if (card is BonusCard)
            {
                LpBackendUtils.OnClickedBonusCardOnMainScreen(card as BonusCard);
            }

            else if (card is DiscountCard)
            {
                LpBackendUtils.OnClickedDiscountCardOnMainScreen(card as DiscountCard);
            }

            else if (card is PayWithPointsCard)
            {
                LpBackendUtils.OnClickedPayWithPointsCardOnMainScreen(card as PayWithPointsCard);
            }

            else if (card is Present)
            {
                LpBackendUtils.OnClickedPresentOnMainScreen(card as Present);
            }

            else if (card is Offer)
            {
                LpBackendUtils.OnClickedOfferOnMainScreen(card as Offer);
            }

            else if (card is MakeCallCard)
            {
                LpBackendUtils.OnClickedMakeCallCardOnMainScreen(card as MakeCallCard);
            }

            else if (card is OpenUrlCard)
            {
                LpBackendUtils.OnClickedOpenUrlCardOnMainScreen(card as OpenUrlCard);
            }

            else if (card is InviteFriendCard)
            {
                LpBackendUtils.OnClickedInviteFriendCardOnMainScreen(card as InviteFriendCard);
            }

            else if (card is FollowGroupFacebookCard)
            {
                LpBackendUtils.OnClickedFollowGroupFacebookCardOnMainScreen(card as FollowGroupFacebookCard);
            }

            else if (card is FollowInstagramCard)
            {
                LpBackendUtils.OnClickedFollowInstagramCardOnMainScreen(card as FollowInstagramCard);
            }

            else if (card is FollowGroupVkontakteCard)
            {
                LpBackendUtils.OnClickedFollowGroupVkontakteCardOnMainScreen(card as FollowGroupVkontakteCard);
            }

            else if (card is PosOnMapCard)
            {
                LpBackendUtils.OnClickedPosOnMapCardOnMainScreen(card as PosOnMapCard);
            }

            else if (card is EnterPromoCodeCard)
            {
                LpBackendUtils.OnClickedEnterPromoCodeCardOnMainScreen(card as EnterPromoCodeCard);
            }

            else if (card is AddReviewTripadvisorCard)
            {
                LpBackendUtils.OnClickedAddReviewTripadvisorCardOnMainScreen(card as AddReviewTripadvisorCard);
            }

            else if (card is ShowMenuCard)
            {
                // A ShowMenuCard takes one of two paths: a plain menu that is synced first, or
                // digital ordering, which needs Android Jelly Bean or later and a normal network
                // connection.
                ShowMenuCard showMenuCard = card as ShowMenuCard;

                if (!showMenuCard.IsDigitalOrdering)
                {
                    // The flag is raised before the sync is queued, so it is already set by the
                    // time the sync task runs.
                    GoToMenuScreenAfterUpdate = true;
                    this.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT, ApplicationScreenType.Default);
                    Engine.ScheduleTaskImmediately(new SyncMenuTask());
                }
                else
                {
                    // Devices below Jelly Bean get an "unavailable" message and nothing else
                    // happens.
                    if (Build.VERSION.SdkInt < BuildVersionCodes.JellyBean)
                    {
                        LpLogger.LOG_W("This android device doesn't support digital ordering.");
                        MessagesConstructor.CreateOkMessage(I18N.DO_NOT_AVAILABLE_ANDROID);
                        return;
                    }

                    // Any network state other than NormalConnection stops here with an "internet
                    // required" message.
                    if(Engine.GetNetworkStateFromForeground() != BackendLibrary.Backend.EngineFolder.Network.NetworkState.NormalConnection)
                    {
                        MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                        return;
                    }

                    // Creates the digital-ordering engine on first use, before the calls below
                    // need it.
                    if (DOEngine == null)
                    {
                        Engine.Instance.DOEngine = new DOEngine();
                    }

                    LpBackendUtils.WasInternetMessageInSearchDeliveryFragment = false;
                    // When the update reports false, the handler stops with no further action.
                    bool val = await DOEngine.UpdateProcessesAndFormsIfNeeded();
                    if (!val) return;

                    // An existing order is resumed only if its zone accepts orders, it holds at
                    // least one entity, and the order itself is available. In every other case,
                    // including no current order, a new ordering process starts.
                    if (DOEngine.CurrentOrder != null)
                    {
                        bool isCurrentZoneOfferOrderingAvailable = DOEngine.CurrentOrder.CurrentZone.IsOrderingAvailable();

                        if (isCurrentZoneOfferOrderingAvailable && DOEngine.CurrentOrder.Entities.Count > 0 && DOEngine.CurrentOrder.IsAvailable())
                        {
                            await DOEngine.UpdateAndShowMenu();
                            return;
                        }
                        else
                        {
                            LpBackendUtils.StartNewDOProcess();
                        }
                    }
                    else
                    {
                        LpBackendUtils.StartNewDOProcess();
                    }
                }
            }
            else if (card is ShowGiftCertificatesCard)
            {
                LpBackendUtils.OnClickedShowGiftCertificatesCardOnMainScreen();
            }
            else if (card is ShowQRCodeCard)
            {
                LpBackendUtils.OnClickedShowQRCodeCardCardOnMainScreen(card as ShowQRCodeCard);
            }

            else if (card is ShowFeedbackFormCard)
            {
                // Feedback cards have no handler in LpBackendUtils; the feedback message is built
                // directly from the partner's configured text.
                MessagesConstructor.CreateLeaveFeedbackAfterBonusCardValidationMessage(Engine.Instance.Model.PartnerInfo.TextLeaveFeedbackAfterBonusCardValidation, true, true);
            }

            else if(card is FormCard)
            {
                LpBackendUtils.OnClickedFormCardOnMainScreen(card as FormCard);
            }

            else if(card is BillPaymentCard)
            {
                LpBackendUtils.OnClickedBillPaymentCardOnMainScreen(card as BillPaymentCard);
            }

            else if(card is MakePaymentCard)
            {
                LpBackendUtils.OnClickedMakePaymentCardOnMainScreen(card as MakePaymentCard);
            }

            else
            {
                LpLogger.LOG_E($"OnClickedCardOnMainScreen(): Unknown type of card {cardId}");
                Engine.ScheduleTaskImmediately(new RefreshMainScreenTask());
            }
        }

        /// <summary>
        /// Set to true when a non-digital menu card starts a menu sync.
        /// </summary>
        public bool GoToMenuScreenAfterUpdate { get; set; }

        /// <summary>
        /// Any exception from analytics, answer checking or scheduling is swallowed, and the click
        /// then has no further effect.
        /// </summary>
        public void OnClickedSubmitButtonOnFormCardScreen(FormCard card, List<IFormProxy> answers)
        {
            try
            {
                Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.FormCardScreen, card.SubmitButtonText,
                    new AnalyticsOption(AnalyticsOption.ButtonText, card.SubmitButtonText));

                // If every answer is valid, they are saved on the card, a loading indicator with
                // the card's processing text is shown, and sending is queued. Otherwise the first
                // invalid answer gets focus and an error message is shown.
                if (LpBackendUtils.CheckAllAnswersCorrect(answers))
                {
                    // Collects the answers in the same order as the proxies, so entry i still
                    // matches question i when saved.
                    var enteredAnswers = answers.Select(questionProxy => questionProxy.GetAnswer()).ToList();

                    LpBackendUtils.SaveEnteredAnswersForFormCard(card, enteredAnswers);
                    Frontend.ShowLoadingIndicator(card.FormProcessingText, ApplicationScreenType.Default);
                    Engine.ScheduleTaskImmediately(new SendFormCardAnswersTask(card));
                }
                else
                {
                    LpBackendUtils.GetFirstIncorrectAnswer(answers, card.FormQuestions).SetFocusToAnswer();
                    MessagesConstructor.CreateOkMessage(I18N.PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO);
                }
            }

            catch
            {
                return;
            }
        }

        /// <summary>
        /// Only BonusCard and PayWithPointsCard sums are checked. For any other card, the click is
        /// only recorded in analytics.
        /// </summary>
        public void OnClickedNextButtonOnSumInputScreen(string enteredSum, Card card)
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.SumInputScreen, I18N.GetKeyByValue(I18N.NEXT),
                new AnalyticsOption(AnalyticsOption.ButtonText, I18N.NEXT));

            if (card is BonusCard)
            {
                LpBackendUtils.CheckBonusCardEnteredSum(enteredSum, card as BonusCard);
                return;
            }

            else if (card is PayWithPointsCard)
            {
                LpBackendUtils.CheckPayWithPointsCardEnteredSum(enteredSum, card as PayWithPointsCard);
                return;
            }
        }

        /// <summary>
        /// Ignores a tap that comes within 1000 ms of the last accepted Done tap on any validation
        /// screen, since the timestamp is shared. The timestamp is updated only when a tap is
        /// accepted.
        /// </summary>
        public void OnClickedDoneButtonOnPayWithPointsCardValidationScreen()
        {
            if (LpDateTime.DateTimeTotalMillis(LpDateTime.Now) - _lastDoneButtonTimestamp < 1000)
            {
                LpLogger.LOG_W("Multiply clicks on redeem button detected");
                return;
            }

            _lastDoneButtonTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);

            // Leaving needs confirmation. Only the OK action records analytics, clears the
            // validation-screen flag, schedules a full sync and returns to the main screen. Cancel
            // has no action, so the user stays on the screen.
            MessagesConstructor.CreateOkCancelMessage(I18N.CONFIRM_CLOSE_VALIDATION_SCREEN,
                () =>
                {
                    Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.PayWithPointsCardValidationScreen,
                        I18N.GetKeyByValue(I18N.DONE),
                        new AnalyticsOption(AnalyticsOption.ButtonText, I18N.DONE));
                    Engine.IsOnValidationScreen = false;
                    Engine.ScheduleUberSync();
                    this.Frontend.ShowMainScreen();
                },
                null);
        }

        /// <summary>
        /// Uses a 500 ms window. A rejected tap also resets the timestamp, so a steady stream of
        /// taps less than 500 ms apart keeps being rejected until the user pauses. For example,
        /// taps at 0, 400 and 800 ms: only the first is handled.
        /// </summary>
        public void OnClickedDoneButtonOnBonusCardValidationScreen()
        {
            if (LpDateTime.DateTimeTotalMillis(LpDateTime.Now) - _lastDoneButtonTimestamp < 500)
            {
                LpLogger.LOG_W("Multiply clicks on redeem button detected");
                _lastDoneButtonTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);
                return;
            }

            _lastDoneButtonTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);

            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.BonusCardValidationScreen,
                I18N.GetKeyByValue(I18N.DONE),
                new AnalyticsOption(AnalyticsOption.ButtonText, I18N.DONE));

            // With multicode active and simple cards still counted for validation with the bonus
            // card, the user sees a warning first and the exit runs only from that message's
            // callback. Otherwise the exit runs at once.
            if (Engine.Instance.Model.IsMulticodeActive() && Engine.MulticodeSimpleCardsCountToValidateWithBonusCard > 0)
            {
                MessagesConstructor.CreateMulticodeLeaveValidationMessage(
                    () =>
                    {
                        OnExitFromBonusCardValidationScreen();
                    });
            }
            else
            {
                OnExitFromBonusCardValidationScreen();
            }
        }

        /// <summary>
        /// A grade of 0 is treated as no rating, and the submission is ignored.
        /// </summary>
        public void OnClickedSubmitButtonOnFeedbackMessagebox(string text, int grade, FeedbackType feedbackType,
            int ccid, int orderId, int salesOutletId)
        {
            if (grade == 0)
            {
                return;
            }

            // The pending feedback message is cleared and the main screen updated before the
            // record is added, so the feedback prompt is removed from the screen.
            Engine.Instance.Model.CurrentFeedbackMessage = null;
            Frontend.UpdateMainScreen(false);
            Engine.AddFeedbackRecord(text, grade, feedbackType, ccid, orderId, salesOutletId);

            // Grades 1 to 3 get the low-rating thank-you and 4 or more the high-rating one. For
            // example, grade 3 gives the low-rating text and grade 4 the high-rating text.
            if (grade <= 3)
            {
                Frontend.ShowPopup(I18N.FEEDBACK_THANK_YOU_MIN_RATING);
            }
            else
            {
                Frontend.ShowPopup(I18N.FEEDBACK_THANK_YOU_MAX_RATING);
            }
        }

        /// <summary>
        /// Uses the same 1000 ms shared debounce as the pay-with-points Done button, but exits
        /// without confirmation.
        /// </summary>
        public void OnClickedDoneButtonOnDiscountCardValidationScreen()
        {
            if (LpDateTime.DateTimeTotalMillis(LpDateTime.Now) - _lastDoneButtonTimestamp < 1000)
            {
                LpLogger.LOG_W("Multiply clicks on redeem button detected");
                return;
            }

            _lastDoneButtonTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);

            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.DiscountCardValidationScreen,
                I18N.GetKeyByValue(I18N.DONE),
                new AnalyticsOption(AnalyticsOption.ButtonText, I18N.DONE));
            OnExitFromDiscountCardValidationScreen();
        }

        /// <summary>
        /// Returns true only when a present linked to digital ordering is sent straight to ordering
        /// because no bonus card is set up. Every other outcome returns false, including shown
        /// messages and started validations. Checks run in order: present exists, offline limits,
        /// points, validation info, start-present rules, then the chosen redemption route.
        /// </summary>
        public bool OnClickedGetPresentOnPresentScreen(int presentId)
        {
            try
            {
                Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.PresentScreen,
                    I18N.GetKeyByValue(I18N.REDEEM),
                    new AnalyticsOption(AnalyticsOption.ButtonText, I18N.REDEEM));

                Present present = Engine.Instance.Model.GetCard(presentId) as Present;

                if (present == null)
                {
                    LpLogger.LOG_E($"Try to validate present but present is null: id = {presentId}");
                    Frontend.ShowMainScreen();
                    return false;
                }

                // Presents with an enable-interval start time need a server sync within the last
                // hour (3,600,000 ms). For example, a last sync 7,200,000 ms before server now
                // gives an error even if the general offline check passes.
                bool isPresentUseConditionError = present.PresentUseConditionEnableIntervalBeginTimestamp > 0 &&
                                                  LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow) -
                                                  Engine.Instance.Model.LastSyncTimestampServer > 3600000;

                if (LpBackendUtils.IsOfflineTooLong() || isPresentUseConditionError)
                {
                    ShowOfflineTooLongMessage();
                    return false;
                }

                // For example, 40 points against a price of 50 shows the not-enough-points message
                // with 50 and stops.
                if (Engine.Instance.Model.GetPointsAmount() < present.GetPrice())
                {
                    LpLogger.LOG_I(
                        $"Not enough points to validate present. Points: {Engine.Instance.Model.GetPointsAmount()}, PresentPrice: {present.GetPrice()}");
                    MessagesConstructor.CreateOkMessage(I18N.NOT_ENOUGH_POINTS(present.GetPrice()));
                    return false;
                }

                // A missing ValidationInfo or a code equal to "0" both mean there is no usable
                // code. The present is moved to hidden cards when none are left, and the model is
                // saved at once so the change persists.
                if (present.ValidationInfo == null || present.DigitalValidationCode == "0")
                {
                    LpLogger.LOG_W($"Present validation info is null, id = {present.Id}");
                    MessagesConstructor.CreateOkMessage(I18N.FAILED_UP_ALL_TEN_VALIDATION_CODES);

                    if (present.AvailableCount <= 0)
                    {
                        Engine.Instance.Model.MoveCardFromShownToHidden(present);
                    }

                    Engine.ScheduleSaveModelImmediately();
                    return false;
                }

                // The start present is blocked while the model says it cannot be used now. The
                // reason is shown only if it is non-empty; otherwise the tap just returns false.
                if (presentId == Engine.Instance.Model.StartPresentId && !Engine.Instance.Model.CanUseStartPresentNow)
                {
                    string startPresentReason = Engine.Instance.Model.CantUseStartPresentReason;
                    LpLogger.LOG_I("Can't validate present now: " + startPresentReason);
                    if (!string.IsNullOrEmpty(startPresentReason))
                    {
                        MessagesConstructor.CreateOkMessage(startPresentReason);
                    }

                    return false;
                }

                // When the remote-validation feature is active, every present goes through the
                // remote redeem message, and digital ordering is skipped.
                if (IsFeatureActive("remote-validation"))
                {
                    MessagesConstructor.CreateRedeemRemotePresentMessage(present);
                }
                else
                {
                    // A present linked to digital ordering goes directly to ordering without a
                    // bonus card. With a bonus card, the user first chooses how to redeem.
                    if (present.IsDOLinkedPresent() && BonusCard == null)
                    {
                        OnClickedToGetInOrderButton(presentId);
                        return true;
                    }
                    else if (present.IsDOLinkedPresent() && BonusCard != null)
                    {
                        Frontend.ShowPresentRedeemSelectionMessage(present.Id);
                        return false;
                    }
                    else
                    {
                        // Presents bought with points need confirmation through a message. Other
                        // presents go straight to the proceed handler.
                        if (present.IsCardForPoints())
                        {
                            MessagesConstructor.CreateRedeemPresentMessage(present);
                        }
                        else
                        {
                            OnClickedProceedButtonOnRedeemMessageBoxOnPresentScreen(present.Id);
                        }

                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Cant do backend functions on GetPresentButton", e);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Async void, so callers such as the present-button handler continue without waiting for
        /// validation to finish. When multicode is active, validation runs through the bonus card.
        /// If no bonus card exists, the error is only logged and the present is not validated.
        /// </summary>
        public async void OnClickedProceedButtonOnRedeemMessageBoxOnPresentScreen(int presentId)
        {
            Present present = Engine.Instance.Model.GetCard(presentId) as Present;

            if (present == null)
            {
                LpLogger.LOG_E(
                    $"OnClickedProceedButtonOnRedeemMessageBoxOnPresentScreen() present is null: id = {presentId}");
                Frontend.ShowMainScreen();
                return;
            }

            if (Engine.Instance.Model.IsMulticodeActive())
            {
                if (BonusCard != null)
                {
                    await BonusCard.MutlicodeValidateAsync(present);
                }
                else
                {
                    LpLogger.LOG_E("Bonus card is not setup! (BonusCard == null)");
                }
            }
            else
            {
                present.Validate();
            }
        }

        /// <summary>
        /// Validates with the remote flag and shows the success message right away. Nothing here
        /// waits for or checks a result before showing it.
        /// </summary>
        public void OnClickedProceedButtonOnRedeemRemoteMessageBoxOnPresentScreen(int presentId)
        {
            Present present = Engine.Instance.Model.GetCard(presentId) as Present;

            if (present == null)
            {
                LpLogger.LOG_E($"OnClickedProceedButtonOnRedeemRemoteMessageBoxOnPresentScreen(): present is null: id = {presentId}");
                Frontend.ShowMainScreen();
                return;
            }

            present.Validate(true);
            MessagesConstructor.CreateRedeemPresentSuccessMessage();
        }

        public void OnClickedDoneButtonOnPresentValidationScreen(int presentId)
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.PresentValidationScreen,
                I18N.GetKeyByValue(I18N.DONE),
                new AnalyticsOption(AnalyticsOption.ButtonText, I18N.DONE));

            // Leaving the present validation screen always goes through a confirmation message
            // built for this present id.
            MessagesConstructor.CreateLeavePresentValidationMessage(presentId);
        }

        public void OnClickedToPayWithPoints()
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.PayWithPointsCardScreen,
                I18N.GetKeyByValue(PaymentTexts.PAY),
                new AnalyticsOption(AnalyticsOption.ButtonText, PaymentTexts.PAY));


            // Any multiplier other than 1 opens the sum input screen in multicoded mode.
            bool isMulticoded =
                Engine.Instance.Model.PayWithPointsCard.Multiplier != 1;
            PayWithPointsCard card = Engine.Instance.Model.PayWithPointsCard;
            string sumEnterText = "";

            // Formats the limit with the partner's currency format, then puts it into the card's
            // prompt. For example, a format "{0} $", a limit of 500 and a prompt "Pay up to {0}"
            // give "Pay up to 500 $". If either format string is malformed, the error is logged
            // and the screen still opens without this prompt.
            try
            {
                string priceInCurrencyLimitString =
                    string.Format(Engine.Instance.Model.PartnerInfo.CurrencyFormat,
                        Engine.Instance.Model.PayWithPointsCard.PriceInCurrencyLimit);
                sumEnterText = string.Format(Engine.Instance.Model.PayWithPointsCard.SumEnterText,
                    priceInCurrencyLimitString);
            }
            catch (FormatException e)
            {
                BackendLibrary.LogFolder.LpLogger.LOG_E("OnClickedToPayWithPoints ", e);
            }

            Frontend.ShowSumInputScreen(isMulticoded, sumEnterText, card.ShortTitle, card);
        }

        public void OnClickedTryAgainButtonOnFailedUpScreen()
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.Default,
                I18N.GetKeyByValue(I18N.TRY_AGAIN),
                new AnalyticsOption(AnalyticsOption.ButtonText, I18N.TRY_AGAIN));

            // Restarts the whole engine instead of retrying a single failed step.
            Engine.Instance.Restart();
        }

        public void OnClickedClearCacheOnDebugScreen()
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.DebugScreen, "CLEAR_CACHE");

            FailEventsHandler.ClearCacheFromDebug();
        }

        public void OnClickedSendLogsOnDebugScreen()
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.DebugScreen, "SEND_LOGS");

            // Queues the log upload at once rather than waiting for a scheduled send.
            Engine.ScheduleTaskImmediately(new SendLogsTask(true, false));
        }

        public void OnClickedDoSyncOnDebugScreen()
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.DebugScreen, "DO_SYNC");

            Engine.ScheduleTaskImmediately(new SyncTask());
        }

        /// <summary>
        /// Removes the stored device id, writes the new partner id and server URL into the
        /// persistence fields, and then clears the cache through the same path as the Clear Cache
        /// debug button.
        /// </summary>
        public void OnClickedChangePersistenceFieldsOnDebugScreen(string server, int partnerId)
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.DebugScreen, "CHANGE_PERSISTENCE_FIELDS");

            ModelCache.DeleteDeviceIdKeychain();
            Engine.Instance.PersistenceFields.PartnerId = partnerId;
            Engine.Instance.PersistenceFields.ServerUrl = server;
            FailEventsHandler.ClearCacheFromDebug();
        }
    }
}
