/*
 * Routes taps on main-screen cards to the matching screen, popup or background task. It also
 * validates user input for questionnaires, forms, bonus and points sums and bank card numbers, and
 * handles push messages and delivery-address search. Many handlers first read Engine.NetworkState
 * and show INET_REQUIRED_TO_CONTINUE instead of going on. Work that needs the server is passed to
 * Engine.ScheduleTaskImmediately, usually after a loading indicator is shown through
 * LpBackend.Instance.Frontend. State is shared through singletons: Engine.Instance.Model holds
 * user data and sync timestamps, and LpBackend.LastObjectId records the object chosen before a
 * follow-up screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Web;
using BackendLibrary.Backend;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Forms;
using static BackendLibrary.Backend.ModelFolder.Menu;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.CacheFolder;
using BackendLibrary.FormProxy;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using TorriDor;
using static Frontend.LpApplication;
using TorriDor.ModelFolder.Cards.Coupons;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorriDor.Utils;
using System.Net.Http;

namespace BackendLibrary
{
	/// <summary>
	/// Методы событий со сторон Frontend, GcmIntentService, GcmInstanceIdListenerService и т.д.,
	/// задачи в которых, отличаются для разных Backend-ов,
	/// переиспользуемые методы в событиях, которые возвращают результат
	/// </summary>
	public static class LpBackendUtils
    {
		public static Action ActionAfterAuthorization;
		/// <summary>
		/// Set to true by GetLocationSearchResults after an offline search and back to false by an
		/// online one, so the internet-required message appears once per offline stretch rather
		/// than on every keystroke.
		/// </summary>
		public static bool WasInternetMessageInSearchDeliveryFragment;

		/// <summary>
		/// Thin wrapper so the handlers below can test feature flags without repeating
		/// LpBackend.Instance.
		/// </summary>
		private static bool IsFeatureActive (string feature)
		{
			return LpBackend.Instance.IsFeatureActive (feature);
		}

		/// <summary>
		/// Async void, so the caller cannot await it and exceptions from the multicode validation
		/// are not returned to the caller. The branch order matters: remote-validation wins over
		/// everything else, and only then are validation codes required.
		/// </summary>
		public static async void OnClickedBonusCardOnMainScreen (BonusCard bonusCard)
		{
			LpLogger.LOG_I ("BonusCard clicked on main screen: " + bonusCard);
			if (IsFeatureActive("remote-validation"))
			{
				// TextToShowOnValidationScreen is used as a format string with
				// LpBackend.Instance.PublicId as its argument, so any {0} in it is replaced by the
				// public id.
				MessagesConstructor.CreateOkMessage (string.Format (bonusCard.TextToShowOnValidationScreen, LpBackend.Instance.PublicId));
			}
			else if (bonusCard.HasValidationCodes())
			{
				if (Engine.Instance.Model.IsMulticodeActive())
				{
					await bonusCard.MutlicodeValidateAsync();
				}
				else if (IsFeatureActive("no-sum-enter-on-bc"))
				{
					// With this feature no sum is asked for; a fixed amount of 0 with multiplier 1
					// is validated directly.
					bonusCard.Validate(new PurchaseAmount(0, 1));
				}
				else
				{
					// An empty sum is accepted only when the card's multiplier differs from 1;
					// with multiplier 1 the input screen requires a value.
					bool allowEmptySum = bonusCard.Multiplier != 1;
					LpBackend.Instance.Frontend.ShowSumInputScreen(allowEmptySum, I18N.BONUSCARD_SELECT_PRICE, bonusCard.TextToShowOnValidationScreen, bonusCard);
				}
			}
			else
			{
				LpLogger.LOG_W("No validation codes for bonus card");
				MessagesConstructor.CreateOkMessage(I18N.FAILED_UP_ALL_TEN_VALIDATION_CODES);
			}
		}

		public static void OnClickedDiscountCardOnMainScreen (DiscountCard discountCard)
		{
			LpLogger.LOG_I ("DiscountCard clicked on main screen: " + discountCard);

			discountCard.Validate();
		}


		public static void OnClickedPayWithPointsCardOnMainScreen (PayWithPointsCard payWithPointsCard)
		{
			LpLogger.LOG_I ("PayWithPointsCard clicked on main screen: " + payWithPointsCard);
			// The checks run in a fixed order: missing validation codes, then a zero or negative
			// points balance, then a last sync more than two weeks old. Only when all three pass
			// does payment start.
			if (!payWithPointsCard.HasValidationCodes())
			{
				MessagesConstructor.CreateOkMessage(I18N.FAILED_UP_ALL_TEN_VALIDATION_CODES);
			}
			else if (Engine.Instance.Model.GetPointsAmount() <= 0)
			{
				MessagesConstructor.CreateOkMessage(I18N.NO_ANY_POINTS_TO_PAY);
			}
			else if (IsOfflineTooLong ())
			{
				LpBackend.Instance.ShowOfflineTooLongMessage();
			}
			else
			{
				// Records the card id before the payment flow starts, so later steps can find
				// which card was chosen.
				LpBackend.LastObjectId = payWithPointsCard.Id;
				LpBackend.Instance.OnClickedToPayWithPoints();
			}
		}

		public static void OnClickedPresentOnMainScreen(Present present)
		{
			LpLogger.LOG_I("Present clicked on main screen: " + present);
			// The present screen is shown first, so the offline popup below appears on top of it
			// rather than instead of it.
			LpBackend.Instance.Frontend.ShowPresentScreen(present);
			if (IsOfflineTooLong())
			{
				LpBackend.Instance.Frontend.ShowPopup(I18N.FAILED_UP_ALL_TEN_VALIDATION_CODES);
			}
		}

		public static void OnClickedOfferOnMainScreen(Offer offer)
		{
			LpLogger.LOG_I("Offer clicked on main screen: " + offer);
			LpBackend.Instance.Frontend.ShowOfferScreen(offer);
		}

		public static void OnClickedMakeCallCardOnMainScreen(MakeCallCard makeCallCard)
		{
			LpLogger.LOG_I("MakeCallCard clicked on main screen: " + makeCallCard);
			// Zero buttons is logged as an error, one button dials its number directly, and two or
			// more open a screen for choosing among them.
			if (makeCallCard.Buttons.Count == 0)
			{
				LpLogger.LOG_E("MakeCallCard has no phones. Id: " + makeCallCard.Id);
			}
			else if (makeCallCard.Buttons.Count == 1)
			{
				// A single button whose ActionText is null or empty counts the same as having no
				// phone.
				if (string.IsNullOrEmpty(makeCallCard.Buttons[0].ActionText))
				{
					LpLogger.LOG_E("MakeCallCard has no phones. Id: " + makeCallCard.Id);
				}
				else
				{
					LpBackend.Instance.Frontend.MakeCall(makeCallCard.Buttons[0].ActionText);
				}
			}
			else
			{
				LpBackend.Instance.Frontend.ShowMakeCallCardScreen(makeCallCard);
			}
		}

		public static void OnClickedOpenUrlCardOnMainScreen(OpenUrlCard openUrlCard)
		{
			LpLogger.LOG_I("OpenUrlCard clicked on main screen: " + openUrlCard);
			if (Engine.NetworkState == NetworkState.NoInternetConnection)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
			}
			else if (openUrlCard.Buttons.Count == 0)
			{
				LpLogger.LOG_E("OpenUrlCard has no urls. Id: " + openUrlCard.Id);
			}
			else if (openUrlCard.Buttons.Count == 1)
			{
				if (string.IsNullOrEmpty(openUrlCard.Buttons[0].ActionText.Replace("http://", "")))
				{
					LpLogger.LOG_E("OpenUrlCard has no urls. Id: " + openUrlCard.Id);
				}
				else if (string.IsNullOrEmpty(openUrlCard.SecureTokenType))
				{
					if (openUrlCard.IsTriggerCard())
					{
						LpBackend.Instance.Frontend.ShowTriggerOpenUrlCardScreen(openUrlCard);
					}
					else
					{
						LpBackend.Instance.OpenUrl(openUrlCard.Buttons[0].ActionText, openUrlCard.OpenInFullBrowser, false, openUrlCard.Buttons[0].GroupId);
					}
				}
				else
				{
					LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT, ApplicationScreenType.Default);
					Engine.ScheduleTaskImmediately(new OpenUrlWithTokenTask(openUrlCard.SecureTokenType, openUrlCard.Buttons[0].ActionText, openUrlCard.OpenInFullBrowser));
				}
			}
			else
			{
				LpBackend.Instance.Frontend.ShowOpenUrlCardScreen(openUrlCard);
			}
		}

		public static void OnClickedInviteFriendCardOnMainScreen(InviteFriendCard inviteFriendCard)
		{
			LpLogger.LOG_I("InviteFriendCard clicked on main screen: " + inviteFriendCard);
			// An expired invite promo code is cleared first, so the offline check below sees it as
			// missing and blocks an offline user who has only an expired code.
			if (Engine.Instance.Model.InviteFriendPromoCode != null && Engine.Instance.Model.InviteFriendPromoCode.ExpirationTimestamp <= LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow))
			{
				LpLogger.LOG_I("Promo code: " + Engine.Instance.Model.InviteFriendPromoCode.Code + " for invite friend has expired");
				Engine.Instance.Model.InviteFriendPromoCode = null;
			}
			// Offline use is allowed only while a still-valid promo code is cached, because
			// otherwise a new one must be requested from the server.
			if (Engine.NetworkState == NetworkState.NoInternetConnection && Engine.Instance.Model.InviteFriendPromoCode == null)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
			}
			else
			{
				LpBackend.Instance.Frontend.ShowInviteFriendFirstScreen(inviteFriendCard);
				// A code of 0 is treated like a missing code, and GeneratePromoCodeTask is
				// scheduled while the invite screen shows a loading indicator.
				if (Engine.Instance.Model.InviteFriendPromoCode == null || Engine.Instance.Model.InviteFriendPromoCode.Code == 0)
				{
					LpLogger.LOG_I("No valid promo code for invite friend found. Trying to get one.");
					LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT, ApplicationScreenType.InviteFriendFirstScreen);
					Engine.ScheduleTaskImmediately(new GeneratePromoCodeTask());
				}
				else
				{
					LpLogger.LOG_I("Promo code: " + Engine.Instance.Model.InviteFriendPromoCode.Code + " for invite friend is available");
				}
			}
		}

		public static void OnClickedFollowGroupFacebookCardOnMainScreen(FollowGroupFacebookCard followGroupFacebook)
		{
			LpLogger.LOG_I("FollowGroupFacebook clicked on main screen: " + followGroupFacebook);
			if (Engine.NetworkState == NetworkState.NoInternetConnection)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
			}
			else
			{
				LpBackend.Instance.Frontend.ShowLikeFacebookScreen(followGroupFacebook);
				// Stores the card on the backend after the screen is shown, so the Facebook flow
				// can find which card was liked.
				LpBackend.Instance.CurrentLikedFacebookCard = followGroupFacebook;
			}
		}

		public static void OnClickedFollowInstagramCardOnMainScreen(FollowInstagramCard followInstagramCard)
		{
			LpLogger.LOG_I("FollowInstagramCard clicked on main screen: " + followInstagramCard);
			if (Engine.NetworkState == NetworkState.NoInternetConnection)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
			}
			else
			{
				// The main screen is refreshed, the follow screen shown, and then the card moves
				// from the shown set to the hidden set and the sections are re-sorted. The card
				// therefore leaves the main screen after one tap.
				LpBackend.Instance.Frontend.UpdateMainScreen(false);
				LpBackend.Instance.Frontend.ShowFollowInstagramScreen(followInstagramCard);
				Engine.Instance.Model.MoveCardFromShownToHidden(followInstagramCard);
				Engine.Instance.Model.SortSections();
			}
		}

		public static void OnClickedFollowGroupVkontakteCardOnMainScreen(FollowGroupVkontakteCard followGroupVkontakteCard)
		{
			LpLogger.LOG_I("FollowGroupVkontakte clicked on main screen: " + followGroupVkontakteCard);
			if (Engine.NetworkState == NetworkState.NoInternetConnection)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
			}
			else
			{
				LpBackend.Instance.Frontend.UpdateMainScreen(false);
				LpBackend.Instance.Frontend.ShowFollowGroupVkontakteScreen(followGroupVkontakteCard);
				Engine.Instance.Model.MoveCardFromShownToHidden(followGroupVkontakteCard);
				Engine.Instance.Model.SortSections();
			}
		}

		public static void OnClickedPosOnMapCardOnMainScreen(PosOnMapCard posOnMapCard)
		{
			LpLogger.LOG_I("PosOnMapCard clicked on main screen: " + posOnMapCard);
			LpBackend.Instance.Frontend.ShowPosOnMapCardScreen(posOnMapCard);
		}

		public static void OnClickedEnterPromoCodeCardOnMainScreen(EnterPromoCodeCard enterPromoCodeCard)
		{
			LpLogger.LOG_I("EnterPromoCodeCard clicked on main screen: " + enterPromoCodeCard);
			// Offline entry is blocked only when EnteredPromoCode is not -1; with -1 the prompt
			// opens even without internet.
			if (Engine.NetworkState == NetworkState.NoInternetConnection && Engine.Instance.Model.EnteredPromoCode != -1)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
			}
			else
			{
				MessagesConstructor.CreateAskPromoCodeMessage(enterPromoCodeCard.TextToAskPromoCode, () =>
				{
					
				});
			}
		}

		public static void OnClickedAddReviewTripadvisorCardOnMainScreen(AddReviewTripadvisorCard tripadvisorCard)
		{
			LpLogger.LOG_I("AddReviewTripadvisorCard clicked on main screen: " + tripadvisorCard);
			if (Engine.NetworkState == NetworkState.NoInternetConnection)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
			}
			else
			{
				LpBackend.Instance.Frontend.ShowFollowTripadvisorScreen(tripadvisorCard);
			}
		}

		public static void OnClickedMenuCardOnMainScreen(ShowMenuCard showMenuCard)
		{
			LpLogger.LOG_I("MenuCard clicked on main screen: " + showMenuCard);
			if (Engine.Instance.Model.Menu == null)
			{
				LpLogger.LOG_W("Menu card is on screen, but menu is null");
				MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
				return;
			}

			// Works on a copy of SortedCategories, so later changes to the menu do not affect this
			// choice.
			var sortedCategories = new List<MenuCategory>(Engine.Instance.Model.Menu.SortedCategories);
			// No categories shows an unavailable message. A single category skips the category
			// list: its preview images are loaded, its id is stored in LastObjectId and its screen
			// opens directly. Two or more open the delivery/menu list.
			if (sortedCategories.Count == 0)
			{
				MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
			}
			else if (sortedCategories.Count == 1)
			{
				Engine.ScheduleLoadMenuCardsPreviewImages(sortedCategories[0]);
				LpBackend.LastObjectId = sortedCategories[0].Id;
				LpBackend.Instance.Frontend.ShowDeliveryCategoryScreen(sortedCategories[0]);
			}
			else
			{
				Engine.ScheduleHighPriorityLoadMenuCategoriesImages();
				LpBackend.Instance.Frontend.ShowDeliveryOrMenuScreen();
			}
			Engine.ScheduleHighPriorityLoadMenuCategoriesImages();
		}
		
		public static void OnClickedShowGiftCertificatesCardOnMainScreen()
		{
			if (Engine.NetworkState == NetworkState.NoInternetConnection)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
				return;
			}

			// A null or empty image list ends the handler after a warning, with no message to the
			// user.
			if (Engine.Instance.Model.GiftCertificateImages == null ||
				Engine.Instance.Model.GiftCertificateImages.Count == 0)
			{
				LpLogger.LOG_W("ShowGiftCertificatesCard is on screen, but no certificates were found");
				return;
			}
			Engine.ScheduleHighPriorityLoadGiftCertificateImages();
			LpBackend.Instance.Frontend.ShowGiftCertificateImagesScreen();
		}

		public static void OnClickedShowQRCodeCardCardOnMainScreen(ShowQRCodeCard showQrCodeCard)
		{
			LpLogger.LOG_I("ShowQRCodeCard clicked on main screen: " + showQrCodeCard);

			// The QR screen gets the card's text and QR string separately, together with the card
			// itself.
			LpBackend.Instance.Frontend.ShowQRCodeCardValidationScreen(showQrCodeCard.Text, showQrCodeCard.QRCodeString, showQrCodeCard);
		}

		public static void OnClickedFormCardOnMainScreen(FormCard card)
		{
			LpLogger.LOG_I("FormCard clicked on main screen: " + card);

			if (Engine.NetworkState == NetworkState.NoInternetConnection)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
			}
			else
			{
				LpBackend.Instance.Frontend.ShowFormCardScreen(card);
			}
		}

		/// <summary>
		/// Compares server-adjusted now with the last server sync time in milliseconds. The limit
		/// 14*24*60*60*1000 equals 1,209,600,000 ms; the final 1000L makes the product a long.
		/// </summary>
		public static bool IsOfflineTooLong ()
		{
			long currentTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow);
			long syncTimestamp = Engine.Instance.Model.LastSyncTimestampServer;
			// 2 weeks
			return currentTimestamp - syncTimestamp > 14 * 24 * 60 * 60 * 1000L;
		}

		/// <summary>
		/// Проверяет не ошибка ли для данного ответа
		/// </summary>
		/// <returns><c>true</c>, если для данного ответа, <c>false</c> иначе.</returns>
		/// <param name="enteredAnswer">Answer</param>
		public static bool IsAnswerCorrect(EnteredAnswer enteredAnswer, bool dateOnlyInFuture = false)
		{
			// Delegates to the answer's own field, which decides what counts as correct for its
			// type; dateOnlyInFuture is passed through unchanged.
			return enteredAnswer.Field.IsAnswerCorrect(enteredAnswer, dateOnlyInFuture);
		}

		/// <summary>
		/// Проверяет корректно ли указан email
		/// </summary>
		/// <returns><c>true</c>, если указан корректно <c>false</c> иначе.</returns>
		/// <param name="enteredAnswerText">Entered answer text</param>
		public static bool IsEmailCorrect(string enteredAnswerText)
		{
			//Избавляемся от XSS
			if (enteredAnswerText.Contains("]]"))
			{
				return false;
			}
			// Only spaces are trimmed, not tabs or newlines, before the regular-expression check.
			enteredAnswerText = enteredAnswerText.Trim(' ');
			return RegularExpressions.IsEmailCorrect(enteredAnswerText);
		}

		/// <summary>
		/// Counts digits and punctuation from the fixed set and rejects text where they make up 70%
		/// or more of the characters. Example: "12345abc" has 5 of 8, ratio 0.625, accepted;
		/// "1234567abc" has 7 of 10, ratio 0.7, rejected. Null or empty text is rejected.
		/// </summary>
		public static bool IsFeedbackCommentAdequate(string text)
		{
			if (String.IsNullOrEmpty(text))
				return false;
			
			int numberPunctCount = 0;
			foreach (char c in text.ToCharArray())
			{
				if ("1234567890.,№;%:?*-=[]{}()!@#$%$^&*/\\".Contains(c))
					numberPunctCount++;
			}
			
			double ratio = numberPunctCount / (double)text.Length;
			return ratio < 0.7;
		}

		/// <summary>
		/// Производит проверку всех ответов, корректны ли они. Подсвечивает ответы, которые некорркетные, не производит перессчета
		/// </summary>
		/// <returns><c>true</c>, если все ответы корректны, <c>false</c> хотябы один ответ некорректен.</returns>
		/// <param name="questionProxies">Коллекция ответов</param>
		public static bool CheckAllAnswersCorrect (List<IFormProxy> questionProxies, bool dateOnlyInFuture = false)
		{
			// Every proxy is checked, so all wrong answers get highlighted, not just the first. A
			// null answer counts as wrong but is not logged.
			bool allCorrect = true;
			foreach (IFormProxy questionProxy in questionProxies)
			{
				EnteredAnswer enteredAnswer = questionProxy.GetAnswer();
				if (enteredAnswer == null || !IsAnswerCorrect(enteredAnswer, dateOnlyInFuture))
				{
					if (enteredAnswer != null)
					{
						LpLogger.LOG_W("Detected incorret answer: (" + enteredAnswer + ") for question: " + enteredAnswer.QuestionId);
					}
					questionProxy.HightlightWrongAnswer();
					allCorrect = false;
				}
			}
			return allCorrect;
		}

		/// <summary>
		/// Возвращает первый IFormProxy с некорркеным ответом
		/// </summary>
		/// <returns>IFormProxy с некорректным ответом.</returns>
		/// <param name="questionProxies">Коллекция ответов</param>
		public static IFormProxy GetFirstIncorrectAnswer(List<IFormProxy> questionProxies, List<QuestionField> questions)
		{
			// Stops at the first proxy whose answer is null or fails IsAnswerCorrect, which is
			// called with dateOnlyInFuture left at false. Returns null when every answer passes.
			// Unlike CheckAllAnswersCorrect, it highlights nothing.
			return questionProxies
				.Select(questionProxy => new
				{
					questionProxy = questionProxy,
					enteredAnswer = questionProxy.GetAnswer()
				})
				.Where(a => a.enteredAnswer == null || !IsAnswerCorrect(a.enteredAnswer))
				.Select(a => a.questionProxy)
				.FirstOrDefault();
		}

		/// <summary>
		/// Saves the person info and shows the main screen.
		/// </summary>
		/// <param name="enteredAnswers">Entered answers.</param>
		public static void SavePersonalInfoAndShowMainScreen (List<EnteredAnswer> enteredAnswers, bool canGoBack)
		{
			// Marks the user authorized and the data as unsent before the answers are applied,
			// then stamps the edit time with local time and saves the model. The questionnaire
			// checks below then see the new answers.
			Engine.Instance.Model.IsUserAuthorized = true;
			Engine.Instance.Model.HasUnsentPersonalInfo = true;
			Model.ApplyEnteredAnswers(enteredAnswers, false);

			Engine.Instance.Model.UserDataLastEditTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);

			Engine.Instance.Model.SetCorrectUserDataFlags ();
			Engine.ScheduleSaveModelImmediately();

			// Required personal-info questions that still have no answer; any remaining one can
			// send the user back to the questionnaire.
			List<QuestionField> notEnteredRequiredQuestions = Engine.Instance.Model
				.GetSortedPersonalInfoQuestions()
				.Where(question => !question.HasAnswer() && question.Required)
				.ToList();

			// The feature flags are tried in order: first launch, then second launch (only when
			// this is not the first launch in history), then after a validated bonus card. The
			// first that applies with missing answers reopens the questionnaire.
			if (LpBackend.Instance.IsFeatureActive("enter-personal-info-at-first-launch") && notEnteredRequiredQuestions.Count > 0)
			{
				LpBackend.Instance.Frontend.ShowStartQuestionaryScreen(WhenShow.FirstLaunch, canGoBack);
			}
			else if (LpBackend.Instance.IsFeatureActive("enter-personal-info-at-second-launch") && notEnteredRequiredQuestions.Count > 0 && !Engine.IsFirstLaunchInHistory())
			{
				LpBackend.Instance.Frontend.ShowStartQuestionaryScreen(WhenShow.SecondLaunch, canGoBack);
			}
			else if (LpBackend.Instance.IsFeatureActive("enter-personal-info-after-validation") && notEnteredRequiredQuestions.Count > 0 && Engine.Instance.Model.UserValidatedBonusCard)
			{
				LpBackend.Instance.Frontend.ShowStartQuestionaryScreen(WhenShow.AfterValidation, canGoBack);
			}
			else
			{
				// When the user cannot go back and first-launch entry is on, the main screen waits
				// behind a loading indicator until SendUserDataTask finishes. Its callback hides
				// the indicator, shows the main screen and starts a full sync.
				if (!canGoBack && LpBackend.Instance.IsFeatureActive("enter-personal-info-at-first-launch"))
				{
					Engine.ScheduleTaskImmediately(new SendUserDataTask(delegate
					{
						LpBackend.Instance.Frontend.HideLoadingIndicator();
						LpBackend.Instance.Frontend.ShowMainScreen();
						Engine.ScheduleUberSync();
					}));
					LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT, ApplicationScreenType.Default);
				}
				else
				{
					// Otherwise the main screen appears at once, and the sync is scheduled only
					// after the user data has been sent.
					LpBackend.Instance.Frontend.ShowMainScreen();

					Engine.ScheduleTaskImmediately(new SendUserDataTask(delegate
					{
						Engine.ScheduleTaskImmediately(new SyncTask(false, null));
					}));
				}
			}
		}

		public static void SaveEnteredAnswersForFormCard(FormCard card, List<EnteredAnswer> enteredAnswers)
		{
			// Each form question gets the first entered answer whose QuestionId matches its Id, or
			// null when none matches, so stale answers from an earlier fill are dropped.
			foreach (var question in card.FormQuestions)
			{
				question.EnteredAnswer = null;
				foreach (var enteredAnswer in enteredAnswers.Where(enteredAnswer => enteredAnswer.QuestionId == question.Id))
				{
					question.EnteredAnswer = enteredAnswer;
					break;
				}
			}

			// The answers are also applied to the model, the model is saved and a full sync is
			// scheduled.
			Model.ApplyEnteredAnswers(enteredAnswers, true);
			Engine.ScheduleSaveModelImmediately();
			Engine.ScheduleUberSync();
		}
		
		public static void CheckBonusCardEnteredSum(string enteredSum, BonusCard bonusCard)
		{
			try
			{
				if (string.IsNullOrEmpty(enteredSum))
					throw new ArgumentException("BonusCard sum is null or empty");
				// Unless the multiplier is 100, everything after the first decimal separator is
				// dropped but the separator is kept. For example "12.50" becomes "12." and "3,7"
				// becomes "3,".
				if (enteredSum.Contains(".") && (bonusCard.Multiplier != 100))
					enteredSum = enteredSum.Substring(0, enteredSum.IndexOf(".") + 1);
				if (enteredSum.Contains(",") && (bonusCard.Multiplier != 100))
					enteredSum = enteredSum.Substring(0, enteredSum.IndexOf(",") + 1);

				PurchaseAmount purchaseAmount = new PurchaseAmount(enteredSum, bonusCard.Multiplier);
				// A sum that parses but lies outside the card's allowed range is turned into an
				// ArgumentException, so it reaches the same out-of-range message as a parse
				// failure.
				if (!bonusCard.IsCorrectBonusCardSum(purchaseAmount))
				{
					throw new ArgumentException("BonusCard is out of range");
				}
				bonusCard.Validate(purchaseAmount);
			}
			catch (ArgumentException e)
			{
				LpLogger.LOG_W("Invalid BonusCard sum: " + enteredSum);

				// The stored minimum and maximum are converted back to display currency with the
				// card's multiplier for the message.
				string minString = PurchaseAmount.IncreaseCurrencyRanc(bonusCard.PurchaseMin, bonusCard.Multiplier);
				string maxString = PurchaseAmount.IncreaseCurrencyRanc(bonusCard.PurchaseMax, bonusCard.Multiplier);
				MessagesConstructor.CreateOkMessage(I18N.WRONG_PRICE(minString, maxString));
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Invalid BonusCard sum: " + enteredSum);

				string minString = PurchaseAmount.IncreaseCurrencyRanc(bonusCard.PurchaseMin, bonusCard.Multiplier);
				string maxString = PurchaseAmount.IncreaseCurrencyRanc(bonusCard.PurchaseMax, bonusCard.Multiplier);
				MessagesConstructor.CreateOkMessage(I18N.WRONG_PRICE(minString, maxString));
			}
		}


		/// <summary>
		/// Вычисляет сколько очков нужно потратить и производит обращение за спиранием
		/// </summary>
		/// <param name="enteredSum">Entered sum.</param>
		/// <param name="payWithPointsCard">Pay with points card.</param>
		public static void CheckPayWithPointsCardEnteredSum(string enteredSum, PayWithPointsCard payWithPointsCard)
		{
			try
			{
				PurchaseAmount purchaseAmount = new PurchaseAmount(enteredSum, payWithPointsCard.Multiplier);
				// The card's AmountLimit is checked first and has its own not-enough-points
				// message, before the general range check.
				if (purchaseAmount.Amount > payWithPointsCard.AmountLimit)
				{
					LpLogger.LOG_W("Entered more amount than can pay with points");

					MessagesConstructor.CreateOkMessage(I18N.NOT_ENOUTH_POINTS_TO_PAY);
					return;
				}

				if (purchaseAmount.Amount <= 0 ||
				    purchaseAmount.Amount < payWithPointsCard.PurchaseMin ||
				    purchaseAmount.Amount > payWithPointsCard.PurchaseMax)
				{
					LpLogger.LOG_W("Entered incorrect amount: " + purchaseAmount);
					string minString = PurchaseAmount.IncreaseCurrencyRanc(payWithPointsCard.PurchaseMin, payWithPointsCard.Multiplier);
					// The maximum shown is the lower of PurchaseMax and AmountLimit, so the
					// message never offers more than the points can cover.
					string maxString = PurchaseAmount.IncreaseCurrencyRanc(
						Math.Min(payWithPointsCard.PurchaseMax, payWithPointsCard.AmountLimit),
						payWithPointsCard.Multiplier);
					MessagesConstructor.CreateOkMessage(I18N.WRONG_PRICE(minString, maxString));
				}
				else
				{
					// Spending is not done at once: a confirmation shows the points that
					// PointsToSpend computes, and Validate runs only from the confirm callback.
					MessagesConstructor.CreateProceedPayWithPointsMessage(
						string.Format(I18N.GET_PRESENT(payWithPointsCard.PointsToSpend(purchaseAmount.Amount))),
						() => payWithPointsCard.Validate(purchaseAmount)
					);
				}
			}
			catch (ArgumentException e)
			{
				LpLogger.LOG_W("Error parsing amount in pay-with-points: " + enteredSum);
				MessagesConstructor.CreateOkMessage(I18N.WRONG_PRICE_NO_DESCRIPTION);
			}
		}

		/// <summary>
		/// Проверяет нужно ли показать сообщение на счет отзыва в маркете
		/// </summary>
		/// <returns><c>true</c>, если нужно показать, <c>false</c> иначе.</returns>
		public static bool NeedToShowRateOnMarketMessage(int presentId)
		{
			// Needs at least an hour (3,600,000 ms) since first install and a day (86,400,000 ms)
			// since the last ask. The present must not be the start present, the model flag must
			// allow asking, and the market-comment feature must be on.
			bool timeIntervalBigEnough = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow) - Engine.Instance.Model.FirstInstallTimestamp > 60 * 60 * 1000L;
			// different logic for one specific partner
			if (LpBackend.Instance.PartnerId == 1579)
				timeIntervalBigEnough = true;
			bool timeToShowMessageArrived = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow) - Engine.Instance.Model.LastRateOnMarketAskTimestamp > 24 * 60 * 60 * 1000L;
			return timeIntervalBigEnough && timeToShowMessageArrived && 
				presentId != Engine.Instance.Model.StartPresentId &&
				Engine.Instance.Model.AskToLeaveMarketFeedback &&
				IsFeatureActive("leave-comment-in-market");
		}

		public static bool IsNeedToShowCantGetPresentNow(int cardId)
		{
			// Shows the reason as a popup when the card is the start present, it cannot be used
			// now and a reason is set; the method returns false in every case.
			if (cardId == Engine.Instance.Model.StartPresentId &&
			    !Engine.Instance.Model.CanUseStartPresentNow &&
			    !string.IsNullOrEmpty(Engine.Instance.Model.CantUseStartPresentReason))
			{
				LpBackend.Instance.Frontend.ShowPopup(Engine.Instance.Model.CantUseStartPresentReason);
			}
			return false;
		}
		
		/// <summary>
		/// Сохраняем введеную в DeliveryInfoScreen информацию
		/// </summary>
		public static void SaveDeliveryInfoAnswers (List<EnteredAnswer> enteredAnswers, List<QuestionField> questions)
		{
			// The answers are applied and saved before the network check, so they are kept even
			// when the order cannot go on offline.
			Model.ApplyDeliveryEnteredAnswers(enteredAnswers, questions);

			Engine.ScheduleSaveModelImmediately();

			// Unlike the card handlers, anything other than NormalConnection blocks the order
			// here, not only NoInternetConnection.
			if (Engine.NetworkState != NetworkState.NormalConnection)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
			}
			else if (Engine.Instance.Model.Menu.Type == DeliveryType.Delivery)
			{
				// Only delivery orders must meet the menu's minimal amount; pickup orders go
				// straight to confirmation, and other menu types do nothing.
				if (Engine.Instance.Model.Menu.MinimalDeliveryOrderAmount > Engine.Instance.Model.Menu.SubtotalPrice())
				{
					//Если минимальная сумма не набрана, то вывести сообщение
					MessagesConstructor.CreateOkMessage(I18N.DELIVERY_UNVAILABLE_MINIMAL_ORDER());
				}
				else
				{
					MessagesConstructor.CreateConfirmDeliveryOrderMessage(I18N.CONFIRM_DELIVERY_ORDER, DeliveryOkClicked);
				}
			}
			else if (Engine.Instance.Model.Menu.Type == DeliveryType.PickUp)
			{		
				MessagesConstructor.CreateConfirmDeliveryOrderMessage(I18N.CONFIRM_PICKUP_ORDER, DeliveryOkClicked);
			}
		}
		
		/// <summary>
		/// Runs the payment once the user confirms the order; being async void, its result is not
		/// returned to the message that calls it.
		/// </summary>
		private static async void DeliveryOkClicked()
		{
			await PaymentModule.Instance.Pay();
		}
		
		public static string FormatTime(int value)
		{
			// Only value modulo 60 is used, padded to two digits, and the prefix is always "00".
			// For example 125 gives 5, then "05", then "00:05".
			string strMinutes = (value % 60).ToString().Length == 1 ? "0" + value % 60 : (value % 60).ToString();

			return $"{"00"}:{strMinutes}";
		}
		
		public static bool LuhnCheck(string creditCardNumber)
		{
			if (string.IsNullOrEmpty(creditCardNumber))
				return false;

			// Non-digit characters are skipped and the digits are read from the right; every
			// second digit is doubled and two-digit products are split into their digits. Example
			// "59": 9*1=9, 5*2=10 becomes 1+0, total 10, divisible by 10, so true.
			return creditCardNumber.Where(e => e >= '0' && e <= '9')
				.Reverse()
				.Select((e, i) => (e - 48) * (i % 2 == 0 ? 1 : 2))
				.Sum(e => e / 10 + e % 10) % 10 == 0;
		}

		public static TorriDor.BankCard.Types GetCardType(string cardNumber)
		{
			// The first digit is tested before any name, so a number starting with 4, 5 or 6 maps
			// to Visa, MasterCard or Maestro. Other input is compared case-insensitively against
			// brand-name prefixes, and anything else is Other.
			if (Regex.IsMatch(cardNumber, "^4"))
				return TorriDor.BankCard.Types.Visa;
			if (Regex.IsMatch(cardNumber, "^5"))
				return TorriDor.BankCard.Types.MasterCard;
			if (Regex.IsMatch(cardNumber, "^6"))
				return TorriDor.BankCard.Types.Maestro;

			if( cardNumber.ToLower().StartsWith("visa") )
				return TorriDor.BankCard.Types.Visa;
			if( cardNumber.ToLower().StartsWith("mastercard") )
				return TorriDor.BankCard.Types.MasterCard;
			if( cardNumber.ToLower().StartsWith("maestro") )
				return TorriDor.BankCard.Types.Maestro;
			if( cardNumber.ToLower().StartsWith("dinersclub") )
				return TorriDor.BankCard.Types.DinersClub;
			if( cardNumber.ToLower().StartsWith("americanexpress") )
				return TorriDor.BankCard.Types.AmericanExpress;
			if( cardNumber.ToLower().StartsWith("discover") )
				return TorriDor.BankCard.Types.DiscoverCard;
			return TorriDor.BankCard.Types.Other;						
		}
		
		public static void OnClickedBillPaymentCardOnMainScreen(BillPaymentCard billPaymentCard)
		{
			if (Engine.NetworkState == NetworkState.NoInternetConnection)
			{
				MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
				return;
			}

			// The indicator stays up while GetBillsTask fetches the bills for this card's id.
			LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT, ApplicationScreenType.Default);
			
			Engine.ScheduleTaskImmediately(new GetBillsTask(billPaymentCard.Id));
		}

		public static async void OnPushMessageArrived(string message)
		{
			var pm = new TorriDor.ModelFolder.Internal.LpPushMessage(message);
			// The push is cached before its task runs, so it is stored even if handling fails
			// later.
			PushCache.Save(pm);

			await new TorriDor.EngineFolder.TasksFolder.PushMessageArrivedTask(pm).DoActions();
		}

		public static async void OnDetailedPushMessageArrived(string message, string type, long pushId, long ttl, int cardId, string img)
		{
			var pm = new TorriDor.ModelFolder.Internal.LpPushMessage(message, type, pushId, ttl, cardId, img);
			PushCache.Save(pm);

			// When the app is not on screen a system notification is built; otherwise the backend
			// shows the message in the running app. The arrival task runs in both cases.
			if (!ScreenController.ApplicationShowing)
			{
				ZendaRia.Frontend.Helpers.GcmIntentListenerService.CreateNotification(message, pushId, ttl, cardId);
			}
			else
			{
				LpBackend.Instance.PushMessageReceivedWhileAppOpened(message);
			}

			await new TorriDor.EngineFolder.TasksFolder.PushMessageArrivedTask(pm).DoActions();
		}
		
		public static void OnClickedMakePaymentCardOnMainScreen(TorriDor.ModelFolder.Cards.Coupons.MakePaymentCard card)
		{
			//show dialog
			MessagesConstructor.CreateSelectPaymentTypeMessage(card);
		}

		public static void OpenForm(string url)
		{
			// Expects "id=<digits>&version=<digits>" in that order somewhere in the URL, for
			// example "...?id=12&version=3" gives id 12 and version 3. With no match, g[0] throws
			// ArgumentOutOfRangeException before any loading is shown.
			var g = Regex.Matches(url, "id=([0-9]+)&version=([0-9]+)");
			int id = int.Parse(g[0].Groups[1].Value);
			long version = long.Parse(g[0].Groups[2].Value);
			
			LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.LOADING, ApplicationScreenType.Default);
			Engine.ScheduleTaskImmediately(new GetFormTask(id, version));
		}

		public static bool CheckAllFormAnswersCorrect(List<IFormProxy> formProxies, out IFormProxy firstIncorrectAnswer)
		{
			int incorrectAnswersCount = 0;
			bool allCorrect = true;
			firstIncorrectAnswer = null;
			foreach (IFormProxy formProxy in formProxies)
			{
				EnteredAnswer enteredAnswer = formProxy.GetAnswer();
				BackendLibrary.Backend.ModelFolder.Forms.Field field = formProxy.GetField();
				// Text blocks take no input and are skipped. Every other field is checked, each
				// wrong one is highlighted, and the first wrong one is returned through the out
				// parameter.
				if (field.Type != ControlType.TextBlock)
				{
					if (enteredAnswer == null || !field.IsAnswerCorrect(enteredAnswer, false))
					{
						if (enteredAnswer != null)
						{
							LpLogger.LOG_W("Detected incorret answer: (" + enteredAnswer + ") for question: " + formProxy.GetField().Id);
						}
						formProxy.HightlightWrongAnswer();
						if (firstIncorrectAnswer == null)
							firstIncorrectAnswer = formProxy;
						allCorrect = false;
						incorrectAnswersCount++;
					}
				}
			}
			return allCorrect;
		}

		public static bool IsFormAnswerCorrect(IFormProxy proxy)
		{
			// Expects GetAnswer to return an answer; a null answer throws on the next line.
			// Outside Select fields a null Value also throws when ToString is called.
			EnteredAnswer enteredAnswer = proxy.GetAnswer();

			object val = enteredAnswer.Value;

			var field = proxy.GetField();

			// The checks run in order: empty Select or required empty value fails, plain text may
			// hold only word characters, '.', '@' and '-', and non-spinner numbers return their
			// number check directly. Then the subtype decides. "john.doe" passes the plain check,
			// "john doe" fails on the space.
			if (field.Type == ControlType.Select && val == null)
				return false;

			if (field.Required && field.Type != ControlType.Select && string.IsNullOrEmpty(val.ToString()))
				return false;

			if (field.Required && field.Type == ControlType.Select && val == null)
				return false;

			if (field.Type == ControlType.Text && field.Subtype == ControlSubtype.Plain)
			{
				if (Regex.IsMatch(val.ToString(), @"[^\w\.@-]"))
					return false;
			}

			if (field.Type == ControlType.Number && field.Subtype != ControlSubtype.Spinner)
			{
				// Values that are not strings reach the regular-expression helpers as null through
				// "as string".
				return RegularExpressions.IsNumberCorrect(val as string);
			}
			
			switch (field.Subtype)
			{
				case ControlSubtype.Email:
					return RegularExpressions.IsEmailCorrect(val as string);
				case ControlSubtype.Phone:
					return RegularExpressions.IsPhoneCorrect(val as string);
				case ControlSubtype.Number:
					return RegularExpressions.IsNumberCorrect(val as string);
			}

			return true;
		}

		/// <summary>
		/// Maps the server's type string to ControlType; an unknown string is logged and falls back
		/// to Text, so one bad field does not stop parsing.
		/// </summary>
		public static ControlType FormStringToControlType(string type)
		{
			switch (type)
			{
				case "text":
					return ControlType.Text;
				case "number":
					return ControlType.Number;
				case "date":
					return ControlType.Date;
				case "time":
					return ControlType.Time;
				case "select":
					return ControlType.Select;
				case "text-block":
					return ControlType.TextBlock;
			}
			
			BackendLibrary.LogFolder.LpLogger.LOG_E("Unknown control type from server: " + type);

			return ControlType.Text;
		}

		/// <summary>
		/// Maps the server's subtype string to ControlSubtype; an unknown string is logged and
		/// falls back to Plain.
		/// </summary>
		public static ControlSubtype FormStringToControlSubtype(string sub)
		{
			switch (sub)
			{
				case "plain":
					return ControlSubtype.Plain;
				case "camel-case":
					return ControlSubtype.CamelCase;
				case "email":
					return ControlSubtype.Email;
				case "phone":
					return ControlSubtype.Phone;
				case "password":
					return ControlSubtype.Password;
				case "multiline":
					return ControlSubtype.Multiline;
				case "spinner":
					return ControlSubtype.Spinner;
				case "dropdown":
					return ControlSubtype.Dropdown;
				case "radio":
					return ControlSubtype.Radio;
				case "radio-with-text":
					return ControlSubtype.RadioWithText;
				case "multiselect":
					return ControlSubtype.Multiselect;
				case "header":
					return ControlSubtype.Header;
				case "paragraph":
					return ControlSubtype.Paragraph;
				case "simple-html":
					return ControlSubtype.SimpleHtml;
			}

			BackendLibrary.LogFolder.LpLogger.LOG_E("Unknown control subtype from server: " + sub);

			return ControlSubtype.Plain;
		}

		/// <summary>
		/// Inverse of FormStringToControlType, using the same strings, so a round trip keeps each
		/// known type; anything else becomes "text".
		/// </summary>
		public static string FormControlTypeToString(ControlType type)
		{
			switch (type)
			{
				case ControlType.Text:
					return "text";
				case ControlType.Number:
					return "number";
				case ControlType.Date:
					return "date";
				case ControlType.Time:
					return "time";
				case ControlType.Select:
					return "select";
				case ControlType.TextBlock:
					return "text-block";
			}
		
			BackendLibrary.LogFolder.LpLogger.LOG_E("Unknown control type from server: " + type);
			
			return "text";
		}

		/// <summary>
		/// Inverse of FormStringToControlSubtype; any value not listed is logged and written as
		/// "plain".
		/// </summary>
		public static string FormControlSubtypeToString(ControlSubtype sub)	
		{
			switch (sub)
			{
				case ControlSubtype.Plain:
					return "plain";
				case ControlSubtype.CamelCase:
					return "camel-case";
				case ControlSubtype.Email:
					return "email";
				case ControlSubtype.Phone:
					return "phone";
				case ControlSubtype.Password:
					return "password";
				case ControlSubtype.Multiline:
					return "multiline";
				case ControlSubtype.Spinner:
					return "spinner";
				case ControlSubtype.Dropdown:
					return "dropdown";
				case ControlSubtype.Radio:
					return "radio";
				case ControlSubtype.RadioWithText:
					return "radio-with-text";
				case ControlSubtype.Multiselect:
					return "multiselect";
				case ControlSubtype.Header:
					return "header";
				case ControlSubtype.Paragraph:
					return "paragraph";
				case ControlSubtype.SimpleHtml:
					return "simple-html";
			}

			BackendLibrary.LogFolder.LpLogger.LOG_E("Unknown control subtype from server: " + sub);

			return "plain";
		}

		/// <summary>
		/// Returns at once the stored delivery places whose address contains the text, ignoring
		/// case. It also starts a geocoding request whose handler later passes searchCallback the
		/// stored delivery places plus each geocoded place that is not already among them.
		/// </summary>
		public static List<Place> GetLocationSearchResults(TorriDor.DOProcess process, string text, Action<List<Place>> searchCallback)
		{
			try
			{
				WebClient wc = new WebClient();
				wc.DownloadStringCompleted += (sender, args) =>
				{
					try
					{
						var result = args.Result;

						var places = new List<Place>();
						places.AddRange(LpBackend.Instance.DOEngine.LastDeliveryPlaces);

						// Each result yields a formatted address, latitude and longitude. A
						// failure on one item is logged and skips only that item.
						var res = JObject.Parse(result);
						var parsedResults = res["results"] as JArray;

						for (int i = 0; i < parsedResults.Count; i++)
						{
							try
							{
								var item = parsedResults.ElementAt(i);
								var address = item["formatted_address"];
								var lattitude = item["geometry"]["location"]["lat"];
								var longitude = item["geometry"]["location"]["lng"];

								Place p = new Place()
								{
									Address = (string) address,
									Longitude = longitude.ToObject<double>(),
									Latitude = lattitude.ToObject<double>(),
									IsTemporary = false
								};
								foreach (var ac in item["address_components"] as JArray)
								{
									// Every address component typed postal_code overwrites Zip, so
									// the last one wins.
									var types = ac["types"] as JArray;

									if (types.Any(token => token.ToString() == "postal_code"))
									{
										var longName = ac["long_name"];
										p.Zip = longName.ToString();
									}
								}

								if (LpBackend.Instance.DOEngine.LastDeliveryPlaces.Any(deliveryPlace => p.Equals(deliveryPlace)))
								{
									LpLogger.LOG_D($"place {p.Address} ignore, becouse IsTemporary");
								}
								else
								{
									places.Add(p);
								}
							}
							catch (Exception e)
							{
								LpLogger.LOG_E($"GetLocationSearchResults Parse item: {parsedResults}", e);
							}
						}

						searchCallback(places);

					}
					catch
					{
					}
				};

				double latitude = 0d;
				double longitude = 0d;
				double latitude2 = 0d;
				double longitude2 = 0d;
				// The bounds sent with the request come from the process's center coordinates,
				// filled in through ref.
				LpBackend.Instance.DOEngine.GetCenterCoordinate(process, ref latitude, ref longitude, ref latitude2, ref longitude2);
				// Treated as offline when the engine reports no connection or when both cellular
				// data and Wi-Fi are off. Then an empty list comes back and no request is made.
				if (Engine.NetworkState == NetworkState.NoInternetConnection || 
				    (!LpBackend.Instance.PlatformConfiguration.IsCellularDataEnabled() && 
				    !LpBackend.Instance.PlatformConfiguration.IsWiFiEnabled()))
				{
					if (!WasInternetMessageInSearchDeliveryFragment)
					{
						MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
					}
					WasInternetMessageInSearchDeliveryFragment = true;
					return new List<Place>();
				}
				else
				{
					WasInternetMessageInSearchDeliveryFragment = false;
					wc.DownloadStringAsync(new Uri($"http://maps.googleapis.com/maps/api/geocode/json?address=" +
					                               HttpUtility.UrlEncode(text) + $"&bounds={latitude},{longitude}|{latitude2},{longitude2}"));

					var list = new List<Place>();
					foreach (var place in LpBackend.Instance.DOEngine.LastDeliveryPlaces)
					{
						if (place.Address.ToLower().Contains(text.ToLower()))
						{
							list.Add(place);
						}
					}

					// Blank text returns LastDeliveryPlaces itself, not a copy, so the caller gets
					// the engine's own list.
					if (string.IsNullOrWhiteSpace(text))
					{
						list = LpBackend.Instance.DOEngine.LastDeliveryPlaces;
					}

					return list;
				}

			}
			catch
			{
				return new List<Place>();
			}
		}

		public static void StartNewDOProcess()
		{
			// Orders created earlier are deleted first. With exactly one process its screen opens
			// directly; with zero or several the user is asked to choose.
			LpBackend.Instance.DOEngine.DeleteAllCreatedOrders();
			var processes = LpBackend.Instance.DOEngine.SortedProcesses;
			if (processes.Count() == 1)
			{
				LpBackend.Instance.Frontend.ShowDOProcessesScreen(processes[0].Id);
			}
			else
			{
				LpBackend.Instance.Frontend.ShowDOSelectProcessMessage();
			}
		}
		
		/// <summary>
		/// Проверяет зарегестрирован ли пользователь, если авторизация в социалках выключена, то возвращает true.
		/// Если авторизация включена и есть емейл/телефон - значит тоже true. Иначе false
		/// </summary>
		public static bool IsUserRegistered()
		{
			// With social authorization on, only a personal-info question marked with Email
			// metadata that has an answer counts as registered; phone answers are not checked.
			// With it off, every user counts as registered.
			if (IsSocialAuthorizationEnabled())
				return LpBackend.Instance.PersonalInfoQuestions
					.FirstOrDefault(question => question.MetaData == QuestionFieldMeta.Email && question.HasAnswer()) != null;
			return true;
		}

		private static bool IsSocialAuthorizationEnabled()
		{
			return Engine.Instance.Model.PartnerInfo.IsAuthorizationEnabled;
		}
	}
}
