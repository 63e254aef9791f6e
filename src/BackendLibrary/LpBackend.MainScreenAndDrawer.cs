/*
 * Part of the LpBackend partial class that connects user-interface events to the engine, model and
 * frontend for the main screen, section and menu screens, delivery categories, the restore-points
 * dialog and the navigation drawer. Getter methods read Engine.Instance.Model and build ordered
 * lists of IMainScreenElement for the frontend to render. Click handlers check their input, then
 * do one of three things: show a message through MessagesConstructor, navigate through Frontend,
 * or schedule an engine task, often after showing a loading indicator. Image loading is pushed
 * ahead with high-priority engine schedules whenever a screen with pictures is opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.OS;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using BackendLibrary.UtilsFolder;
using TorriDor;
using BackendLibrary.UserInterface;

namespace BackendLibrary {

    public partial class LpBackend {

        #region Public fields

        #region Backend

        public bool IsBlackBerry() {
            // Both conditions must hold: the OS name must contain "blackberry" in any letter case,
            // and the Android SDK level must be below M (API 23). A BlackBerry device on API 23 or
            // later returns false.
            return PlatformConfiguration.OSName.ToLower().Contains("blackberry") && Build.VERSION.SdkInt < BuildVersionCodes.M;
        }

        #region PersonalInfoScreen

        /// <summary>
        /// Only Email and Phone subtypes act; any other subtype falls through the switch and shows
        /// nothing.
        /// </summary>
        public void OnClickedForgetButtonOnRestorePointsScreen(QuestionField question, bool notRememeberButtonShowsTechsupportScreen) {
            switch (question.Subtype) {
                case ControlSubtype.Email:
                    MessagesConstructor.CreateRestoreTechsupportMessage(I18N.MOVE_POINTS_BY_TECHSUPPORT2);
                    break;
                case ControlSubtype.Phone:
                    // When the flag is false, the first personal-info question with the Email
                    // subtype is offered as the restore route. The techsupport message is the
                    // fallback only when no such question exists.
                    if (notRememeberButtonShowsTechsupportScreen) {
                        MessagesConstructor.CreateRestoreTechsupportMessage(I18N.MOVE_POINTS_BY_TECHSUPPORT2);
                    } else {
                        foreach (var emailQuestion in PersonalInfoQuestions.Where(q => q.Subtype == ControlSubtype.Email)) {
                            MessagesConstructor.ShowRestoreAccountEmailMessage(emailQuestion, I18N.MOVE_POINTS_BY_EMAIL, false);
                            // The return inside the loop means only the first matching email
                            // question is shown and the fallback below is skipped.
                            return;
                        }
                        MessagesConstructor.CreateRestoreTechsupportMessage(I18N.MOVE_POINTS_BY_TECHSUPPORT2);
                    }
                    break;
            }
        }

        public void OnClickedContinueButtonOnRestorePointsScreen(QuestionField question, string answer) {
            // The answer is checked as an email even when the question is the phone one.
            if (!RegularExpressions.IsEmailCorrect(answer)) {
                MessagesConstructor.CreateOkMessage(I18N.PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO);
                return;
            }
            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            // The same answer is passed as the second task argument for a phone question and as
            // the first for any other. The unused slot gets null, and the last argument is always
            // false here.
            if (question.Subtype == ControlSubtype.Phone) {
                Engine.ScheduleTaskImmediately(new RestorePointsTask(null, answer, false));
            } else {
                Engine.ScheduleTaskImmediately(new RestorePointsTask(answer, null, false));
            }
        }

        #endregion
        #region SyveTor Model

        #region Card StatusLine

        /// <summary>
        /// Passing an empty string fills the {0} placeholder with nothing, leaving only the
        /// surrounding currency text. For example, a format of "{0} pts" yields " pts".
        /// </summary>
        public string CurrencyString => string.Format(Engine.Instance.Model.PartnerInfo.CurrencyFormat, "");

        #endregion

        #region ReorderSection

        /// <summary>
        /// Fallback chain: the partner's outlet list, then the outlets of the first PosOnMapCard,
        /// then a new empty list, so callers never receive null.
        /// </summary>
        public List<Outlet> Outlets => Engine.Instance.Model.PartnerInfo.Outlets ?? PosOnMapCard?.Outlets ?? new List<Outlet>();

        public List<PartnerContact> PartnerContacts => Engine.Instance.Model.PartnerInfo.PartnerContacts ?? new List<PartnerContact>();

        public Phone PartnerPhone => Engine.Instance.Model.PartnerInfo.PartnerPhone;

        public Site PartnerSite => Engine.Instance.Model.PartnerInfo.PartnerSite;

        #endregion

        #region OpenUrl card

        /// <summary>
        /// Returns "" rather than null when the model, the partner info or the name itself is null.
        /// </summary>
        public string ApplicationName =>
            Engine.Instance.Model != null && Engine.Instance.Model.PartnerInfo != null ?
                Engine.Instance.Model.PartnerInfo.ApplicationName ?? "" :
                "";

        /// <summary>
        /// The checks run in a fixed order and the first match wins. The network check comes first,
        /// so even mailto links need a normal connection. Then come email, payment URLs, lpform
        /// links, non-http rejection, and finally social versus ordinary web links. Any exception,
        /// including a null model during the payment check, shows the internet-required message and
        /// is logged.
        /// </summary>
        public void OpenUrl(string url, bool openInFullBrowser, bool isSecured = false, string id = null) {
            try {
                if (Engine.NetworkState != NetworkState.NormalConnection) {
                    MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                    return;
                }
                if (string.IsNullOrEmpty(url)) {
                    return;
                }
                if (url.StartsWith("mailto:") || RegularExpressions.IsEmailCorrect(url)) {
                    url = url.Replace("mailto:", "");
                    LpLogger.LOG_I("Email link detected");
                    SendEmail(url, "", "");
                    return;
                }
                // Matches payment register or pay URLs whose login parameter equals the current
                // client id. A token task runs immediately and a sync task is queued after it.
                if (url.Contains("/payment/register?login=" + Engine.Instance.Model.ClientId) || url.Contains("/payment/pay?login=" + Engine.Instance.Model.ClientId)) {
                    LpLogger.LOG_I("Best2Pay was detected");
                    Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                    Engine.ScheduleTaskImmediately(new GetBest2PayTokenTask(url, openInFullBrowser));
                    Engine.ScheduleTask(new SyncTask());
                    return;
                }
                if (url.StartsWith("lpform")) {
                    LpBackendUtils.OpenForm(url);
                    return;
                }
                // Everything not caught above and not starting with "http" (which also covers
                // https) is refused with a message and an error log.
                if (!url.StartsWith("http")) {
                    MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                    LpLogger.LOG_E("Can't open url whitch is not start with http(s): " + url);
                    return;
                }
                // The four listed hosts go to the social-link opener together with the id. All
                // other http(s) URLs open as plain links.
                if (IsCorrectWebLink(url, new string[] { "facebook\\.com", "instagram\\.com", "vk\\.com", "twitter\\.com" })) {
                    Frontend.OpenSocialLink(url, openInFullBrowser, id);
                } else {
                    Frontend.OpenUrl(url, openInFullBrowser);
                }
            } catch (Exception ex) {
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                LpLogger.LOG_E("Can't open url: " + ex.Message, ex);
            }
        }

        public static bool IsCorrectWebLink(string url, params string[] supportSocials) {
            string pattern = $"^(http\\:\\/\\/|https\\:\\/\\/)(www\\.)?({String.Join("|", supportSocials)})+($|\\/)";
            return Regex.IsMatch(url, pattern);
        }

        #endregion

        #region Actions

        public void OnClickedAddToCartButtonOnMenuItemScreen(MenuCard menuItem) {
            // Adds exactly one unit of this item to the cart before the add/remove control is
            // shown.
            ApplyItemCountToCart(menuItem.Id, 1);
            Frontend.ShowDeliveryAddRemoveControl();
        }

        public void OnValidationScreenOpened() {
            Engine.IsOnValidationScreen = true;
        }

        /// <summary>
        /// This function is called when validation screen is closed
        /// (or ticket screen or unfamiliar bonus screen).
        /// </summary>
        public void OnValidationScreenClosed(AbstractCard card) {
            // The flag is cleared first, whatever the card type. A loyalty card also loses the
            // digital code kept for its current QR code, and a Present may trigger the
            // rate-the-app prompt.
            Engine.IsOnValidationScreen = false;
            if (card is LoyaltyCard) {
                (card as LoyaltyCard).DigitalCodeForCurrentQrCode = null;
            }
            if (card is Present) {
                AskToRateApplicationOnMarketIfNeeded(card.Id);
            }
        }

        #endregion

        #endregion
        #region Main Screen

        /// <summary>
        /// Return cards with inner elements (OPEN URL card with inner images)
        /// in right order for UserInterface
        /// </summary>
        public List<IMainScreenElement> GetMainScreenCards() {
            // The lock keeps the model from changing while the list is assembled, and
            // SortedSections is copied so iteration runs over a snapshot. The result order is:
            // header element, feedback card, delivery orders, then sections with their cards or
            // slideshows.
            lock (Model.Lock) {
                if (Engine.Instance.Model == null || Engine.Instance.Model.SortedSections == null) {
                    return new List<IMainScreenElement>();
                }
                List<Section> sections = new List<Section>(Engine.Instance.Model.SortedSections);
                var list = new List<IMainScreenElement>();

                // The feedback card is added only while the current message reports NeedToShow.
                if (Engine.Instance.Model.CurrentFeedbackMessage != null && Engine.Instance.Model.CurrentFeedbackMessage.NeedToShow()) {
                    list.Add(new FeedbackMessageCard(Engine.Instance.Model.CurrentFeedbackMessage.CurrentRating));
                }
                if (DOEngine != null) {
                    // The sort is applied to DOEngine.Orders itself, so the engine's list keeps
                    // the priority order afterwards. Orders with a blank PosId are left out.
                    DOEngine.Orders.Sort(DOPaidOrder.PriorityComparator);
                    foreach (DOPaidOrder order in DOEngine.Orders) {
                        if (!string.IsNullOrWhiteSpace(order.PosId)) {
                            list.Add(order);
                        }
                    }
                }

                SectionBigSlideshowElement bigSlideshow = null;
                // A ParentSection with the big slideshow enabled is not listed in place. If
                // several have it, the last one wins. Other sections are listed, followed by a
                // small slideshow element or at most CardsCountToShow of their cards; non-parent
                // sections add no cards. Example: sections A (big), B (small) and C (3 of 5 cards)
                // give [Big(A), B, Small(B), C, c1, c2, c3].
                foreach (var section in sections) {
                    if (section is ParentSection && (section as ParentSection).IsBigSlideshowEnabled()) {
                        bigSlideshow = new SectionBigSlideshowElement(section as ParentSection);
                    } else {
                        list.Add(section);

                        if (section is ParentSection) {
                            if ((section as ParentSection).IsSmallSlideshowEnabled()) {
                                list.Add(new SectionSmallSlideshowElement(section as ParentSection));
                            } else {
                                list.AddRange(section.Cards.Take((section as ParentSection).CardsCountToShow));
                            }
                        }
                    }
                }

                // Index 0 always holds either the big slideshow or the default main-screen image,
                // ahead of the feedback card and orders.
                if (bigSlideshow != null) {
                    list.Insert(0, bigSlideshow);
                } else {
                    list.Insert(0, new MainScreenImageElement());
                }

                return list;
            }
        }

        public void OnClickedMoreButtonOnMainScreenSectionAndroid(int sectionId) {
            Section section = GetSection(sectionId);
            if (section == null) {
                LpLogger.LOG_E("On clicked MoreButton on section " + sectionId + " but cant find section in model");
                return;
            }
            // LastObjectId is recorded before navigation, and preview images for this section are
            // queued at high priority once the screen is shown.
            LastObjectId = sectionId;
            Frontend.ShowMainScreenFullSectionAndroid(section);
            Engine.ScheduleHighPriorityLoadAbstractSectionPreviewImages(section);
        }

        public async System.Threading.Tasks.Task<LPImage> LoadImageForMessage(int cardId) {
            Card card = GetCard(cardId);
            if (card == null) {
                return null;
            }
            // An already loaded preview returns at once without starting a task.
            if (card.PreviewImage.IsLoaded()) {
                return card.PreviewImage;
            }
            // The cache load runs on a thread-pool thread. The result is null if the image is
            // still not loaded afterwards, for example when it is not in the cache.
            await System.Threading.Tasks.Task.Run(() => new LoadImagesFromCacheTask(card.PreviewImage).DoTaskAndCatchExceptions());
            return card.PreviewImage.IsLoaded() ? card.PreviewImage : null;
        }

        #endregion
        #region Section full screen

        /// <summary>
        /// Return cards with sections and inner elements (OPEN URL card with inner images)
        /// in right order for UserInterface
        /// </summary>
        public List<IMainScreenElement> GetFullSectionScreenCards(int sectionId) {
            if (Engine.Instance.Model == null || Engine.Instance.Model.SortedSections == null) {
                return new List<IMainScreenElement>();
            }
            // Unlike the main-screen list, this lookup runs without taking the model lock.
            Section section = Engine.Instance.Model.SortedSections.FirstOrDefault(s => s.Id == sectionId);
            // An unknown section id sends the user back to the main screen and returns an empty
            // list.
            if (section == null) {
                Frontend.ShowMainScreen();
                return new List<IMainScreenElement>();
            }
            List<IMainScreenElement> list = new List<IMainScreenElement>();
            // When the feature shows section names on the navigation bar, the section header
            // element is left out so the title is not shown twice.
            if (!IsFeatureActive("show-section-names-on-navigation-bar")) {
                list.Add(section);
            }
            if (!string.IsNullOrWhiteSpace(section.Description)) {
                list.Add(new SimpleTextElement(section.Description));
            }
            list.AddRange(section.Cards);
            return list;
        }

        #endregion
        #region Menu screen

        public List<IMainScreenElement> GetMenuItemsCards(int categoryId) {
            if (Engine.Instance.Model == null || Engine.Instance.Model.Menu == null) {
                return new List<IMainScreenElement>();
            }
            // An unknown category id returns an empty list without navigating anywhere, unlike the
            // section screen.
            MenuCategory category = Engine.Instance.Model.Menu.SortedCategories.FirstOrDefault(cat => cat.Id == categoryId);
            if (category == null) {
                return new List<IMainScreenElement>();
            }
            List<IMainScreenElement> list = new List<IMainScreenElement>();
            if (!IsFeatureActive("show-section-names-on-navigation-bar")) {
                list.Add(category);
            }
            if (!string.IsNullOrWhiteSpace(category.Description)) {
                list.Add(new SimpleTextElement(category.Description));
            }
            list.AddRange(category.Cards);
            return list;
        }

        public List<IMainScreenElement> GetMenuCategoriesCards() {
            if (Engine.Instance.Model == null || Engine.Instance.Model.Menu == null || Engine.Instance.Model.Menu.SortedCategories == null) {
                return new List<IMainScreenElement>();
            }
            var c = Engine.Instance.Model.Menu.SortedCategories;
            List<IMainScreenElement> list = new List<IMainScreenElement>();
            // The menu header element needs both a non-empty Header and the navigation-bar feature
            // to be off. Blank screen text adds no text element.
            if (!string.IsNullOrEmpty(Engine.Instance.Model.Menu.Header) && !IsFeatureActive("show-section-names-on-navigation-bar")) {
                list.Add(Engine.Instance.Model.Menu);
            }
            if (!string.IsNullOrWhiteSpace(Engine.Instance.Model.Menu.MenuScreenText)) {
                list.Add(new SimpleTextElement(Engine.Instance.Model.Menu.MenuScreenText));
            }
            list.AddRange(c);
            return list;
        }

        #endregion

        #region Feedback

        public void OnClickedLateButtonOnFeedbackMessage(int currentRating, int ccid, FeedbackType type, string text, int orderId, int selectedOutletId) {
            // The current feedback message is replaced by a new one built from the arguments, with
            // 0 as its first value. The main screen is then refreshed with false.
            Engine.Instance.Model.CurrentFeedbackMessage = new FeedbackMessage(0, ccid, type, text, orderId, selectedOutletId);
            Frontend.UpdateMainScreen(false);
        }

        #endregion

        #region DO

        public void OnClickedDOCategory(int categoryId) {
            // An unknown id is logged and ignored.
            DOCategory category = DOEngine.Categories.FirstOrDefault(arg => arg.Id == categoryId);
            if (category == null) {
                LpLogger.LOG_E($"can't find category by id: {categoryId}");
                return;
            }
            // A parent category with two or more subcategories opens as a DO main screen. Anything
            // else, including a parent with a single subcategory, opens the category screen
            // directly.
            if (category.IsParentCategory() && category.SubCategories.Count() > 1) {
                Frontend.ShowDOMainScreen(categoryId);
            } else {
                Frontend.ShowDOCategoryScreen(category);
                // The presents category triggers loading of all preview images. Other categories
                // sort their positions and queue high-priority loading only for images that exist
                // and are not yet loaded.
                if (categoryId == DOEngine.PresentsCategoryId) {
                    Engine.ScheduleHighPriorityLoadAllPreviewImages();
                } else {
                    var menuPositions = category.PositionsWithSubCategories;
                    menuPositions.Sort(DOCategory.PriorityComparatorMenuPositions);
                    Engine.ScheduleHighPriorityLoadLpImages(menuPositions.Where(mp => (mp.Image != null) && (mp.Image.IsLoaded() == false)).Select(mp => mp.Image).ToList());
                }
            }
        }

        #endregion

        #region Sidebar

        #region Outlet

        /// <summary>
        /// Returns the first card of this type in AllCards, or null when there is none.
        /// </summary>
        public PosOnMapCard PosOnMapCard => Engine.Instance.Model.AllCards.FirstOrDefault(card => card is PosOnMapCard) as PosOnMapCard;

        #endregion

        #region Invite Friend

        public void OnClickedInviteFriendOnNavigationDrawer() {
            // Opens the first InviteFriendCard the same way as a main-screen click. With no such
            // card nothing happens.
            foreach (InviteFriendCard card in Engine.Instance.Model.AllCards.OfType<InviteFriendCard>()) {
                OnClickedCardOnMainScreen(card.Id);
                return;
            }
        }

        #endregion

        public void OnClickedInviteButtonOnInviteFriendFirstcreen(InviteFriendCard card) {
            // Sharing is blocked until a promo code exists. The getter returns "" for a missing
            // code, so the blank check covers that case.
            if (string.IsNullOrWhiteSpace(InviteFriendPromoCode)) {
                LpLogger.LOG_W("No promo-code yet");
                MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                return;
            }
            Engine.Instance.Analytics.BUTTON_PRESSED(ApplicationScreenType.InviteFriendSecondScreen, "IXTENIX_SHARE_TO_FRIEND_BUTTON", new Backend.Blackbox.AnalyticsOption(Backend.Blackbox.AnalyticsOption.CardId, card.Id));
            // The analytics event is recorded before the second screen opens with the card's QR
            // code link.
            Frontend.ShowInviteFriendSecondScreen(card, card.QrCodeLink);
        }

        public string InviteFriendPromoCode =>
            Engine.Instance.Model.InviteFriendPromoCode == null ?
                "" :
                Engine.Instance.Model.InviteFriendPromoCode.Code.ToString();

        #region Navigation drawer

        public IList<SidebarItem> GetSidebarItems() {
            List<SidebarItem> items = new List<SidebarItem>();
            // The items are built fresh on each call, in display order. Main, About us and
            // Techsupport always appear; the others depend on feature flags, cards or the build
            // configuration.
            items.Add(new SidebarItem(I18N.NAVIGATION_MAIN, "D", SidebarMenuItemType.Main, () => Frontend.ShowMainScreen()));
            items.Add(new SidebarItem(I18N.NAVIGATION_ABOUT_US, "H", SidebarMenuItemType.AboutAs, () => Frontend.ShowInfoScreen()));
            if (NeedToShowNavigationDrawerInviteFriend()) {
                items.Add(new SidebarItem(I18N.NAVIGATION_SHARE_WITH_FRIEND, "G", SidebarMenuItemType.ShareWithFriend, () => {
                    Analytics.SIDEBAR_ITEM_SELECTED(I18N.GetKeyByValue(I18N.NAVIGATION_SHARE_WITH_FRIEND));
                    OnClickedInviteFriendOnNavigationDrawer();
                }));
            }
            if (IsFeatureActive("show-pis-on-info-screen")) {
                items.Add(new SidebarItem(I18N.NAVIGATION_USER_INFO, "[", SidebarMenuItemType.UserProfile, () => Frontend.ShowUserProfileScreen()));
            }
            if (NeedToShowNavigationDrawerShowMenu()) {
                // The show-menu card is looked up again at click time through GetShowMenuCard, for
                // both the analytics text and the id.
                items.Add(new SidebarItem(GetShowMenuCard().PreviewText, "s", SidebarMenuItemType.ShowMenu, () => {
                    Analytics.SIDEBAR_ITEM_SELECTED(GetShowMenuCard().PreviewText);
                    OnClickedCardOnMainScreen(GetShowMenuCard().Id);
                }));
            }
            if (NeedToShowNavigationDrawerSplitOrder()) {
                // The split-order card's text and id are captured when the list is built, so a
                // click uses those values even if the card changes later.
                var card = GetSplitOrderCard();
                string text = card.PreviewText;
                int cardId = card.Id;
                items.Add(new SidebarItem(text, "q", SidebarMenuItemType.SplitOrder, () => {
                    Analytics.SIDEBAR_ITEM_SELECTED(text);
                    OnClickedCardOnMainScreen(cardId);
                }));
            }
            if (NeedToShowNavigationDrawerSettings()) {
                items.Add(new SidebarItem(I18N.NAVIGATION_SETTINGS, "F", SidebarMenuItemType.Settings, () => {
                    Analytics.SIDEBAR_ITEM_SELECTED(I18N.GetKeyByValue(I18N.NAVIGATION_SETTINGS));
                    OnClickedSettingOnNavigationDrawer();
                }));
            }
            items.Add(new SidebarItem(I18N.NAVIGATION_TECHSUPPORT, "E", SidebarMenuItemType.Techsupport, () => {
                Analytics.SIDEBAR_ITEM_SELECTED(I18N.GetKeyByValue(I18N.NAVIGATION_TECHSUPPORT));
                OnClickedTechsupportOnNavigationDrawer();
            }));
            // The Debug item is added only in debug configurations.
            if (PlatformConfiguration.IsDebugConfiguration) {
                items.Add(new SidebarItem("Debug", "p", SidebarMenuItemType.Debug, () => Frontend.ShowDebugScreen()));
            }
            return items;
        }

        #region Setting

        public void OnClickedSettingOnNavigationDrawer() {
            Frontend.ShowSettingsScreen();
        }

        #endregion
        #region Techsupport

        public void OnClickedTechsupportOnNavigationDrawer() {
            // Only NoInternetConnection falls back to the offline techsupport screen. Any other
            // network state tries the online task behind a loading indicator.
            if (IsFeatureActive("online-techsupport")) {
                if (BackendLibrary.Backend.EngineFolder.Engine.NetworkState == NetworkState.NoInternetConnection) {
                    Frontend.ShowTechsupportScreen();
                    return;
                }
                Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                Engine.ScheduleTaskImmediately(new OpenOnlineTechsupportTask());
                return;
            }
            // Reached when online techsupport is not an active feature.
            Frontend.ShowTechsupportScreen();
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion
    }
}
