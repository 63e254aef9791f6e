/*
 * Startup and housekeeping helpers that work on the shared Engine.Instance.Model: correcting the
 * client clock offset, choosing which screen follows the loading screen, dropping expired coupons
 * from the shown cards and computing the loading progress value. NavigateFromLoadingScreen relies
 * on NeedToEnterPersonalInfo, which may itself build a message box and report that through its out
 * value instead of naming a screen.
 */
using System;
using System.Linq;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using TorriDor;
using TorriDor.Modules.DigitalOrdering.Tasks;

namespace BackendLibrary.Backend.EngineFolder
{
	public static class EngineUtils
	{


		/// <summary>
		/// Stores server time minus local time in milliseconds; for example a server stamp of
		/// 1,000,500 against a local 1,000,000 stores +500.
		/// </summary>
		public static void CorrectTime (long currentServerTimestamp)
		{
			Engine.Instance.Model.TimeDiffClientServer = currentServerTimestamp - LpDateTime.DateTimeTotalMillis (LpDateTime.Now);

			// 24 * 60 * 60 * 1000 is one day in milliseconds; only a server clock ahead by at
			// least that much is logged, and the computed difference is stored either way.
			if (Engine.Instance.Model.TimeDiffClientServer >= 24 * 60 * 60 * 1000) {
				LpLogger.LOG_W ("Too large difference between client and server timestamp");
			}
		}

		public static string ModelHashKey {
			get {
				return "~LpBelyàsh~";
			}
		}

		public static void NavigateFromLoadingScreen ()
		{
			// A partner with no questions, or with any non-null question already answered, counts
			// as authorized; this step only ever sets the flag to true, never back to false.
			if (Engine.Instance.Model.PartnerInfo.Questions.Count == 0 || Engine.Instance.Model.PartnerInfo.Questions.Any (question => question != null && question.EnteredAnswer != null)) {
				Engine.Instance.Model.IsUserAuthorized = true;
			}

			// The authorization gate is checked before the personal-info check, so an unauthorized
			// user is sent to social login and never reaches the questionnaire from here.
			if (Engine.Instance.Model.PartnerInfo.IsAuthorizationEnabled && !Engine.Instance.Model.IsUserAuthorized) {
				LpBackend.Instance.Frontend.ShowSocialLoginScreen (false);
				return;
			}

			if (NeedToEnterPersonalInfo (out var whenShow)) {
				// NeedToEnterPersonalInfo has already created the question message in this case,
				// so returning here leaves the user on the loading screen without navigating
				// anywhere.
				if (whenShow == WhenShow.MessageBoxInsteadOfScreen) {
					// show special message at loading screen

					return;
				} else {
					LpBackend.Instance.Frontend.ShowStartQuestionaryScreen (whenShow, false);
					return;
				}
			}

			LpBackend.Instance.Frontend.ShowMainScreen ();
		}

		/// <summary>
		/// The removal runs under Model.Lock so ShownCards is not changed concurrently; any
		/// exception is logged and swallowed rather than passed to the caller.
		/// </summary>
		public static void FilterExpiredCards ()
		{
			try {
				lock (Model.Lock) {
					Engine.Instance.Model.ShownCards.RemoveAll (card => {
						if (card is Backend.ModelFolder.Cards.Coupons.Present) {
							// Expiration is shifted by the partner time-zone offset before
							// comparing with PartnerNow; an ExpirationTimestamp of 0 means the
							// card never expires. Each removed card is first handed to
							// AddCardToHidden, and cards that are neither Present nor Offer are
							// always kept.
							long expirationTimestamp = (card as Backend.ModelFolder.Cards.Coupons.Present).ExpirationTimestamp + Engine.Instance.Model.GetTimeZoneOffsetMillis ();
							if ((card as Backend.ModelFolder.Cards.Coupons.Present).ExpirationTimestamp != 0 && expirationTimestamp < LpDateTime.DateTimeTotalMillis (LpDateTime.PartnerNow)) {
								LpLogger.LOG_W ("Detected expired present: " + card);
								Engine.Instance.Model.AddCardToHidden (card);
								return true;
							}
						} else if (card is Backend.ModelFolder.Cards.Coupons.Offer) {
							long expirationTimestamp = (card as Backend.ModelFolder.Cards.Coupons.Offer).ExpirationTimestamp + Engine.Instance.Model.GetTimeZoneOffsetMillis ();
							if ((card as Backend.ModelFolder.Cards.Coupons.Offer).ExpirationTimestamp != 0 && expirationTimestamp < LpDateTime.DateTimeTotalMillis (LpDateTime.PartnerNow)) {
								LpLogger.LOG_W ("Detected expired offer: " + card);
								Engine.Instance.Model.AddCardToHidden (card);
								return true;
							}
						}

						return false;
					});
				}
			} catch (Exception ex) {
				LpLogger.LOG_E ("Error while filtering expired coupons: " + ex);
			}
		}


