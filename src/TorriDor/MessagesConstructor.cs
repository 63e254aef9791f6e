/*
 * Builds the app's pop-up messages and queues each one through a single private helper that hands
 * it to the engine's message center. Most methods pick localized texts, wire button callbacks into
 * backend, frontend or engine actions, and sometimes attach a priority or a screen condition that
 * limits where the message may appear. Several methods read and set "was shown" flags on the
 * message center so that a repeated error raises its message only once, and some pairs of methods
 * share a flag so either one suppresses the other. Button callbacks that need user input read it
 * back from the message's FrontendMessage at click time. Two list helpers sort and filter
 * districts for the district and city selectors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;
using BackendLibrary.FormProxy;
using BackendLibrary.LogFolder;
using static BackendLibrary.SocialNetworks.SocialAccount;
using BackendLibrary.Utils.i18n;

using TorriDor.ModelFolder.Cards.Coupons;

namespace TorriDor
{
	/// <summary>
	/// Конструирует сообщения и добавляет их в очередь выводимых сообщений
	/// </summary>
	public static class MessagesConstructor
	{
		/// <summary>
		/// Single entry point for queuing, so every message built here reaches the message center
		/// the same way.
		/// </summary>
		static void Add(Message message)
		{
			Engine.Instance.MessageCenter.Add(message, true);
		}

		public static void CreateAllValidationCodesFailedUpMessage(string text)
		{
			Add(Message.CreateOkMessage(text));
		}

		/// <summary>
		/// Сообщение, выводящееся при первом запуске приложения и проблеме с интернетом.
		/// </summary>
		public static void CreateFirstLaunchFailedUpMessage()
		{
			// The decision is made once, when the message is built, not when the button is
			// pressed; the click handler reads the captured value.
			var needToSendLogs = false;
			var logs = LpLogger.GetLogs();
			// Logs are offered whenever this is a debug build or any stored log entry has Error
			// level; otherwise the button only retries.
			needToSendLogs = (LpBackend.Instance.PlatformConfiguration.IsDebugConfiguration) || logs.Any(log => log.LogLev == LogLevel.Error);
			var buttonText = needToSendLogs ? I18N.SEND_ERROR_LOGS : I18N.TRY_AGAIN;
			Action action = () =>
			{
				if (needToSendLogs)
				{
					// In a debug build the click raises a second confirmation with a shortcut to
					// the debug screen instead of sending logs at once.
					if (LpBackend.Instance.PlatformConfiguration.IsDebugConfiguration)
					{
						Add(Message.CreateTwoButtonsMessage("Are you sure you want to send us an error report? (debug message for acceptance test)", "Send", "Debug menu", LpBackend.Instance.SendErrorLogsViaEmail, LpBackend.Instance.Frontend.ShowDebugScreen));
					}
					else
					{
						LpBackend.Instance.SendErrorLogsViaEmail();
					}
				}
				else
				{
					LpBackend.Instance.OnClickedTryAgainButtonOnFailedUpScreen();
				}
			};
			Add(Message.CreateTwoButtonsMessage(I18N.FAILED_FIRST_LAUNCH_TRY_AGAIN1, buttonText, I18N.EXIT, action, LpBackend.Instance.Frontend.ExitApplication));
		}

		public static void CreateRegistrationRejectedMessage(string text)
		{
			Add(Message.CreateOkMessage(text, LpBackend.Instance.Frontend.ExitApplication));
		}

		/// <summary>
		/// Cообщение с предложением ввести промокод, выводится в зависимости от настроек в конфиге
		/// </summary>
		public static void CreateAskPromoCodeMessage(string text, Action negativeButtonClick)
		{
			Add(Message.CreateTwoButtonsMessage(text,
												I18N.ENTER_PROMO_CODE,
												I18N.NO_PROMO_CODE,
												LpBackend.Instance.OnClickedEnterPromoCodeButtonOnAskPromoCodeMessage,
												negativeButtonClick));
		}

		/// <summary>
		/// Сообщение с предложением установить нативное приложение.
		/// </summary>
		public static void CreateAskAboutNativeAppAndroidMessage(SocialNetworkType type, Action positiveButtonClick, Action negativeButtonClick)
		{
			Add(Message.CreateTwoButtonsMessage(I18N.NATIVE_APP_RECOMMENDED_ANDROID,
												I18N.NATIVE_APP_INSTALL_ANDROID,
												type == SocialNetworkType.Twitter ? I18N.CANCEL : I18N.NATIVE_APP_NOT_INSTALL_ANDROID,
												positiveButtonClick,
												negativeButtonClick));
		}

		/// <summary>
		/// Показывает сообщение с предложением оставить комментарий в Google Play.
		/// </summary>
		public static void CreateAskToRateAppOnMarketMessage()
		{
			// Built with only the positive action, then the other two buttons are set below,
			// giving three answers: agree, later, and do not ask again.
			var message = Message.CreateTwoButtonsMessage(I18N.PLEASE_LEAVE_COMMENT_IN_APP_STORE,
														  I18N.LEAVE_COMMENT_IN_APP_STORE,
														  I18N.LATER,
														  () => LpBackend.Instance.OnAskToRateAppOnMarketMessageboxButtonPressed(RateAppOnMarketAnswerType.Agree));

			message.SetNegativeButton(I18N.LATER, () => LpBackend.Instance.OnAskToRateAppOnMarketMessageboxButtonPressed(RateAppOnMarketAnswerType.Later));
			message.SetNeutralButton(I18N.DONT_ASK_ME_AGAIN, () => LpBackend.Instance.OnAskToRateAppOnMarketMessageboxButtonPressed(RateAppOnMarketAnswerType.DoNotDisturb));

			Add(message);
		}

		/// <summary>
		/// Cообщение об отсутствии интернета. Показывается при первом запуске.
		/// </summary>
		public static void CreateFirstLaunchNoInternetMessage(string text)
		{
			Add(Message.CreateTwoButtonsMessage(text,
												I18N.SETTINGS,
												I18N.TRY_AGAIN,
												() => LpBackend.Instance.Frontend.OpenCheckConnectionSettings(),
												() => Engine.Instance.Restart()));
		}

		/// <summary>
		/// Сообщение об отсутствии интернета во время работы приложения.
		/// </summary>
		public static void CreateNoInternetMessage()
		{
			// This flag pair is shared with CreateCheckConnectionSettingsNotAtFirstLaunchMessage,
			// so once either message has been shown neither one is queued again while the flags
			// stay set.
			if (Engine.Instance.MessageCenter.WasCheckConnectionSettingsMessageShown || Engine.Instance.MessageCenter.WasNoInternetMessageShown)
			{
				return;
			}

			// The flag is set before queuing, so a second call that arrives before the message is
			// displayed is already suppressed.
			Engine.Instance.MessageCenter.WasNoInternetMessageShown = true;
			Add(Message.CreateOkMessage(I18N.NO_INTERNET));
		}

		/// <summary>
		/// Сообщение об отсутствии бэка. Показывается при первом запуске.
		/// </summary>
		public static void CreateServiceUnavailableFirstLaunchMessage()
		{
			// Debug builds swap the Exit button for a button that opens the debug screen; Try
			// again restarts the engine in both cases.
			if (LpBackend.Instance.PlatformConfiguration.IsDebugConfiguration)
			{
				Add(Message.CreateTwoButtonsMessage(I18N.FAILED_FIRST_LAUNCH_SERVICE_UNVAILABLE, I18N.TRY_AGAIN, "DEBUG", Engine.Instance.Restart, LpBackend.Instance.Frontend.ShowDebugScreen));
			}
			else
			{
				Add(Message.CreateTwoButtonsMessage(I18N.FAILED_FIRST_LAUNCH_SERVICE_UNVAILABLE, I18N.TRY_AGAIN, I18N.EXIT, Engine.Instance.Restart, LpBackend.Instance.Frontend.ExitApplication));
			}

		}

		/// <summary>
		/// Сообщение об отсутствии бэка. Показывается не при первом запуске.
		/// </summary>
		public static void CreateServiceUnavaliableNotFirstLaunchMessage()
		{
			// With this feature active the method returns before touching the flag, so the message
			// stays unshown and the flag stays clear.
			if (Engine.Instance.Model.IsFeatureActive("hide_points_everywhere"))
				return;

			if (Engine.Instance.MessageCenter.WasServiceUnavaliableNotFirstLaunchMessageShown)
			{
				return;
			}

			Engine.Instance.MessageCenter.WasServiceUnavaliableNotFirstLaunchMessageShown = true;
			Add(Message.CreateOkMessage(I18N.SERVICE_UNVAILABLE));
		}

		/// <summary>
		/// Cообщение о недоступности интернета, нужно проверить подключение к Wi-Fi кафе. Показывается при первом запуске.
		/// </summary>
		public static void CreateCafeWiFiInternetAtFirstLaunchMessage()
		{
			// The partner id is appended to the test URL so the opened page is specific to the
			// current partner.
			var networkTestUrl = "http://network-check.example/internetTest?partnerId=" + LpBackend.Instance.PartnerId;
			Add(Message.CreateTwoButtonsMessage(I18N.CHECK_CAFE_INTERNET_ACCESS,
												I18N.CONTINUE,
												I18N.TRY_AGAIN,
												() => LpBackend.Instance.Frontend.OpenUrl(networkTestUrl, true, false),
												Engine.Instance.Restart));
		}

		/// <summary>
		/// Cообщение о недоступности интернета, нужно проверить подключение к Wi-Fi кафе. Показывается не при первом запуске.
		/// </summary>
		public static void CreateCafeWiFiInternetNotAtFirstLaunchMessage()
		{
			// Unlike the first-launch variant, this one is shown once per flag, has no restart
			// button and only offers the network test page.
			if (Engine.Instance.MessageCenter.WasBeelineNotFirstLaunchMessageShown)
			{
				return;
			}

			Engine.Instance.MessageCenter.WasBeelineNotFirstLaunchMessageShown = true;
			var networkTestUrl = "http://network-check.example/internetTest?partnerId=" + LpBackend.Instance.PartnerId;
			Add(Message.CreateTwoButtonsMessage(I18N.CHECK_CAFE_INTERNET_ACCESS,
												I18N.CONTINUE,
												I18N.CANCEL,
												() => LpBackend.Instance.Frontend.OpenUrl(networkTestUrl, true, false)));
		}

		/// <summary>
		/// Cообщение о недоступности интернета, нужно проверить подключение к сетям. Показывается при первом запуске.
		/// </summary>
		public static void CreateCheckConnectionSettingsAtFirstLaunchMessage()
		{
			Add(Message.CreateTwoButtonsMessage(I18N.CHECK_WIFI_CONNECTION,
												I18N.SETTINGS,
												I18N.TRY_AGAIN,
												() => LpBackend.Instance.Frontend.OpenCheckConnectionSettings(),
												() => Engine.Instance.Restart()));
		}

		/// <summary>
		/// Cообщение о недоступности интернета, нужно проверить подключение к сетям. Показывается не при первом запуске.
		/// </summary>
		public static void CreateCheckConnectionSettingsNotAtFirstLaunchMessage()
		{
			// Shares its suppression flags with CreateNoInternetMessage; see the note there.
			if (Engine.Instance.MessageCenter.WasCheckConnectionSettingsMessageShown || Engine.Instance.MessageCenter.WasNoInternetMessageShown)
			{
				return;
			}

			Engine.Instance.MessageCenter.WasCheckConnectionSettingsMessageShown = true;
			Add(Message.CreateTwoButtonsMessage(I18N.CHECK_WIFI_CONNECTION,
												I18N.SETTINGS,
												I18N.CANCEL,
												() => LpBackend.Instance.Frontend.OpenCheckConnectionSettings()));
		}

		/// <summary>
		/// Сообщение, в котором предлагается ввести промокод. Оно не может быть закрыто без введения промокода.
		/// </summary>
		public static void CreateEnterPromoCodeMessage(string text, string okButtonText, string cancelButtonText)
		{
			Add(new TextInputMessage(TextInputMessage.KeyboardTypes.Digits,
									 text,
									 okButtonText,
									 cancelButtonText,
									 LpBackend.Instance.OnClickedOkButtonOnPromoCodeEnteringMessagebox,
									 () =>
									 {
										 // Declining is stored both in the static engine flag and
										 // in the model, and a save is scheduled before the
										 // backend callback runs, so the refusal persists across
										 // restarts.
										 Engine.DoNotAskUserAboutPromoCodeAnymore = true;
										 Engine.Instance.Model.DoNotAskUserAboutPromoCodeAnymore = true;
										 Engine.ScheduleSaveModelImmediately();

										 LpBackend.Instance.OnClickedCancelButtonOnAnyPromoCodeEnteringMessagebox();
									 }));
		}


		public static void CreateLeaveFeedbackAfterBonusCardValidationMessage(string text, bool needToShowOutlet, bool fullView = false)
		{
			// The outlet preselected in the form is the last outlet the model recorded.
			var message = new LeaveFeedbackMessage(FeedbackType.Default, -1, -1, Engine.Instance.Model.LastOutletId, fullView, text, 0, needToShowOutlet);

			message.SetPositiveButton(I18N.RATE, () =>
			{
				// Both buttons clear the "ask after validation" flag first, so the request is not
				// repeated whichever button is pressed.
				Engine.Instance.Model.NeedToAskFeedbackAfterBonuscardValidation = false;

				// Answer text, outlet and rating are read from the frontend message at click time,
				// so these casts assume the shown message implements
				// IMessageWithStarsAndTextField.
				var answer = ((message.FrontendMessage as IMessageWithStarsAndTextField).GetTextFieldAnswer());
				var outletId = ((message.FrontendMessage as IMessageWithStarsAndTextField).GetSelectedOutletId());

				int rateval = ((message.FrontendMessage as IMessageWithStarsAndTextField).GetRatingNumber());
				LpBackend.Instance.OnClickedSubmitButtonOnFeedbackMessagebox(answer, rateval, FeedbackType.Default, 0, 0, outletId);
				Engine.ScheduleSaveModelImmediately();
			});

			message.SetNegativeButton(I18N.NOT_NOW, () =>
			{
				Engine.Instance.Model.NeedToAskFeedbackAfterBonuscardValidation = false;
				Engine.ScheduleSaveModelImmediately();

				int rateval = ((message.FrontendMessage as IMessageWithStarsAndTextField).GetRatingNumber());

				// The "later" report, which carries the rating chosen so far, is only sent for the
				// compact view; in full view Not now just clears the flag and saves.
				if (!fullView)
					LpBackend.Instance.OnClickedLateButtonOnFeedbackMessage(rateval, 0, FeedbackType.Default, text, 0, Engine.Instance.Model.LastOutletId);
			});

			Add(message);
		}

		/// <summary>
		/// Спрашивает у пользователя о подтверждении выхода из будущего активированного приза/награды/подарка.
		/// 
		/// Всегда показывается при цифровой активации и периодически показывается при обычной активации.
		/// </summary>
		public static void CreateMulticodeLeaveValidationMessage(Action action)
		{
			Add(Message.CreateOkCancelMessage(I18N.CONFIRM_CLOSE_VALIDATION_SCREEN_DIGITAL_VALIDATION, positiveButtonAction: action));
		}

		/// <summary>
		/// Спрашивает у пользователя о подтверждении выхода из будущего активированного приза/награды/подарка.
		/// 
		/// Всегда показывается при цифровой активации и периодически показывается при обычной активации.
		/// </summary>
		public static void CreateLeavePresentValidationMessage(int presentId)
		{
			// GetCard may return any card type; a result that is not a Present, including null,
			// goes to the else branch and exits with the second argument true.
			var card = Engine.Instance.Model.GetCard(presentId);
			if (card is Present)
			{
				// A present taken from the menu is removed from the local menu and a menu sync is
				// scheduled right away, before and regardless of whether the user confirms
				// leaving.
				if ((card as Present).IsCardFromMenu())
				{
					var menuCard = Engine.Instance.Model.Menu.FindMenuItemById(presentId);
					if (menuCard != null)
					{
						Engine.Instance.Model.Menu.RemoveMenuItem(menuCard);
					}

					Engine.ScheduleTaskImmediately(new BackendLibrary.Backend.TasksFolder.SyncMenuTask());
				}

				// Presents not bought for points need no confirmation and leave the validation
				// screen at once.
				if (!(card as Present).IsCardForPoints())
				{
					LpBackend.Instance.OnExitFromPresentValidationScreen(presentId, false);
					return;
				}

				var confirmMessage = I18N.CONFIRM_CLOSE_VALIDATION_SCREEN;
				// Presents with a digital validation code get the stronger warning text.
				if (!string.IsNullOrEmpty((card as Present).DigitalValidationCode))
				{
					confirmMessage = I18N.CONFIRM_CLOSE_VALIDATION_SCREEN_DIGITAL_VALIDATION;
				}

				Add(Message.CreateTwoButtonsMessage(confirmMessage,
													I18N.OK,
													I18N.CANCEL,
													positiveButtonAction: () => LpBackend.Instance.OnExitFromPresentValidationScreen(presentId, false)));
			}
			else
			{
				LpBackend.Instance.OnExitFromPresentValidationScreen(presentId, true);
			}
		}

		/// <summary>
		/// Сообщение о нехватке памяти.
		///
		///  Показывается в случае нехватки памяти.
		/// </summary>
		public static void CreateLowSpaceMessage()
		{
			Add(Message.CreateOneButtonMessage(I18N.LOW_SPACE, I18N.EXIT, LpBackend.Instance.Frontend.ExitApplication));
		}

		/// <summary>
		/// Показывает сообщение с текстом, кнопкой ОК и действием по нажатию кнопки
		/// </summary>
		public static void CreateOkMessage(string text, Action action = null, ApplicationScreenType screenType = ApplicationScreenType.Default)
		{
			var message = Message.CreateOkMessage(text, action);
			// The screen condition is only attached for a non-Default screen type, so by default
			// the message may appear on any screen.
			if (screenType != ApplicationScreenType.Default)
			{
				message.SetExtraConditionsToCheckIfMessageCanBeShown(Message.CreateScreenCondition(screenType));
			}

			Add(message);
		}

		/// <summary>
		/// Показывает сообщение с текстом, кнопками Ок и Отмена и действиями по кнопкам
		/// </summary>
		public static void CreateOkCancelMessage(string text, Action positiveButtonCallback = null, Action negativeButtonClick = null)
		{
			Add(Message.CreateOkCancelMessage(text, positiveButtonCallback, negativeButtonClick));
		}

		/// <summary>
		/// Показывает сообщение с предложением позвонить в техподдержку
		/// </summary>
		public static void CreateCallToTechsupportMessage(string text = "")
		{
			// A null, empty or whitespace-only text falls back to the generic tech-support hint.
			Add(Message.CreateTwoButtonsMessage(
												string.IsNullOrWhiteSpace(text) ? I18N.CALL_TO_TECHSUPPORT_HINT : text,
												I18N.CALL,
												I18N.CANCEL,
												() => LpBackend.Instance.Frontend.MakeCall(LpBackend.Instance.TechSupportPhoneToCall)));
		}

		/// <summary>
		/// Показывает сообщение с предложением перезагрузить приложение
		/// </summary>
		public static void CreatePleaseRestartAppMessage()
		{
			Add(Message.CreateTwoButtonsMessage(I18N.PLEASE_RESTART_APP,
												I18N.OK,
												I18N.EXIT,
												() => Engine.Instance.Restart(),
												() => LpBackend.Instance.Frontend.ExitApplication()));
		}

		/// <summary>
		/// Показывает сообщение с предложением оплатить картой или бонусами
		/// </summary>
		public static void CreateProceedPayWithPointsMessage(string text, Action positiveButtonCallback)
		{
			Add(Message.CreateTwoButtonsMessage(text,
												I18N.CONTINUE,
												I18N.CANCEL,
												positiveButtonCallback));
		}

		/// <summary>
		/// Показывает сообщение с предложением погасить приз в бонусной программе
		/// </summary>
		public static void CreateRedeemPresentMessage(Present present)
		{
			// Each later check overrides the text chosen before it, so the digital-code text wins,
			// then hide-points, then without-removing-points, then the price text; for example,
			// with both features active and no digital code the user sees
			// GET_PRESENT_WITHOUT_POINTS.
			var presentTextMessage = I18N.GET_PRESENT(present.GetPrice());
			if (LpBackend.Instance.IsFeatureActive("validate-present-without-removing-points"))
			{
				presentTextMessage = I18N.GET_PRESENT_WITHOUT_REMOVING_POINTS;
			}

			if (LpBackend.Instance.IsFeatureActive("hide_points_everywhere"))
			{
				presentTextMessage = I18N.GET_PRESENT_WITHOUT_POINTS;
			}

			if (!string.IsNullOrEmpty(present.DigitalValidationCode))
			{
				presentTextMessage = I18N.GET_PRESENT_DIGITAL_VALIDATION_CODE;
			}

			Add(Message.CreateTwoButtonsMessage(
												presentTextMessage,
												I18N.CONTINUE,
												I18N.CANCEL,
												() => LpBackend.Instance.OnClickedProceedButtonOnRedeemMessageBoxOnPresentScreen(present.Id)));
		}

		/// <summary>
		/// Показывает сообщение об успешной активации подарка
		/// </summary>
		public static void CreateRedeemPresentSuccessMessage()
		{
			var text = I18N.REMOTE_PRESENT_VALIDATION_HINT;
			// Uses the model's feature check, while CreateRedeemPresentMessage asks the backend;
			// OK returns the user to the main screen.
			if (Engine.Instance.Model.IsFeatureActive("hide_points_everywhere"))
			{
				text = I18N.REMOTE_PRESENT_VALIDATION_HINT_WITHOUT_POINTS;
			}

			Add(Message.CreateOkMessage(text, LpBackend.Instance.Frontend.ShowMainScreen));
		}

		/// <summary>
		/// Показывает сообщение с предложением удаленно активировать подарок
		/// </summary>
		public static void CreateRedeemRemotePresentMessage(Present present)
		{
			Add(Message.CreateTwoButtonsMessage(
												I18N.GET_REMOTE_PRESENT(present.GetPrice()),
												I18N.CONTINUE,
												I18N.CANCEL,
												() => LpBackend.Instance.OnClickedProceedButtonOnRedeemRemoteMessageBoxOnPresentScreen(present.Id)));
		}

		/// <summary>
		/// Показывает сообщение с возможностью выбора города. Используется, если в приложении только один набор городов.
		/// </summary>
		public static void CreateOldSelectCityMessage(string text, List<City> cities, string positiveButtonText, string negativeButtonText, Action negativeButtonClick)
		{
			// The wheel shows city names; the initial position is the index of the currently
			// selected city's name, found by name, so with cities A (id 5) and B (id 7) and
			// SelectedCityId 7 the wheel starts at index 1, and with no match it starts at 0.
			var wheelItems = cities.Select(city => city.Name).ToList();
			var defaultValueCity = cities.FirstOrDefault(city => city.Id == Engine.Instance.Model.SelectedCityId);
			var selectedIndex = 0;
			if (defaultValueCity != null)
			{
				selectedIndex = wheelItems.IndexOf(defaultValueCity.Name);
			}

			var plainSelectorMessage = new PlainSelectorMessage(
																text,
																new List<ILpSelectable>(cities),
																id =>
																{
																	// Нажатие возможно только вот этой кнопки
																	if (Engine.Instance.Model.SelectedCityId == id && !string.IsNullOrWhiteSpace(negativeButtonText))
																	{
																		return;
																	}

																	LpBackend.Instance.OnSelectedOnSelectCityMessage(id);
																})
			{
				SelectedId = selectedIndex
			};
			plainSelectorMessage.SetNegativeButton(negativeButtonText, negativeButtonClick);

			Add(plainSelectorMessage);
		}

		/// <summary>
		/// Показывает сообщение с возможностью выбора города. Используется, если в приложении несколько наборов городов
		/// </summary>
		public static void CreateSelectCityMessage(string text, List<District> districts, string negativeButtonText, Action negativeButtonClick, bool isFirstLaunchMessage)
		{
			Add(new DistictSelectorMessage(
										   text,
										   districts,
										   negativeButtonText,
										   negativeButtonClick,
										   isFirstLaunchMessage));
		}

		/// <summary>
		/// Cообщение с возможностью выбора языка
		/// </summary>
		public static void CreateSelectLanguageMessage(string text, List<Language> languages, string positiveButtonText, string negativeButtonText, Action negativeButtonClick)
		{
			// Same index lookup as the city selector: name of the language whose Id matches
			// SelectedLanguageId, or 0 when none matches.
			var wheelItems = languages.Select(language => language.Name).ToList();
			var defaultLanguage = languages.FirstOrDefault(language => language.Id == Engine.Instance.Model.SelectedLanguageId);
			var selectedIndex = 0;
			if (defaultLanguage != null)
			{
				selectedIndex = wheelItems.IndexOf(defaultLanguage.Name);
			}

			var plainSelectorMessage = new PlainSelectorMessage(
																text,
																new List<ILpSelectable>(languages),
																id =>
																{
																	// && binds tighter than ||, so this reads (same
																	// language and a negative button exists) or id is
																	// -1; an id of -1 is never passed to the backend.
																	if (Engine.Instance.Model.SelectedLanguageId == id && !string.IsNullOrWhiteSpace(negativeButtonText) || id == -1)
																	{
																		return;
																	}

																	LpBackend.Instance.OnSelectedOnSelectLanguageMessage(id);
																})
			{
				SelectedId = selectedIndex
			};
			plainSelectorMessage.SetNegativeButton(negativeButtonText, negativeButtonClick);

			Add(plainSelectorMessage);
		}

		/// <summary>
		/// Cообщение о некорректном промокоде
		/// </summary>
		public static void CreateWrongPromoCodeMessage(string text = null)
		{
			Add(Message.CreateTwoButtonsMessage(text ?? I18N.WRONG_CODE, I18N.TRY_AGAIN, I18N.CANCEL, LpBackend.Instance.OnClickedTryAgainButtonOnWrongPromoCodeMessagebox, LpBackend.Instance.OnClickedCancelButtonOnAnyPromoCodeEnteringMessagebox));
		}

		public static void CreateForceUpdateMessage(UpdateInfo updateInfo)
		{
			// Pressing Update opens the store URL and immediately queues a new copy of this
			// message, so the prompt comes back and only Exit leaves it.
			var message = Message.CreateTwoButtonsMessage(I18N.FORCE_UPDATE, I18N.UPDATE, I18N.EXIT, () =>
			{
				LpBackend.Instance.Frontend.OpenUrl(updateInfo.UpdateUrl, true, false);
				CreateForceUpdateMessage(updateInfo);
			}, LpBackend.Instance.Frontend.ExitApplication);
			// Force priority is set after creation and before queuing so the message center sees
			// it when the message is added.
			message.Priority = Message.Priorities.Force;
			Add(message);
		}

		public static void CreatePoliteUpdateMessage(UpdateInfo updateInfo)
		{
			// The polite prompt is offered at most once while the flag stays set, and only while
			// the main screen is showing.
			if (Engine.Instance.MessageCenter.WasPoliteMessageShown)
			{
				return;
			}

			Engine.Instance.MessageCenter.WasPoliteMessageShown = true;
			var message = Message.CreateTwoButtonsMessage(I18N.POLITE_UPDATE, I18N.UPDATE, I18N.LATER, () =>
			{
				LpBackend.Instance.Frontend.OpenUrl(updateInfo.UpdateUrl, true, false);
			});
			message.Priority = Message.Priorities.Polite;

			message.SetExtraConditionsToCheckIfMessageCanBeShown(Message.CreateScreenCondition(ApplicationScreenType.MainScreen));

			Add(message);
		}

		/// <summary>
		/// Выбор формы получения - доставка/самовывоз
		/// </summary>
		public static void CreateChooseDeliveryFormMessage()
		{
			// Option ids 1 and 2 are matched in the callback below; any other id leaves the
			// current delivery type unchanged before checkout starts.
			var options = new List<PlainSelectorOption>
			{
				new PlainSelectorOption(1, I18N.DELIVERY),
				new PlainSelectorOption(2, I18N.PICKUP)
			};

			// The selection handler is async: it sets the delivery type, then awaits checkout with
			// a new delivery payment item.
			Add(new PlainSelectorMessage(I18N.CHOOSE_DELIVERY_OPTION, new List<ILpSelectable>(options), async id =>
			{
				if (id == 1)
					Engine.Instance.Model.Menu.Type = Menu.DeliveryType.Delivery;
				else if (id == 2)
					Engine.Instance.Model.Menu.Type = Menu.DeliveryType.PickUp;

				var paymentItem = new DeliveryPaymentItem();
				await PaymentModule.Instance.OnClickedCheckoutButton(paymentItem);
			}));
		}

		public static void CreateConfirmDeliveryOrderMessage(string text, Action positiveButtonClick)
		{
			Add(Message.CreateOkCancelMessage(text, positiveButtonClick));
		}

		public static void CreatePhoneConfirmationTechsupportMessage()
		{
			Add(Message.CreateTwoButtonsMessage(I18N.PHONE_CONFIRMATION_USE_TECHSUPPORT, I18N.CALL, I18N.CANCEL, () =>
					LpBackend.Instance.Frontend.MakeCall(LpBackend.Instance.TechSupportPhoneToCall)));
		}

		public static void CreatePhoneConfirmationPhoneExistsMessage()
		{
			Add(Message.CreateOkMessage(I18N.PHONE_CONFIRMATION_PHONE_EXISTS));
		}

		public static void WrongPhoneConfirmationSmsCode()
		{
			Add(Message.CreateOneButtonMessage(I18N.WRONG_CODE, I18N.RETRY_ENTER_CODE));
		}

		public static void CreateAskRestorePointsAtFirstInstallMessage()
		{
			// Cancel continues the interrupted loading sequence instead of just closing.
			Add(Message.CreateTwoButtonsMessage(I18N.ASK_RESTORE_POINTS_AT_FIRST_LAUNCH,
												I18N.RESTORE_POINTS,
												I18N.CANCEL,
												LpBackend.Instance.OnClickedRecoverAccountOnInfoScreen,
												Engine.ContinueLoadingCompletedMethod));
		}

		/// <summary>
		/// Сортирует список по Name, выделенные по Priority - наверху.
		/// </summary>
		public static List<District> GetSortedDistricts(List<District> districts)
		{
			// Regular districts are sorted by Name; featured ones are sorted by
			// District.PriorityComparator and placed first, so for featured F1 and F2 and regular
			// "B", "A" the result is F-ordered featured items, then "A", "B".
			var regularDistricts = new List<District>();
			regularDistricts.AddRange(districts.Where(district => !district.IsFeaturedDistrict()));
			regularDistricts = regularDistricts.OrderBy(district => district.Name).ToList();

			var featuredDistricts = new List<District>();
			featuredDistricts.AddRange(districts.Where(district => district.IsFeaturedDistrict()));
			featuredDistricts.Sort(District.PriorityComparator);

			var result = new List<District>();
			result.AddRange(featuredDistricts);
			result.AddRange(regularDistricts);
			return result;
		}
		/// <summary>
		/// Отфильтровывает и сортирует список по Name. Строки, начинающиеся с введённой подстроки выводятся в начале списка.
		/// </summary>
		public static List<District> GetSortedDistrictsBySubstring(string text, List<District> districts)
		{
			// Only spaces are trimmed; an input of spaces alone becomes empty and returns every
			// district sorted by name.
			text = text.Trim(' ');
			var subsetList = new List<District>();
			if (text.Length == 0)
			{
				return districts.OrderBy(district => district.Name).ToList();
			}

			// Builds a capitalized form of the input, for example "нов" becomes "Нов", so a word
			// starting inside a name, such as the second word of a two-word name, also matches.
			var firstCharUp = Char.ToUpper(text[0]) + text.Substring(1).ToLower();

			// IndexOf() не использую, потому что это не работает на .NET 3.5.
			subsetList.AddRange(districts.Where(district => district.Name.ToLower().StartsWith(text.ToLower()) || district.Name.Contains(firstCharUp)));
			subsetList = subsetList.OrderBy(district => district.Name).ToList();
			return subsetList;
		}

		public static void CreateDeleteBankCardMessage(BankCard card)
		{
			Add(Message.CreateTwoButtonsMessage(
				PaymentTexts.DELETE_THIS_BANK_CARD,
				I18N.YES,
				I18N.CANCEL,
				() => PaymentModule.Instance.DeleteBankCard(card)
				));
		}
		public static void CreateNeed3DSMessage(BankCard card)
		{
			// The positive action is passed as null and set afterwards, because the handler must
			// capture the message to read the entered code back from its frontend text field.
			var message = Message.CreateTwoButtonsMessage(
					PaymentTexts.ENTER_CVV_FOR_CARD(card.GetMask()),
					I18N.CONTINUE,
					I18N.CANCEL,
					null
					);
			message.SetPositiveButton(I18N.CONTINUE,
				async () =>
				{
					// The loading indicator is shown before the payment intent task starts and is
					// not hidden in this handler.
					LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);

					var paymentIntentTask = new PaymentIntentTask(card, ((message.FrontendMessage as IMessageWithTextField).GetTextFieldAnswer()));

					await paymentIntentTask.ExecuteTask();
				}
			);

			Add(message);
		}

		public static void CreateCVVHintMessage()
		{
			Add(new CvvMessage(PaymentTexts.WHERE_IS_CVV_HINT, I18N.CONTINUE));
		}

		public static void CreatePersonalQuestionMessage(QuestionField question)
		{
			// Only Select-type questions produce a message; any other type queues nothing.
			switch (question.Type)
			{
				case ControlType.Select:
					
					Add(new PlainSelectorMessage(
						Engine.Instance.Model.PartnerInfo.TextEnterPersonalInfoFirstLaunch + "\n\n" + question.Title, 
						new List<ILpSelectable>(question.Answers),
												cityId =>
													{
														// The selected answer id (named cityId here) is
														// stored on the question before moving to the next
														// personal-info step with an empty form list.
														question.EnteredAnswer =
															new BackendLibrary.Backend.ModelFolder.Questions.EnteredAnswer(question, cityId);
														LpBackend.Instance.OnClickedNextButtonOnPersonalInfoScreen(new List<IFormProxy>(), false, question);
													}){NegativeButtonText = ""});
					
					break;
			}
		}
		
		public static void CreateExternalRegistrationPhoneNotFoundMessage(string phone)
		{
			Add(new ExternalSupportMessage(
				string.Format(Engine.Instance.Model.PartnerInfo.ExternalIntegration.ExternalRegistrationSettings.ExternalAccountNotFoundMessage, phone)));
		}

		public static void CreateSelectDeliveryPaymentTypeMessage(Action successAction)
		{
			var options = new List<PlainSelectorOption>();

			// Only payment methods listed in the menu's options are offered, but each keeps a
			// fixed id (1 app card, 2 courier cash, 3 courier card), so ids stay stable when some
			// are missing.
			if (Engine.Instance.Model.Menu.PaymentOptions.Contains(PaymentMethod.Types.BankCardApp))
			{
				options.Add(new PlainSelectorOption(1, PaymentTexts.PAYMENT_BANK_CARD_APP));
			}

			if (Engine.Instance.Model.Menu.PaymentOptions.Contains(PaymentMethod.Types.CacheCourier))
			{
				options.Add(new PlainSelectorOption(2, PaymentTexts.PAYMENT_CACHE_COURIER));
			}

			if (Engine.Instance.Model.Menu.PaymentOptions.Contains(PaymentMethod.Types.BankCardCourier))
			{
				options.Add(new PlainSelectorOption(3, PaymentTexts.PAYMENT_BANK_CARD_COURIER));
			}

			Add(new PlainSelectorMessage(I18N.SELECT_DELIVERY_PAYMENT_TYPE, new List<ILpSelectable>(options), id =>
			{
				// An id outside 1 to 3 stores Default as the selected payment option;
				// successAction runs in every case after the option is stored.
				var pType = PaymentMethod.Types.Default;
				if (id == 1)
				{
					pType = PaymentMethod.Types.BankCardApp;
				}
				else if (id == 2)
				{
					pType = PaymentMethod.Types.CacheCourier;
				}
				else if (id == 3)
				{
					pType = PaymentMethod.Types.BankCardCourier;
				}

				Engine.Instance.Model.Menu.SelectedPaymentOption = pType;

				successAction();
			}));
		}

		public static void CreateSelectPaymentTypeMessage(MakePaymentCard card)
		{
			Add(new PlainSelectorMessage(card.PaymentPurposeText, new List<ILpSelectable>(card.PaymentPurposes), id =>
			{
				LpBackend.Instance.OnSelectMakePaymentType(id, card);
			}));
		}

		public static void CreateCheckAsusAutostartManagerMessage()
		{
			var message = Message.CreateTwoButtonsMessage(I18N.ANDROID_AUTOSTART_MANAGER_DETECTED_CHECK_SETTINGS,
				I18N.SETTINGS,
				I18N.DONT_ALLOW,
				() => LpBackend.Instance.Frontend.OpenAutostartManager());

			// The header is set after creation, so this message gets a title that the plain
			// two-button factory does not give.
			message.Header = I18N.GET_IN_TOUCH_WITH_US;

			Add(message);
		}

		public static void CreateRestoreTechsupportMessage(string text)
		{
			Add(Message.CreateTwoButtonsMessage(text,
			                                    I18N.TECHSUPPORT,
			                                    I18N.CANCEL,
			                                    positiveButtonAction: () => LpBackend.Instance.WriteEmailToSupportRestoreAccount()));
		}

		public static void ShowRestoreAccountEmailMessage(QuestionField question, string text, bool notRememeberButtonShowsTechsupportScreen = false)
		{
			// Continue passes the typed email with the question to the backend; the "not remember"
			// button passes the flag that chooses whether the tech-support screen follows.
			var message = new TextInputMessage(TextInputMessage.KeyboardTypes.Email,
				text,
				I18N.CONTINUE,
				I18N.NOT_REMEMBER,
				str => LpBackend.Instance.OnClickedContinueButtonOnRestorePointsScreen(question, str),
				() => LpBackend.Instance.OnClickedForgetButtonOnRestorePointsScreen(question, notRememeberButtonShowsTechsupportScreen));
			// The neutral Cancel button is given an empty action, so pressing it triggers no
			// backend call.
			message.SetNeutralButton(I18N.CANCEL, () =>
			{

			});
			Add(message);
		}
	}
}
