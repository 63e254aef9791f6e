/*
 * Handles the frontend's events for promo code entry, the info screen, language and city
 * selection, the delivery menu, cart and checkout, EULA agreement, and application start and
 * close. Most handlers record an analytics event, read or change Engine.Instance.Model, and then
 * either show a screen through Frontend or queue work on Engine. Language and city choices are
 * written both to the model and to PersistenceFields, and PersistenceCache then saves them. A cart
 * count lives on two objects, the MenuCard from GetMenuItem and the matching card in its
 * category's Cards list, so the cart handlers update both. Checkout runs from the order button
 * (network and working-hours checks) to StartDeliveryOrder (minimal sum, delivery or pickup
 * choice), and then to the delivery form handler, which checks zip codes and answers before
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.Backend;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.FormProxy;
using BackendLibrary.Utils.i18n;
using BackendLibrary.CacheFolder;
using BackendLibrary.Frontend;
using BackendLibrary.PlatformConfiguration;
using BackendLibrary.LogFolder;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Blackbox;
using TorriDor;

namespace BackendLibrary
{
    /// <summary>
    /// Application backend entry point. Contains methods that should be invoked from the frontend after specific events.
    /// </summary>
    public partial class LpBackend
    {
        #region Enter promo code
        /// <summary>
        /// A code that fails Engine.IsCorrectPromoCode only logs a warning and shows the wrong-code
        /// message. A code that passes is stored on the model and checked by a CheckPromoCodeTask,
        /// with a loading indicator shown until one of the task's callbacks runs.
        /// </summary>
        public void OnClickedOkButtonOnPromoCodeEnteringMessagebox(string enteredPromoCode)
        {
            if (!Engine.IsCorrectPromoCode(enteredPromoCode))
            {
                LpLogger.LOG_W("Wrong promocode was entered: " + enteredPromoCode);
                TorriDor.MessagesConstructor.CreateWrongPromoCodeMessage();
            }
            else
            {
                // This relies on IsCorrectPromoCode having passed the string, because
                // Convert.ToInt32 throws FormatException or OverflowException on text that is not
                // an Int32.
                Engine.Instance.Model.EnteredPromoCode = Convert.ToInt32(enteredPromoCode);
                Frontend.ShowLoadingIndicator(I18N.WAIT_CHECKING_CODE);

                // This is the default continuation, used when the prompt was opened from any
                // screen not listed in the switch: hide the indicator and go to the main screen.
                Action OnDone = () => {
                    this.Frontend.HideLoadingIndicator();
                    this.Frontend.ShowMainScreen();
                };
                switch (Frontend.GetCurrentScreenType())
                {
                    // On the onboarding screens the continuation takes the same path as cancelling
                    // the prompt. It shows the slideshow on the first launch in history when
                    // "welcome-screen-slideshow" is active, and otherwise leaves the loading
                    // screen.
                    case ApplicationScreenType.LoadingScreen:
                    case ApplicationScreenType.SmsAuthorizationScreen:
                    case ApplicationScreenType.ExternalRegistrationStartScreen:
                    case ApplicationScreenType.ExternalRegistrationFormScreen:
                        OnDone = () => {
                            this.Frontend.HideLoadingIndicator();
                            if (Engine.Instance.Model.IsFeatureActive("welcome-screen-slideshow") && Engine.IsFirstLaunchInHistory())
                                this.Frontend.ShowSlideshowScreen();
                            else
                                EngineUtils.NavigateFromLoadingScreen();
                        };
                        break;

                }
                // The timeout reuses the continuation. With OnDone also passed twice, the flow
                // goes on in the same way whatever the check returns.
                Action OnTimeout = OnDone; //same

                Engine.ScheduleTaskImmediately(new CheckPromoCodeTask(false, OnDone, OnDone, OnTimeout));
            }
        }

        public void OnClickedEnterPromoCodeButtonOnAskPromoCodeMessage()
        {
            // The prompt text comes from the model, and the two buttons are labelled DONE and
            // DO_NOT_HAVE_PROMOCODE.
            TorriDor.MessagesConstructor.CreateEnterPromoCodeMessage(Engine.Instance.Model.TextToEnterPromoCode, I18N.DONE, I18N.DO_NOT_HAVE_PROMOCODE);
        }
        public void OnClickedTryAgainButtonOnWrongPromoCodeMessagebox()
        {
            OnClickedEnterPromoCodeButtonOnAskPromoCodeMessage();
        }
        /// <summary>
        /// Cancelling sets the do-not-ask flag on both Engine and the model, then schedules a model
        /// save so the choice outlives this run. After that it navigates just as the onboarding
        /// continuation does.
        /// </summary>
        public void OnClickedCancelButtonOnAnyPromoCodeEnteringMessagebox()
        {
            Engine.DoNotAskUserAboutPromoCodeAnymore = true;
            Engine.Instance.Model.DoNotAskUserAboutPromoCodeAnymore = true;
            Engine.ScheduleSaveModelImmediately();
            if (Engine.Instance.Model.IsFeatureActive("welcome-screen-slideshow") && Engine.IsFirstLaunchInHistory())
                this.Frontend.ShowSlideshowScreen();
            else
                EngineUtils.NavigateFromLoadingScreen();
        }

        #endregion
        #region Info screen
        /// <summary>
        /// The button is meant to appear only with "show-pis-on-info-screen" active. If it is
        /// pressed without the feature, only a warning is logged and no analytics event or screen
        /// change follows.
        /// </summary>
        public void OnClickedChangePersonalInfoOnInfoScreen()
        {
            if (!IsFeatureActive("show-pis-on-info-screen"))
            {
                LpLogger.LOG_W("Edit profile button is showing without feature");
                return;
            }
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.InfoScreen, I18N.GetKeyByValue(I18N.EDIT_PROFILE), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.EDIT_PROFILE));
            this.Frontend.ShowUserProfileScreen();
        }

        public void OnClickedRecoverAccountOnInfoScreen()
        {
            if (!IsFeatureActive("restore-points-screen"))
            {
                LpLogger.LOG_W("Recover account button is showing without feature");
                return;
            }
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.InfoScreen, I18N.GetKeyByValue(I18N.MOVE_POINTS_FROM_OLD_PHONE_BUTTON), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.MOVE_POINTS_FROM_OLD_PHONE_BUTTON));

            // While the network state is still NotYetDetected, the user is only told that internet
            // is required.
            if (Engine.NetworkState == NetworkState.NotYetDetected)
                TorriDor.MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE, null);
            else
            {
                // The first personal-info question whose subtype is Email selects the email
                // recovery message, with MOVE_POINTS_BY_EMAIL as its text. If there is no such
                // question, the tech-support message is shown instead.
                QuestionField email = null;
                string formattedEmail="";
                if (email == null)
                    foreach (QuestionField question in PersonalInfoQuestions.Where(question => question.Subtype == ControlSubtype.Email)){email = question; formattedEmail = I18N.MOVE_POINTS_BY_EMAIL; break;}
                if (email != null)
                    TorriDor.MessagesConstructor.ShowRestoreAccountEmailMessage(email, formattedEmail);
                else
                    TorriDor.MessagesConstructor.CreateRestoreTechsupportMessage(I18N.MOVE_POINTS_BY_TECHSUPPORT2);
            }
        }
        #endregion Info screen
        #region Select lang/city message
        /// <summary>
        /// During initial loading the choice is stored and queued as part of the first-launch
        /// chain. Later, choosing the language already selected returns at once: with language 2
        /// selected, picking 2 again saves nothing and schedules nothing.
        /// </summary>
        public void OnSelectedOnSelectLanguageMessage(int languageId)
        {
            if (Engine.IsInitialLoading())
            {
                Engine.Instance.Model.SelectedLanguageId = languageId;
                // The language is kept both on the model and in PersistenceFields. Only the latter
                // is written by SavePersistenceFields.
                Engine.Instance.PersistenceFields.SelectedLanguageId = languageId;
                PersistenceCache.SavePersistenceFields();
                Engine.ScheduleTask(new ChangeLanguageTask(true));
                // The i18n download is queued with progress value 40 for the loading screen's
                // progress bar.
                Engine.ScheduleTaskWithProgressbarValue(new GetI18NTask(true), 40);
                // When the model asks for a city, the available cities are downloaded first. The
                // city handler then queues the first-launch tasks after the city is chosen.
                // Otherwise those tasks are queued here directly.
                if (Engine.Instance.Model.ShouldAskCity())
					Engine.ScheduleDownloadAvailableCitiesTaskFirstLaunch();
				else
					Engine.ScheduleFirstLaunchNecessaryTasks();
			}
            else
            {
                if (Engine.Instance.Model.SelectedLanguageId == languageId)
                    return;

                Engine.Instance.Model.SelectedLanguageId = languageId;
                Engine.Instance.PersistenceFields.SelectedLanguageId = languageId;
                PersistenceCache.SavePersistenceFields();
                // The indicator is shown before the change task is scheduled.
                Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                Engine.ScheduleTaskImmediately(new ChangeLanguageTask(false));
            }
        }

        /// <summary>
        /// This mirrors the language handler. During initial loading it stores the city and
        /// continues the first-launch chain; later it ignores a repeat of the current city and
        /// otherwise applies the change behind a loading indicator.
        /// </summary>
        public void OnSelectedOnSelectCityMessage(int cityId)
        {
            if (Engine.IsInitialLoading())
            {
                Engine.Instance.Model.SelectedCityId = cityId;
                Engine.Instance.PersistenceFields.SelectedCityId = cityId;
                PersistenceCache.SavePersistenceFields();
                Engine.ScheduleTask(new ChangeCityTask(true));
				Engine.ScheduleFirstLaunchNecessaryTasks();
			}
            else
            {
                if (Engine.Instance.Model.SelectedCityId == cityId)
                    return;

                Engine.Instance.Model.SelectedCityId = cityId;
                Engine.Instance.PersistenceFields.SelectedCityId = cityId;
                PersistenceCache.SavePersistenceFields();
                Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                Engine.ScheduleTaskImmediately(new ChangeCityTask(false));
            }
        }
        #endregion Select lang/city message
        #region Delivery screen
        public void OnClickedCategoryOnDeliveryMenuScreen(int categoryId)
        {
            MenuCategory category = GetMenuCategory(categoryId);
            // Preview image loading starts before the screen is shown. LastObjectId then records
            // the category id for the frontend.
            Engine.ScheduleLoadMenuCardsPreviewImages(category);
            LastObjectId = categoryId;
            Frontend.ShowDeliveryCategoryScreen(category);
        }
        /// <summary>
        /// A null lookup shows the function-unavailable message. A plain menu item opens the item
        /// screen and loads its big image at high priority. Any other card type is handed to the
        /// main screen's card handler.
        /// </summary>
        public void OnClickedMenuItemOnDeliveryCategoryScreen(int menuItemId)
        {
            MenuCard menuItem = GetMenuItem(menuItemId);
			if (menuItem != null)
			{
				if (menuItem.MenuCardType == MenuCardType.MenuItem)
				{
					Engine.Instance.Analytics.CARD_OPENED(menuItem);
					LastObjectId = menuItemId;
                    Frontend.ShowDeliveryItemScreen(menuItem);
                    Engine.ScheduleHighPriorityLoadLpImage(menuItem.BigImage);
				}
				else
					OnClickedCardOnMainScreen(menuItemId);
			}
			else
			{
			    TorriDor.MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE, null);
			}

		}
        /// <summary>
        /// if count==0 - remove from cart
        /// </summary>
        public void ApplyItemCountToCart(int menuItemId, int count)
        {
            // The add-to-cart analytics event is recorded before the count is checked, so a
            // negative count still logs it and then changes nothing.
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.DeliveryCartScreen, I18N.GetKeyByValue(I18N.ADD_TO_CART), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.ADD_TO_CART));
            if (count < 0)
                return;
            // A zero count shows the add-to-cart control again and then goes on to set the stored
            // count to 0.
            if (count == 0)
                Frontend.ShowDeliveryAddToCartControl();

            MenuCard item = GetMenuItem(menuItemId);
            // POSITION_WAS_ADDED fires only when the count rises. Going from 1 to 3 fires it;
            // going from 3 to 1 does not.
            if (count > item.OrderCount)
                Engine.Instance.Analytics.CUSTOM_EVENT("POSITION_WAS_ADDED", new AnalyticsOption("", ""), new AnalyticsOption("id", item.Id));
            item.OrderCount = count;
            // The copy in the category's card list is kept in step with the item, or the two views
            // would show different counts.
            AbstractCard cardFromMenu = GetMenuCategory(item.SectionId).Cards.FirstOrDefault(card => card.Id == menuItemId);
            if (cardFromMenu != null)
              (cardFromMenu as MenuCard).OrderCount = count;
            ShowDeliveryCartIfNeeded();
        }

        public void OnClickedGoToCartScreen()
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.DeliveryOrMenuScreen, I18N.GetKeyByValue(I18N.CART_HEADER),new AnalyticsOption(AnalyticsOption.ButtonText, I18N.CART_HEADER));

            Frontend.ShowDeliveryCartScreen();
        }

        public void OnClickedRemoveItemFromCart(int menuItemId)
        {
            // Both copies of the item are set to zero, as ApplyItemCountToCart does, and then the
            // cart list is redrawn.
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.DeliveryCartScreen, I18N.GetKeyByValue(""), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.NEXT));

            MenuCard item = GetMenuItem(menuItemId);
            item.OrderCount = 0;
            AbstractCard cardFromMenu = GetMenuCategory(item.SectionId).Cards.FirstOrDefault(card => card.Id == menuItemId);
            if (cardFromMenu != null)
                (cardFromMenu as MenuCard).OrderCount = 0;
            Frontend.UpdateCartListOnDeliveryCartScreen();
        }

        public void OnClickedOrderButtonOnDeliveryCartScreen()
        {
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.DeliveryCartScreen, I18N.GetKeyByValue(I18N.CHECKOUT), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.CHECKOUT));

            // A known lack of connection and a still-unknown network state lead to different
            // messages. Checkout goes on only in any other state.
            if (Engine.NetworkState == NetworkState.NoInternetConnection)
                TorriDor.MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE, null);
            else if (Engine.NetworkState == NetworkState.NotYetDetected)
				TorriDor.MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE, null);
			else
            {
                // Working hours are checked against the partner's clock, as a day of the week plus
                // a time of day, and not against the device clock.
                DateTime partnerDate = LpDateTime.PartnerNow;
                DayOfWeek day = partnerDate.Date.DayOfWeek;
                TimeSpan partnerTime = partnerDate.TimeOfDay;

                if (!DeliveryDay.IsDeliveryAvaliable(day, partnerTime))
                {
                    // Outside working hours, the message's OK button continues to checkout only
                    // when the menu allows ordering outside working hours. Otherwise the message
                    // just closes.
                    if (Engine.Instance.Model.Menu.OrderingOutsideWorkingHoursEnabled)
                        TorriDor.MessagesConstructor.CreateOkMessage(I18N.DELIVERY_UNVAILABLE_WORKING_HOURS, StartDeliveryOrder);
                    else
                        TorriDor.MessagesConstructor.CreateOkMessage(I18N.DELIVERY_UNVAILABLE_WORKING_HOURS, null);
                }
                else
                    StartDeliveryOrder();
            }
        }

        private async void StartDeliveryOrder()
        {
            // The order is refused only when the subtotal is strictly below the minimum. With a
            // minimum of 20, a subtotal of 15 is refused and a subtotal of exactly 20 goes on.
            if (Engine.Instance.Model.Menu.MinimalDeliveryOrderAmount > Engine.Instance.Model.Menu.SubtotalPrice())
                TorriDor.MessagesConstructor.CreateOkMessage(I18N.DELIVERY_UNVAILABLE_MINIMAL_ORDER(), null);
            else
            {
                // The payment module is initialized lazily on the first checkout.
                if (!TorriDor.PaymentModule.IsInitialized())
                    TorriDor.PaymentModule.Initialize();
                // Answers are copied from the model's questions before the question lists are
                // inspected.
                Engine.Instance.Model.Menu.ApplyAnswersFromModelQuestions();
                // When neither list exists, or both exist and are empty, the order is treated as
                // delivery.
                if ((Engine.Instance.Model.Menu.PickUpFormQuestions == null && Engine.Instance.Model.Menu.DeliveryQuestions == null ) || (Engine.Instance.Model.Menu.DeliveryQuestions != null && Engine.Instance.Model.Menu.PickUpFormQuestions != null && Engine.Instance.Model.Menu.DeliveryQuestions.Count == 0 && Engine.Instance.Model.Menu.PickUpFormQuestions.Count == 0))
                { 

                    // Type is set before the payment item is created and checkout starts.
                    Engine.Instance.Model.Menu.Type = Menu.DeliveryType.Delivery;
                    TorriDor.DeliveryPaymentItem paymentItemDelivery = new TorriDor.DeliveryPaymentItem();
                    await TorriDor.PaymentModule.Instance.OnClickedCheckoutButton(paymentItemDelivery);
                }
                else if((Engine.Instance.Model.Menu.DeliveryQuestions != null && Engine.Instance.Model.Menu.PickUpFormQuestions == null) || (Engine.Instance.Model.Menu.DeliveryQuestions != null && Engine.Instance.Model.Menu.PickUpFormQuestions != null && Engine.Instance.Model.Menu.DeliveryQuestions.Count != 0 && Engine.Instance.Model.Menu.PickUpFormQuestions.Count == 0))
                {
                    // With delivery questions only, the order is delivery.
                    Engine.Instance.Model.Menu.Type = Menu.DeliveryType.Delivery;
                    TorriDor.DeliveryPaymentItem paymentItemDelivery = new TorriDor.DeliveryPaymentItem();

                    await TorriDor.PaymentModule.Instance.OnClickedCheckoutButton(paymentItemDelivery);

                }
				else if ((Engine.Instance.Model.Menu.PickUpFormQuestions != null && Engine.Instance.Model.Menu.DeliveryQuestions == null) || (Engine.Instance.Model.Menu.DeliveryQuestions.Count == 0 && Engine.Instance.Model.Menu.PickUpFormQuestions.Count != 0))
                {
                    // With pickup questions only, the order is pickup.
                    Engine.Instance.Model.Menu.Type = Menu.DeliveryType.PickUp;
                    TorriDor.DeliveryPaymentItem paymentItemPickUp = new TorriDor.DeliveryPaymentItem();
                   await TorriDor.PaymentModule.Instance.OnClickedCheckoutButton(paymentItemPickUp);

                }
                else if ((Engine.Instance.Model.Menu.PickUpFormQuestions != null && Engine.Instance.Model.Menu.DeliveryQuestions != null) || (Engine.Instance.Model.Menu.DeliveryQuestions.Count != 0 && Engine.Instance.Model.Menu.PickUpFormQuestions.Count != 0))
                {
                    // When both forms have questions, the user picks one through the choose-form
                    // message, and no checkout starts here.
                    TorriDor.MessagesConstructor.CreateChooseDeliveryFormMessage();

                }
            }
        }

        /// <summary>
        /// This keeps partial form input. Each non-null answer that passes IsAnswerCorrect (called
        /// with false) replaces EnteredAnswer on the question with the same Id, while a question
        /// with an incorrect answer keeps its earlier value.
        /// </summary>
        public void TemporarySaveDeliveryForm(List<QuestionField> questions, List<IFormProxy> questionProxies)
        {
            foreach(IFormProxy formItem in questionProxies)
            {
                EnteredAnswer answer = formItem.GetAnswer();
                if (answer != null && LpBackendUtils.IsAnswerCorrect(answer, false))
						questions.FirstOrDefault(arg => arg.Id == answer.QuestionId).EnteredAnswer = answer;
            }
        }

        public void OnClickedCompleteCheckoutButtonOnDeliveryFormScreen(List<QuestionField> questions, List<IFormProxy> answers, bool eulaChecked = true)
        {
            try
            {
                Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.DeliveryFormScreen, I18N.GetKeyByValue(I18N.COMPLETE_CHECKOUT), new AnalyticsOption(AnalyticsOption.ButtonText, I18N.COMPLETE_CHECKOUT));

                if (Engine.NetworkState == NetworkState.NoInternetConnection)
                    TorriDor.MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE, null);
                else
                {
                    // Zip questions are checked only when Menu.ZipCodes is set and the question
                    // has an answer. A failing zip shows the zip message and returns before any
                    // answer is saved.
                    for (int questionIndex = 0; questionIndex < questions.Count; ++questionIndex)
                    {
                        if (questions[questionIndex].MetaData == QuestionFieldMeta.Zip && Menu.ZipCodes != null)
							if(questions[questionIndex].EnteredAnswer != null)
							{
								int enteredCode;
								try
								{
									// The zip must parse as an Int32: "12345" passes this step,
									// while "12 345" throws and is reported as an unavailable zip.
									enteredCode = Convert.ToInt32(questions[questionIndex].EnteredAnswer.Value);
								}
								catch
								{
									TorriDor.MessagesConstructor.CreateOkMessage(I18N.DELIVERY_UNVAILABLE_ZIP_CODE, null);
									return;

								}
								if (!Menu.ZipCodes.Contains(enteredCode))
								{
									TorriDor.MessagesConstructor.CreateOkMessage(I18N.DELIVERY_UNVAILABLE_ZIP_CODE, null);
									return;
								}

							}
                    }
                    // Answers are saved only when every proxy passes. Otherwise focus moves to the
                    // first incorrect answer, if one is found, and the user is asked to correct
                    // the form.
                    if (LpBackendUtils.CheckAllAnswersCorrect(answers, true))
                        LpBackendUtils.SaveDeliveryInfoAnswers(answers.Select(questionProxy => questionProxy.GetAnswer()).ToList(), questions);

                    else
                    {
                        IFormProxy incorrectAnswer = LpBackendUtils.GetFirstIncorrectAnswer(answers, questions);
                        if (incorrectAnswer != null)
                            incorrectAnswer.SetFocusToAnswer();
                        TorriDor.MessagesConstructor.CreateOkMessage(I18N.PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO, null);
                    }
                }

            }
            catch (Exception exception)
            {
                // Every exception in this handler is logged and swallowed, so the screen stays as
                // it is.
                LpLogger.LOG_W("OnClickedNextButtonOnPersonalInfoScreen", exception);
            }
        }

        // WP
        public bool WPCanUseGeolocation
        {
            // This reads the persisted flag directly, with no cached copy.
            get { return Engine.Instance.PersistenceFields.WPCanUseGeolocation; }
        }

        #endregion
        #region Eula&Others
        public void OnCheckEulaTextAgree(bool value)
        {
            // The value is stored both in the field and on the model. IsEulaTextAgreeChecked reads
            // only the field.
            _eulaTextAgreeChecked = value;
            Engine.Instance.Model.IsEulaChecked = value;
        }
        public bool IsEulaTextAgreeChecked()
        {
            return _eulaTextAgreeChecked;
        }
        #endregion
        #region Platform Initialize/Close
        /// <summary>
        /// Invoked by the frontend after the app is launched.
        /// </summary>
        public void OnApplicationStarted()
        {
            // The handler is attached before the engine starts, so failures during start-up reach
            // it too.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            Frontend.ShowLoadingScreen();
            Engine.Instance.Start();
            Engine.Instance.Analytics.APPLICATION_OPENED();
            PlatformConfiguration.SetNetworkChangesHandler();
        }
        void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            // The handler detaches itself first, so one subscription handles at most one unhandled
            // exception.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomainOnUnhandledException;
            LpUnhandledExceptionHandler.StartLpUnhandledExceptionHandler(sender, args.ToString(), args.ExceptionObject.ToString());
        }

        public void OnApplicationClosed()
        {
            try
            {
                // The engine stops before the closing analytics. The analytics block runs only
                // when Analytics is set. A NullReferenceException, for example from a missing
                // session, is logged, and other exceptions propagate.
                Engine.Instance.Stop();
                if (Engine.Instance.Analytics != null)
                {
                    Engine.Instance.Analytics.APPLICATION_CLOSED();
                    Engine.Instance.Analytics.CurrentAnalyticsSession.EndSession();
                }
            }
            catch (NullReferenceException ex)
            {
                LpLogger.LOG_W("Cant complete OnApplicationClosed method", ex);
            }
        }
        #endregion
    }
}