		/// <summary>
		/// Fully entered or still-unsent info ends with false before any question is examined.
		/// Otherwise the first matching stage wins, in the order first launch, second launch, after
		/// validation; a stage matches when its feature flag is active or it has at least one
		/// required, unanswered question.
		/// </summary>
		public static bool NeedToEnterPersonalInfo (out WhenShow whenShow)
		{
			whenShow = WhenShow.Default;
			

			if (Engine.Instance.Model.AllPersonalInfoEntered ())
				return false;

			if (Engine.Instance.Model.HasUnsentPersonalInfo)
				return false;
			

			var questions = Engine.Instance.Model.GetSortedPersonalInfoQuestions ();

			var firstLaunchQuestions = questions.Where (question => question.WhenShow == WhenShow.FirstLaunch && !question.HasAnswer () && question.Required).ToList ();
			var secondLaunchQuestions = questions.Where (question => question.WhenShow == WhenShow.SecondLaunch && !question.HasAnswer () && question.Required).ToList ();
			var afterValidationQuestions = questions.Where (question => question.WhenShow == WhenShow.AfterValidation && !question.HasAnswer () && question.Required).ToList ();


			if (LpBackend.Instance.IsFeatureActive ("enter-personal-info-at-first-launch") || firstLaunchQuestions.Count > 0) {
				// Exactly one pending Select question is asked as a message box instead of a
				// screen; any other count, including zero when only the feature flag matched,
				// opens the first-launch screen.
				if (firstLaunchQuestions.Count == 1) {
					var firstQuestion = firstLaunchQuestions.ElementAt (0);
					if (firstQuestion.Type == ControlType.Select) {
						MessagesConstructor.CreatePersonalQuestionMessage (firstQuestion);
						whenShow = WhenShow.MessageBoxInsteadOfScreen;
						return true;
					} 

					whenShow = WhenShow.FirstLaunch;
					return true;
				} 
				whenShow = WhenShow.FirstLaunch;
				return true;
			} else if (LpBackend.Instance.IsFeatureActive ("enter-personal-info-at-second-launch") || secondLaunchQuestions.Count > 0) {
				whenShow = WhenShow.SecondLaunch;
				// whenShow stays SecondLaunch even when this returns false on the very first
				// launch, so callers must check the return value before using whenShow.
				return !Engine.IsFirstLaunchInHistory ();
			} else if (LpBackend.Instance.IsFeatureActive ("enter-personal-info-after-validation") || afterValidationQuestions.Count > 0) {
				whenShow = WhenShow.AfterValidation;
				// Also reports AfterValidation when the result is false; the questionnaire is only
				// due once the bonus card is validated.
				return Engine.Instance.Model.UserValidatedBonusCard;
			}

			return false;
		}

		public static void DumpLogsAndBlackBox ()
		{
		}

		public static void DeleteModelFromRAMAndCache ()
		{
			ModelCache.DeleteModel ();
		}

		/// <summary>
		/// Maps loading progress onto 60–100 percent; a totalCount of 0 gives 60. Example: 3 of 10
		/// loaded gives 40 * 3 = 120, integer-divided by 10 is 12, so 72.
		/// </summary>
		public static int GetProgressBarPercentValue (int loadedNowCount, int totalCount)
		{
			if (totalCount == 0)
				return 60;
			var value = 60 + 40 * loadedNowCount / totalCount;
			// A loadedNowCount larger than totalCount would push the value past 100, so it is
			// capped here.
			if (value > 100)
				value = 100; // fail safe
			return value;
		}
	}
}
