/*
 * Acts as the single entry point through which the UI reads backend state and reports user
 * actions. Most getters read through to Engine.Instance.Model or PersistenceFields on every call
 * and keep no copy of their own. Button handlers usually follow the same order: record an
 * analytics event, update the model, schedule an immediate save, then queue a sync or submit task.
 * The Instance getter creates the object lazily. When the engine is present but has lost its
 * model, the getter also reloads data and restarts the frontend, using a static flag to stop that
 * restart from running again while it is already in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.BlackboxFolder;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.FormProxy;
using BackendLibrary.Frontend;
using BackendLibrary.LogFolder;
using BackendLibrary.PlatformConfiguration;
using BackendLibrary.SocialNetworks;
using BackendLibrary.Utils.i18n;
using TorriDor;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

namespace BackendLibrary
{
	public partial class LpBackend
	{
		/// <summary>
		/// The one shared backend object; only Initialize assigns it, and each call to Initialize
		/// replaces it.
		/// </summary>
		private static LpBackend _instance;

		public readonly IPlatformConfiguration PlatformConfiguration;
		public readonly IFrontend Frontend;
		public Card CurrentShowingCard;
		public ApplicationScreenType CurrentScreenType;

		/// <summary>
		/// The field initializer runs at construction, so this starts as the creation time in
		/// milliseconds rather than zero.
		/// </summary>
		public long _lastDoneButtonTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);

        public FollowGroupFacebookCard CurrentLikedFacebookCard { get; set; }

		private int requestSmsCurrentCount = -1;
		private string UserImageFilename = "UserImageFile";

		#region static

		/// <summary>
		/// Reports false both before Initialize has run and when the engine check throws; the
		/// exception is logged instead of propagated, so callers always get a plain bool.
		/// </summary>
		public static bool IsEngineRunning()
		{
			try
			{
		    	// engine is not running if LpBackend was not initialized
		        return _instance != null && BackendLibrary.Backend.EngineFolder.Engine.IsRunning();

			}
			catch (Exception e)
			{
				LpLogger.LOG_E("Cant detect LpBackend status", e);
				return false;
			}
		}

        /// <summary>
        /// Reads the culture of whichever thread calls it, so the result can differ between the UI
        /// thread and background threads.
        /// </summary>
        public System.Globalization.CultureInfo GetCultureInfo()
        {
            return System.Threading.Thread.CurrentThread.CurrentCulture;
        }

	    /// <summary>
	    /// Lazily initializes with the default platform configuration and frontend. A restart
	    /// happens only when every guard below fails: no restart already running, an engine exists
	    /// but has no model, a screen context exists, the engine is not running, and the context is
	    /// not one of the start screens.
	    /// </summary>
	    public static LpBackend Instance
		{
			get
			{
				if (_instance == null)
					Initialize(new global::Frontend.LpPlatformConfiguration(), new global::Frontend.LpFrontend());

				// exit, if we cant do an emergency restart
				if (AndroidFlagBackendAlreadyRestarted ||
				    BackendLibrary.Backend.EngineFolder.Engine.Instance == null ||
				    BackendLibrary.Backend.EngineFolder.Engine.Instance.Model != null ||
					global::Frontend.LpApplication.ScreenController.Context == null ||
					BackendLibrary.Backend.EngineFolder.Engine.IsRunning() ||
					global::Frontend.LpApplication.ScreenController.Context is global::Frontend.StartApplication ||
					global::Frontend.LpApplication.ScreenController.Context is global::Frontend.Activities.StartActivity)
					{
					return _instance;
					}

				// The flag is raised before the reload so that any read of Instance made during
				// loading or the frontend restart leaves at the first guard instead of starting
				// another restart.
				AndroidFlagBackendAlreadyRestarted = true;
				BackendLibrary.Backend.EngineFolder.Engine.Instance.PerformCommonLoadingAsync();
				global::Frontend.LpFrontend.RestartFrontendAfterSystemKilling();
				// Cleared afterwards so that a later loss of the model can trigger a restart
				// again.
				AndroidFlagBackendAlreadyRestarted = false;
				return _instance;
			}
		}

		public static bool IsInitialized()
		{
			return _instance != null;
		}

		/// <summary>
		/// Builds a fresh platform configuration on each call, so it works even before Initialize
		/// has run.
		/// </summary>
		public static int GetBuildVersion()
		{
			return new global::Frontend.LpPlatformConfiguration().BuildVersion;
		}

		/// <summary>
		/// Prefers the server found by looking up the persisted URL. If the engine or its persisted
		/// fields are missing, it falls back to the test server in debug configurations and the
		/// release server otherwise.
		/// </summary>
		public static string GetServerAddress()
		{
			if (BackendLibrary.Backend.EngineFolder.Engine.Instance != null &&
			    BackendLibrary.Backend.EngineFolder.Engine.Instance.PersistenceFields != null)
				return BackendLibrary.Backend.ModelFolder.Server.GetServerByUrl(BackendLibrary.Backend.EngineFolder.Engine.Instance.PersistenceFields.ServerUrl).UrlPost;
			return new global::Frontend.LpPlatformConfiguration().IsDebugConfiguration
				? BackendLibrary.Backend.ModelFolder.Server.TEST_SERVER.UrlPost
				: BackendLibrary.Backend.ModelFolder.Server.RELEASE_SERVER.UrlPost;
		}

		/// <summary>
		/// The backend object is created before the engine is initialized. Failures are logged and
		/// swallowed, so callers can only detect them afterwards through IsInitialized or
		/// IsEngineRunning.
		/// </summary>
		public static void Initialize(IPlatformConfiguration platformConfiguration, IFrontend frontend)
		{
			try
			{
				_instance = new LpBackend(platformConfiguration, frontend);
				BackendLibrary.Backend.EngineFolder.Engine.Initialize();
			}
			catch (Exception e)
			{
				LpLogger.LOG_E("Cant initialize LpBackend", e);
			}
		}

        #endregion static

        /// <summary>
        /// Private, so instances are created only through Initialize.
        /// </summary>
        private LpBackend(IPlatformConfiguration platformConfiguration, IFrontend frontend)
		{
			PlatformConfiguration = platformConfiguration;
		    Frontend = frontend;
		}

        /// <summary>
        /// Asks the frontend on every access and caches nothing here.
        /// </summary>
        public ILpGoogleAnalyticsTracker LpGoogleAnalyticsTracker => Frontend.GetLpGoogleAnalyticsTracker();

	    public string TechSupportPhoneToCall
        {
            // Uses the partner's support phone only when both PartnerInfo and its phone are
            // present; otherwise it uses the model's default phone.
            get
            {
                // If we dont know the answer or something was broken - we are using of default support phone
                if (BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo != null &&
                    BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TechSupportPhone != null)
                    return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TechSupportPhone.PhoneToCall;
                return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.DefaultTechSupportPhone.PhoneToCall;
            }
        }

        public string PhonePrefix => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.PhonePrefix;

        /// <summary>
        /// Joins the partner's about text and the EULA with two HTML line breaks. For example,
        /// about "A" and EULA "E" give "A&lt;br/&gt;&lt;br/&gt;E", and an empty about text gives
        /// just "E". With an empty EULA the partner text is returned unchanged.
        /// </summary>
        public string TextAboutApp
		{
			get
			{
				var tempTextAbout = BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TextAboutApp;
				if (!string.IsNullOrEmpty(EulaText))
				{
					if (string.IsNullOrEmpty(BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TextAboutApp))
					{
						tempTextAbout = EulaText;
					}
					else
					{
						tempTextAbout = tempTextAbout + "<br/><br/>" + EulaText;
					}
					return tempTextAbout;
				}
				return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TextAboutApp;
			}
		}

		/// <summary>
		/// Clears the message-showing flag before the main screen opens, so the message center no
		/// longer treats a message as on screen.
		/// </summary>
		public void OnClickedDoneButtonOnOrderStatusScreen()
		{
			Engine.Instance.MessageCenter.IsMessageShowing = false;
			Frontend.ShowMainScreen();
		}

		public string TextAboutPartner
		{
			get
			{
				// Returns null when either the model or the partner info is missing.
				return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model == null || BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo == null ? null : BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TextAboutPartner;
			}
		}

		public string TextEnterPersonalInfo
		{
			get
			{
				return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model == null || BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo == null ? null : BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TextEnterPersonalInfo;
			}
		}

		/// <summary>
		/// Each launch stage has its own text. A null stage text falls back on the general
		/// TextEnterPersonalInfo, and Default or any other value uses the general text directly.
		/// </summary>
		public string GetTextEnterPersonalInfo(WhenShow whenShow)
		{
			switch(whenShow)
			{
				case WhenShow.FirstLaunch:
					return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TextEnterPersonalInfoFirstLaunch ?? TextEnterPersonalInfo;
				case WhenShow.SecondLaunch:
					return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TextEnterPersonalInfoSecondLaunch ?? TextEnterPersonalInfo;
                case WhenShow.AfterValidation:
                    return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TextEnterPersonalInfoAfterValidation ?? TextEnterPersonalInfo;
				default:
					return TextEnterPersonalInfo;
			}
		}

		/// <summary>
		/// Scans every personal info question, and a later Name or Surname question overwrites an
		/// earlier one. C# concatenates null as an empty string, so a name "Ann" with no surname
		/// gives "Ann " and Trim turns it into "Ann"; with neither answer the result is "".
		/// </summary>
		public string GetUserName()
		{
			var name = "";
			var surname = "";
			foreach (var question in PersonalInfoQuestions)
			{
				if (question.MetaData == QuestionFieldMeta.Name)
				{
					name = question.EnteredAnswer?.Value?.ToString();
				}
				if (question.MetaData == QuestionFieldMeta.Surname)
				{
					surname = question.EnteredAnswer?.Value?.ToString();
				}
			}
			return (name + " " + surname).Trim();
		}

		public int PublicId => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PublicId;

	    /// <summary>
	    /// An id of -1 means no offers section, giving null. The result is also null when the found
	    /// section is not a ParentSection, because of the as cast.
	    /// </summary>
	    public ParentSection OfferSection
	    {
	        get
	        {
	            var offersSectionId = BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.OffersSectionId;
	            if (offersSectionId == -1) return null;
	            return Section.GetSectionById(offersSectionId) as ParentSection;
	        }
	    }

	    public ParentSection PresentSection
	    {
	        get
	        {
                // Uses the same -1 convention and ParentSection cast as OfferSection.
                var presectsSectionId = BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PresentsSecionId;
                if (presectsSectionId == -1) return null;
                return Section.GetSectionById(presectsSectionId) as ParentSection;
	        }
	    }

	    public string LastSyncTimestamp
		{
			get
			{
				var timestamp = BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.LastSyncTimestamp;
				// Puts the date and the time into one string, separated by four spaces.
				return timestamp.ToString("dd.MM.yyyy") + "    " + timestamp.ToString("HH:mm:ss");
			}
		}

		public bool IsSubscribedToPush => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.SubscriptionToPush;

		public bool IsEulaChecked => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.IsEulaChecked;

		/// <summary>
		/// Returns 0 instead of throwing when no model is loaded.
		/// </summary>
		public int Points => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model == null ? 0 : BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.GetPointsAmount();

		public int StartPresentId => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.StartPresentId;

		public List<Language> Languages => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Languages;

		public List<District> Cities => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Districts;

		public SocialAccount FacebookAccount => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.FacebookAccount;

		public SocialAccount VkontakteAccount => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.VkontakteAccount;

		/// <summary>
		/// Always null, so callers never get a Twitter account from here.
		/// </summary>
		public SocialAccount TwitterAccount => null;

		public SocialAccount OdnoklassnikiAccount => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.OdnoklassnikiAccount;

		/// <summary>
		/// The button appears only for multi-city partners. IsOldMulticityFeature decides which
		/// list is checked: Cities in old mode, Districts otherwise. A checked list with zero or
		/// one entry hides the button, while a null list does not.
		/// </summary>
		public bool NeedToShowChangeCityButton
		{
			get
			{
				if (!BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.MultiCity)
					return false;
				if (BackendLibrary.Backend.EngineFolder.Engine.Instance.IsOldMulticityFeature && BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Cities != null && BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Cities.Count <= 1)
					return false;
				if (!BackendLibrary.Backend.EngineFolder.Engine.Instance.IsOldMulticityFeature && BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Districts != null && BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Districts.Count <= 1)
					return false;
				// MultiCity is necessarily true at this point, so this returns true.
				return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.MultiCity;
			}
		}

	    public bool NeedToShowChangeLanguageButton => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.MultiLanguage;

	    /// <summary>
	    /// Returns an empty string rather than null when partner info is missing, which
	    /// TextAboutApp's IsNullOrEmpty check treats as having no EULA.
	    /// </summary>
	    public string EulaText
        {
            get
            {
                if (Engine.Instance.Model.PartnerInfo != null)
                {
                    return Engine.Instance.Model.PartnerInfo.EulaText;
                }
                return "";
            }
        }

		public int PartnerId => Engine.Instance.PersistenceFields.PartnerId;

	    public string ServerUrl => Engine.Instance.PersistenceFields.ServerUrl;

	    /// <summary>
	    /// Returns the first section with a matching id; a missing id logs a warning and returns
	    /// null.
	    /// </summary>
	    public Section GetSection(int sectionId)
		{
		    var section = BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Sections.FirstOrDefault((s) => s.Id == sectionId);
			if (section == null)
			{
				LpLogger.LOG_W("No section " + sectionId + " in model");
				return null;
			}
		    return section;
		}

		public List<QuestionField> PersonalInfoQuestions
		{
			get
			{
				return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.GetSortedPersonalInfoQuestions();
			}
		}

		/// <summary>
		/// First adds the questions tied to this specific stage, then adds the Default-stage
		/// questions only if that stage's feature flag is on. For WhenShow.Default the first filter
		/// can match nothing, so only the default questions are returned. The final sort restores
		/// priority order across both groups.
		/// </summary>
		public List<QuestionField> GetPersonalInfoQuestions(WhenShow whenShow)
		{
			var fieldsToShow = new List<QuestionField>();
			fieldsToShow.AddRange(BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.GetSortedPersonalInfoQuestions().Where(question => question.WhenShow != WhenShow.Default && question.WhenShow == whenShow));

			if((whenShow == WhenShow.FirstLaunch && IsFeatureActive("enter-personal-info-at-first-launch"))
				|| (whenShow == WhenShow.SecondLaunch && IsFeatureActive("enter-personal-info-at-second-launch"))
                || (whenShow == WhenShow.AfterValidation && IsFeatureActive("enter-personal-info-after-validation"))
				|| (whenShow == WhenShow.Default))
			{
				fieldsToShow.AddRange(BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.GetSortedPersonalInfoQuestions().Where(question => question.WhenShow == WhenShow.Default));
			}
			fieldsToShow.Sort(Field.PriorityComparator);
			return fieldsToShow;
		}

		/// <summary>
		/// The lock guards only the read of SectionsToView; the returned list is used by the caller
		/// after the lock is released.
		/// </summary>
		public List<Section> Sections
		{
			get
			{
				lock (Model.Lock)
					return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.SectionsToView;
			}
		}

		public Section WindowsPhoneFixedSection => Section.GetSectionById(BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.WindowsPhoneFixedSectionId);

	    /// <summary>
	    /// Removes the fixed section and every section without cards. C# locks are re-entrant, so
	    /// taking Model.Lock here and again inside Sections does not deadlock.
	    /// </summary>
	    public List<Section> WindowsPhoneOtherSections
		{
			get
			{
				lock (Model.Lock)
				{
					var sections = Sections;
					sections.RemoveAll(section => section.Id == BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.WindowsPhoneFixedSectionId || section.Cards.Count == 0);
					return sections;
				}
			}
		}

		/// <summary>
		/// Sorts the model's list in place by card priority while holding the model lock.
		/// </summary>
		public List<GiftCertificateImage> GiftCertificateImages
		{
			get
			{
				lock (Model.Lock)
				{
					var giftCertificateImages = BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.GiftCertificateImages;
					giftCertificateImages.Sort(AbstractCard.PriorityComparator);
					return giftCertificateImages;
				}
			}
		}

		/// <summary>
		/// Sorts the model's list in place by item priority under the same lock.
		/// </summary>
		public List<GiftCertificateItem> GiftCertificateItems
		{
			get
			{
				lock (Model.Lock)
				{
					var giftCertificateItems = BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.GiftCertificateItems;
					giftCertificateItems.Sort(GiftCertificateItem.PriorityComparator);
					return giftCertificateItems;
				}
			}
		}

		public Menu Menu => BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Menu;

	    public List<MenuCard> MenuCartItems => Menu.GetCartItems();

	    /// <summary>
	    /// Delivery and pick-up menus each have their own form text; any other menu type gives an
	    /// empty string.
	    /// </summary>
	    public string DeliveryFormText
        {
            get
            {
                if (Engine.Instance.Model.Menu.Type == Menu.DeliveryType.Delivery)
                {
                    return Engine.Instance.Model.Menu.DeliveryFormText;
                }
                if (Engine.Instance.Model.Menu.Type == Menu.DeliveryType.PickUp)
                {
                    return Engine.Instance.Model.Menu.PickUpFormText;
                }
                return "";
            }
        }

        /// <summary>
        /// Follows the same type choice as DeliveryFormText, but returns null for other menu types,
        /// so callers must handle null.
        /// </summary>
        public List<QuestionField> DeliveryQuestions
        {
            get
            {
                if (Engine.Instance.Model.Menu.Type == Menu.DeliveryType.Delivery)
                {
                    return Engine.Instance.Model.Menu.DeliveryQuestions;
                }
                if (Engine.Instance.Model.Menu.Type == Menu.DeliveryType.PickUp)
                {
                    return Engine.Instance.Model.Menu.PickUpFormQuestions;
                }
                return null;
            }
        }

        public string DeliveryCartPanelText => Menu.TotalPriceInCurrency();

        /// <summary>
        /// The threshold is 5 for partner id 925 and 4 for every other partner.
        /// </summary>
        public int MinimalFeedbackAfterBCRatingWithoutComment => PartnerId == 925 ? 5 : 4;

        public Card GetCard(int id)
        {
            return Engine.Instance.Model.GetCard(id);
        }

        public MenuCategory GetMenuCategory(int id)
        {
            return MenuCategory.FindCategoryById(id);
        }

        public MenuCard GetMenuItem(int id)
		{
			return Menu.FindMenuItemById(id);
		}

		public bool IsFeatureActive(string feature)
		{
			return Engine.Instance.Model.IsFeatureActive(feature);
		}

		/// <summary>
		/// Stores the token, then schedules an immediate model save followed by a sync.
		/// </summary>
		public void SetDeviceToken(string deviceToken)
		{
			Engine.Instance.Model.DeviceToken = deviceToken;
			Engine.ScheduleSaveModelImmediately();
			Engine.ScheduleUberSync();
		}

		/// <summary>
		/// First checks device settings and shows the next queued message. Partner 1579 stops
		/// there. The digital-order hint is handled once: the flag is cleared whether the hint is
		/// shown or skipped because a section has a big slideshow. Only when no hint is pending
		/// does the method log the analytics event (if a digital-order engine exists) and queue the
		/// bonus card and first present hints. Any exception is logged instead of propagated.
		/// </summary>
		public void OnMainScreenOpened()
		{

			try
			{
                Frontend.CheckDeviceAutoStartSettings();
				Frontend.CheckGeofencePermission();
				Engine.Instance.MessageCenter.ShowNextMessage();

				if (Engine.Instance.PersistenceFields.PartnerId == 1579)
					return;

				if (NeedToShowDOHintOnMainScreen)
				{
					if (Sections.Any(arg => arg is ParentSection && (arg as ParentSection).IsBigSlideshowEnabled()))
					{
						NeedToShowDOHintOnMainScreen = false;
						return;
					}
					Frontend.ShowDOHintOnMainScreen();
					NeedToShowDOHintOnMainScreen = false;
					return;
				}

			    if (Instance.DOEngine != null)
			        Instance.AnalyticsClickedBackOnDOScreenAfterHint();

				Engine.Instance.MessageCenter.Add(new BonusCardHint(), true);
				Engine.Instance.MessageCenter.Add(new FirstPresentHint(), true);
			}
			catch (Exception ex)
			{
				LpLogger.LOG_E("OnMainScreenOpened: Can't do backend functions at main screen", ex);
			}
		}

		public void OnPresentScreenOpened(int cardId)
		{
			Engine.Instance.MessageCenter.Add(new GetPresentHint(cardId), true);
		}

		public void OnBonusCardSumInputScreenOpened()
		{
			Engine.Instance.MessageCenter.Add(new ValidateBonusCardHint(), true);
		}

		public void StartShowingExitPresentValidationHint()
		{
			Engine.Instance.MessageCenter.Add(new ExitPresentValidationHint(), true);
		}

		/// <summary>
		/// On valid answers, copies each answer into its field, then replaces any cached form with
		/// the same id. Removing before adding keeps at most one cached copy per id. It then saves,
		/// shows the loading indicator and schedules the submit task. On invalid answers it focuses
		/// the reported field, when there is one, and shows an error message.
		/// </summary>
		public void OnClickedNextButtonOnFormScreen(List<IFormProxy> answers, Form form)
		{
			IFormProxy incorrectProxy;
			if (LpBackendUtils.CheckAllFormAnswersCorrect(answers, out incorrectProxy))
			{
				// copy entered answers to the fields
				foreach (var proxy in answers)
				{
					var enteredAnswer = proxy.GetAnswer();
					proxy.GetField().EnteredAnswer = enteredAnswer;
				}
				Engine.Instance.Model.Forms.RemoveAll(cachedForm => cachedForm.Id == form.Id);
				Engine.Instance.Model.Forms.Add(form);
				Engine.ScheduleSaveModelImmediately();

				Frontend.ShowLoadingIndicator(form.FormProcessingText, ApplicationScreenType.Default);

				Engine.ScheduleTaskImmediately(new SumbitFormTask(form));
			}
			else
			{
				if (incorrectProxy != null)
					incorrectProxy.SetFocusToAnswer();
				MessagesConstructor.CreateOkMessage(I18N.PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO);
			}
		}

	    /// <summary>
	    /// The button press is recorded before validation, so invalid attempts are logged too. With
	    /// no answer proxies but a question given, that question's current answer is saved instead.
	    /// Any exception is logged rather than thrown.
	    /// </summary>
	    public void OnClickedNextButtonOnPersonalInfoScreen(List<IFormProxy> answers, bool canGoBack, QuestionField question = null)
		{
			try
			{
				var analytics = BackendLibrary.Backend.EngineFolder.Engine.Instance.Analytics;
				const ApplicationScreenType screenType = ApplicationScreenType.PersonalInfoScreen;
                var buttonKeyString = I18N.GetKeyByValue(I18N.NEXT);
                var buttonOptions = new[] { new AnalyticsOption(AnalyticsOption.ButtonText, I18N.NEXT) };
				analytics.BUTTON_PRESSED(screenType, buttonKeyString, buttonOptions);

			    if (LpBackendUtils.CheckAllAnswersCorrect(answers))
			    {
			        var enteredAnswers = answers.Select(questionProxy => questionProxy.GetAnswer()).ToList();
			        if (answers.Count == 0 && question != null)
			            enteredAnswers.Add(question.EnteredAnswer);
			        LpBackendUtils.SavePersonalInfoAndShowMainScreen(enteredAnswers, canGoBack);
                }
				else
				{

					// focus first incorrect answer
					LpBackendUtils.GetFirstIncorrectAnswer(answers, Engine.Instance.Model.PartnerInfo.Questions).SetFocusToAnswer();
					MessagesConstructor.CreateOkMessage(I18N.PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO);
				}
			}
			catch (Exception ex)
			{
				LpLogger.LOG_E("OnClickedNextButtonOnPersonalInfoScreen error", ex);
			}
		}

		/// <summary>
		/// Records the button press in analytics before opening the info screen.
		/// </summary>
		public void OnClickedInfoButtonOnMainScreen()
		{
			var analytics = BackendLibrary.Backend.EngineFolder.Engine.Instance.Analytics;
		    const ApplicationScreenType screenType = ApplicationScreenType.MainScreen;
            var buttonKeyString = I18N.GetKeyByValue(I18N.INFO);
            var buttonOptions = new[] { new AnalyticsOption(AnalyticsOption.ButtonText, I18N.INFO) };
			analytics.BUTTON_PRESSED(screenType, buttonKeyString, buttonOptions);

			Frontend.ShowInfoScreen();
		}

		/// <summary>
		/// Sets both the new subscription value and the changed flag, then saves the model and
		/// queues a sync task immediately.
		/// </summary>
		public void OnClickedChangePushSubscriptionStatusButtonOnInfoScreen(bool wantToBeSubscribed)
		{
		    var analytics = BackendLibrary.Backend.EngineFolder.Engine.Instance.Analytics;
		    const ApplicationScreenType screenType = ApplicationScreenType.InfoScreen;
		    var buttonKeyString = I18N.GetKeyByValue(I18N.WISH_TO_SUBSCRIBE_TO_PUSH);
		    var buttonOptions = new[] { new AnalyticsOption(AnalyticsOption.ButtonText, I18N.WISH_TO_SUBSCRIBE_TO_PUSH) };
			analytics.BUTTON_PRESSED(screenType, buttonKeyString, buttonOptions);

		    var model = Engine.Instance.Model;
			model.SubscriptionToPush = wantToBeSubscribed;
		    model.IsSubscriptionToPushChanged = true;
		    Engine.ScheduleSaveModelImmediately();
			Engine.ScheduleTaskImmediately(new SyncTask(false, null));
		}

        /// <summary>
        /// Static guard used by the Instance getter to prevent the emergency restart from starting
        /// again while one is already running.
        /// </summary>
        public static bool AndroidFlagBackendAlreadyRestarted;

        private bool _eulaTextAgreeChecked;
        private bool _needToAskAboutApp;

        private long LastDeliveryIsNotAvailableMessageTimestamp = 0;

	    /// <summary>
	    /// Static, so it is shared by every instance; OnMainScreenOpened reads it and clears it
	    /// after handling the hint once.
	    /// </summary>
	    private static bool NeedToShowDOHintOnMainScreen;

	    public static int PresentIdThatWeWantToGetInDigitalOrder;
	    public static bool OnlyDissmissDOHint;
	    public static bool ClickedOnDOCardOnHint;
	}
}
