/*
 * Hosts several dialog fragments and helpers: a WebView dialog for social posting, liking,
 * following and plain URLs, JavaScript bridge objects that receive page HTML, two message dialogs,
 * a slideshow pager adapter and a time picker dialog. In WebViewDialogFragment, a NewInstance
 * factory packs its inputs into the Arguments bundle and OnCreate unpacks them into fields.
 * OnCreateView builds the toolbar and a MyWebViewClient, OnStart loads the first page or hands
 * over to the client's token handlers, and OnDismiss reads the client's flags to start a follow-up
 * check. The bridge objects are registered on the WebView under the name HTMLOUT, and their
 * Println method receives HTML as a string.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.SocialNetworks.Facebook;
using BackendLibrary.SocialNetworks.Odnoklassniki;
using BackendLibrary.SocialNetworks.Vkontakte;
using Utils;
using TorriDor.Modules.SocialNetworks.Instagram;
using Android.Content;
using System.Text.RegularExpressions;
using Android.App;
using TorriDor;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Graphics;
using BackendLibrary.Utils.i18n;
using BackendLibrary.SocialNetworks;

namespace Frontend.Fragments
{
    /// <summary>
    /// Full-screen or embedded WebView whose behaviour is chosen by ActionType. OnCreateView must
    /// run before OnStart and OnDismiss, because both of them use _webView and _webViewClient,
    /// which OnCreateView assigns.
    /// </summary>
    public class WebViewDialogFragment : SafeDialogFragment
    {
        /// <summary>
        /// Travels through the Bundle as its integer value under DIALOG_ID_BUTTON and is cast back
        /// in OnCreate, so the member order fixes which action a stored number means.
        /// </summary>
        public enum ActionType
        {
            VkPost,
            FbPost,
            TwPost,
            OkPost,
            TripAdvPost,
            FbLike,
            VkLike,
            ShowUrl,
            ActionFinished,
            FollowInstagram
        }

        /// <summary>
        /// Copied from Arguments in OnCreate. A key that a factory did not write reads as null for
        /// strings, 0 for ints and false for the bool.
        /// </summary>
        private ActionType _actionType;
        private string _url;
        private string _message;
        private string _groupId;
        int _cardId;
        WebView _webView;
        /// <summary>
        /// Created per action in OnCreateView and shared with OnStart (JavaScript interfaces, token
        /// handlers) and OnDismiss (follow-up check flags).
        /// </summary>
        MyWebViewClient _webViewClient;
        bool _isSecured;

        /// <summary>
        /// Stores only the action and the card id, so _url, _message and _groupId read back as null
        /// and _isSecured as false.
        /// </summary>
        public static WebViewDialogFragment NewInstance(ActionType type, InviteFriendCard card)
        {
            var frag = new WebViewDialogFragment();
            var args = new Bundle();
            args.PutInt("DIALOG_ID_BUTTON", (int)type);
            args.PutInt("CARD_ID", card.Id);
            frag.Arguments = args;
            return frag;
        }

        /// <summary>
        /// Writes an empty group id and no card id, so _cardId reads 0. This is the only factory
        /// that can set IS_SECURED, which makes OnDismiss schedule a sync.
        /// </summary>
        public static WebViewDialogFragment NewInstance(ActionType type, string url, string message, bool isSecured)
        {
            var frag = new WebViewDialogFragment();
            var args = new Bundle();
            args.PutInt("DIALOG_ID_BUTTON", (int)type);
            args.PutString("SOCIAL_POST_URL", url);
            args.PutString("SOCIAL_POST_MESSAGE", message);
            args.PutString("SOCIAL_POST_GROUP_ID", "");
            args.PutBoolean("IS_SECURED", isSecured);
            frag.Arguments = args;
            return frag;
        }

        /// <summary>
        /// For actions that need a URL and a card but no message. _message and _groupId read back
        /// as null.
        /// </summary>
        public static WebViewDialogFragment NewInstance(ActionType type, string url, int cardID)
        {
            var frag = new WebViewDialogFragment();
            var args = new Bundle();
            args.PutInt("DIALOG_ID_BUTTON", (int)type);
            args.PutString("SOCIAL_POST_URL", url);
            args.PutInt("CARD_ID", cardID);
            frag.Arguments = args;
            return frag;
        }

        /// <summary>
        /// Supplies everything that OnDismiss passes to the Facebook and Vkontakte join checks:
        /// group id, message and card id.
        /// </summary>
        public static WebViewDialogFragment NewInstance(ActionType type, string url, string message, string groupId, int cardId)
        {
            var frag = new WebViewDialogFragment();
            var args = new Bundle();
            args.PutInt("DIALOG_ID_BUTTON", (int)type);
            args.PutString("SOCIAL_POST_URL", url);
            args.PutString("SOCIAL_POST_MESSAGE", message);
            args.PutString("SOCIAL_POST_GROUP_ID", groupId);
            args.PutInt("CARD_ID", cardId);
            frag.Arguments = args;
            return frag;
        }

        /// <summary>
        /// The full-screen, frameless style is applied only when the fragment is shown as a dialog,
        /// and it must be set in OnCreate, before the dialog is built.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ShowsDialog)
            {
                SetStyle((int)DialogFragmentStyle.NoFrame, Resource.Style.FullScreenDialogStyle);
            }
            // Restores the action from its stored integer. The cast fails silently into an
            // undefined enum value if the number does not match a member.
            _actionType = (ActionType)Arguments.GetInt("DIALOG_ID_BUTTON");
            _url = Arguments.GetString("SOCIAL_POST_URL");
            _message = Arguments.GetString("SOCIAL_POST_MESSAGE");
            _groupId = Arguments.GetString("SOCIAL_POST_GROUP_ID");
            _cardId = Arguments.GetInt("CARD_ID");
            _isSecured = Arguments.GetBoolean("IS_SECURED");
        }

        /// <summary>
        /// Resumes the WebView's timers and scripts together with the fragment. The null check
        /// covers a resume before OnCreateView has assigned _webView, and the SDK check limits the
        /// call to releases newer than Gingerbread MR1.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (Build.VERSION.SdkInt > BuildVersionCodes.GingerbreadMr1 && _webView != null)
            {
                _webView.OnResume();
            }
        }

        /// <summary>
        /// Mirror of OnResume: the WebView pauses whenever the fragment pauses, so background pages
        /// stop work while the dialog is hidden.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            if (Build.VERSION.SdkInt > BuildVersionCodes.GingerbreadMr1 && _webView != null)
            {
                _webView.OnPause();
            }
        }

        /// <summary>
        /// Builds the toolbar and the WebView and picks the client for the action. No page is
        /// loaded here; that happens in OnStart.
        /// </summary>
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.web_view_dialog_layout, null);

            var toolbar = view.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.ToolBar);

            // The stock back arrow is tinted grey with SrcIn, so only the icon's opaque pixels
            // take the toolbar colour.
            var backWardDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ic_arrow_back_black_24dp);
            var arrowColor = new Color(ContextCompat.GetColor(Context, Resource.Color.toolbar_gray));
            backWardDrawable.SetColorFilter(arrowColor, PorterDuff.Mode.SrcIn);
            toolbar.NavigationIcon = backWardDrawable;
            toolbar.SetNavigationOnClickListener(new WebViewDialognavigationOnClickListener(this));
            _webView = view.FindViewById<WebView>(Resource.Id.webv);
            // JavaScript starts enabled for every action. OnStart turns it off again only for
            // FbPost.
            _webView.Settings.JavaScriptEnabled = true;

            // For the four social post actions the card is cast with `as` to InviteFriendCard, so
            // _cardId must name such a card, or the member access throws. The other actions only
            // pass the id on.
            var card = BackendLibrary.LpBackend.Instance.GetCard(_cardId);
            // The post actions feed the client the card's wall text and LpLink. TripAdvPost,
            // FbLike, VkLike, ShowUrl, FollowInstagram and ActionFinished feed it the message and
            // URL from the arguments instead.
            switch (_actionType)
            {
                case ActionType.VkPost:
                    _webViewClient = new MyWebViewClient(_actionType,
                        ((card as InviteFriendCard).GetWallText(SocialAccount.SocialNetworkType.Vkontakte)), (card as InviteFriendCard).LpLink, view, Dialog, _cardId);
                    break;
                case ActionType.FbPost:
                    _webViewClient = new MyWebViewClient(_actionType,
                        ((card as InviteFriendCard).GetWallText(SocialAccount.SocialNetworkType.Vkontakte)), (card as InviteFriendCard).LpLink, view, Dialog, _cardId);
                    break;
                case ActionType.TwPost:
                    _webViewClient = new MyWebViewClient(_actionType,
                        ((card as InviteFriendCard).GetWallText(SocialAccount.SocialNetworkType.Twitter)), (card as InviteFriendCard).LpLink, view, Dialog, _cardId);
                    break;
                case ActionType.OkPost:
                    _webViewClient = new MyWebViewClient(_actionType,
                        ((card as InviteFriendCard).GetWallText(SocialAccount.SocialNetworkType.Vkontakte)), (card as InviteFriendCard).LpLink, view, Dialog, _cardId);
                    break;
                case ActionType.TripAdvPost:
                    _webViewClient = new MyWebViewClient(_actionType, _message, _url, view, Dialog, _cardId);
                    break;
                case ActionType.FbLike:
                    _webViewClient = new MyWebViewClient(_actionType, _message, _url, view, Dialog, _cardId);
                    break;
                case ActionType.VkLike:
                    _webViewClient = new MyWebViewClient(_actionType, _message, _url, view, Dialog, _cardId);
                    break;
                case ActionType.ShowUrl:
                    _webViewClient = new MyWebViewClient(_actionType, _message, _url, view, Dialog, _cardId);
                    break;
                case ActionType.FollowInstagram:
                case ActionType.ActionFinished:
                    _webViewClient = new MyWebViewClient(_actionType, _message, _url, view, Dialog, _cardId);
                    break;
            }

            // The client is attached before OnStart loads anything, so it sees the first
            // navigation.
            _webView.SetWebViewClient(_webViewClient);

            return view;
        }

        /// <summary>
        /// Loads the first page for the action. The early return fires once the WebView already has
        /// a URL, for example when the fragment is started again after being stopped, so the page
        /// is not reloaded and the interfaces are not added twice.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            if (!string.IsNullOrEmpty(_webView.Url))
            {
                return;
            }
            
            var card = BackendLibrary.LpBackend.Instance.GetCard(_cardId);
            // The client's JavaScript interfaces are attached before any LoadUrl below, so they
            // exist when the first page runs its scripts.
            _webViewClient.AddJavaScriptInterfaces(Activity, _webView);

            switch (_actionType)
            {
                case ActionType.VkPost:
                    _webView.LoadUrl(VkontakteAuth.AuthorizeUri());
                    break;
                case ActionType.FbPost:
                    // FbPost is the only action that loads its authorisation page with JavaScript
                    // turned off.
                    _webView.Settings.JavaScriptEnabled = false;
                    _webView.LoadUrl(FacebookAuth.AuthorizeUri());
                    break;
                case ActionType.TwPost:
                    // TwPost registers a bridge under HTMLOUT but loads no URL in this method.
                    var jsInterface = new TwitterJavaScriptInterface(card as InviteFriendCard, Dialog, View);
                    _webView.AddJavascriptInterface(jsInterface, "HTMLOUT");
                    break;
                case ActionType.OkPost:
                    _webView.Settings.JavaScriptEnabled = true;
                    _webView.LoadUrl(OdnoklassnikiAuth.AuthorizeUri);
                    break;
                case ActionType.TripAdvPost:
                    // The card is fetched again and cast to AddReviewTripadvisorCard, so HTML
                    // received through HTMLOUT is reported with that card's id.
                    var lrt = BackendLibrary.LpBackend.Instance.GetCard(_cardId) as AddReviewTripadvisorCard;
                    _webView.AddJavascriptInterface(new TripAdvisorJavaScriptInterface(lrt), "HTMLOUT");
                    _webView.LoadUrl(_url);
                    break;
                case ActionType.FbLike:
                    // When a Facebook session already exists, the authorisation page is skipped
                    // and the client's like handler runs at once. Otherwise the authorisation page
                    // is loaded.
                    if (LpBackend.Instance.IsLoggedIn(SocialAccount.SocialNetworkType.Facebook))
                        _webViewClient.OnRecievedAccessTokenLikeFb(_webView);
                    else
                        _webView.LoadUrl(FacebookAuth.AuthorizeUri());
                    break;
                case ActionType.FollowInstagram:
                    // A non-empty stored Instagram token counts as being logged in. An empty or
                    // null token leads to the Instagram authorisation page.
                    if (!string.IsNullOrEmpty(BackendLibrary.LpBackend.Instance.InstagramAccessToken))
                        _webViewClient.OnRecievedAccessTokenInstagram(_webView);
                    else
                        _webView.LoadUrl(InstagramUtils.AuthorizeUri());
                    break;
                case ActionType.VkLike:
                    // Same choice as FbLike, made for Vkontakte.
                    if (LpBackend.Instance.IsLoggedIn(SocialAccount.SocialNetworkType.Vkontakte))
                        _webViewClient.OnRecievedAccessTokenLikeVk(_webView);
                    else
                        _webView.LoadUrl(VkontakteAuth.AuthorizeUri());
                    break;
                case ActionType.ShowUrl:
                    // The trigger bridge is added only for an OpenUrlCard that reports itself as a
                    // trigger card. Any other card just shows the URL.
                    if (card is OpenUrlCard && (card as OpenUrlCard).IsTriggerCard())
                    {
                        _webView.AddJavascriptInterface(new OpenUrlTriggerInterface(Dialog, card as OpenUrlCard), "HTMLOUT");
                    }
                    _webView.LoadUrl(_url);
                    // Pinch zoom is enabled; on Honeycomb and later the on-screen zoom buttons are
                    // hidden, because DisplayZoomControls does not exist on older releases.
                    _webView.Settings.BuiltInZoomControls = true;
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                        _webView.Settings.DisplayZoomControls = false;
                    _webView.Settings.JavaScriptEnabled = true;
                    _webView.Settings.DomStorageEnabled = true;
                    _webView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.NarrowColumns);
                    break;
                // ActionFinished loads nothing, so the WebView stays blank.
                case ActionType.ActionFinished:
            		break;
            }
        }

        /// <summary>
        /// Maps the four like and follow actions to their own screen types. Every other action
        /// reports Default.
        /// </summary>
        public override ApplicationScreenType ScreenType
        {
            get
            {
                switch (_actionType)
                {
                    case ActionType.TripAdvPost:

                        return ApplicationScreenType.FollowTripadvisorScreen;
                    case ActionType.FbLike:

                        return ApplicationScreenType.FollowGroupFacebookScreen;
                    case ActionType.VkLike:
                        return ApplicationScreenType.FollowGroupVkontakteScreen;
                    case ActionType.FollowInstagram:
                        return ApplicationScreenType.FollowInstagramScreen;
                    default:
                        return ApplicationScreenType.Default;
                }
            }
        }

        /// <summary>
        /// Runs after the dialog closes. A secured page or ShowUrl schedules an immediate sync;
        /// then at most one join or follow check starts, in the order Facebook, Vkontakte,
        /// Instagram, depending on which flag the client set.
        /// </summary>
        public override void OnDismiss(IDialogInterface p0)
        {
            base.OnDismiss(p0);
            if (_isSecured || _actionType == ActionType.ShowUrl)
            {
                Engine.ScheduleSyncImmediately();
            }
            if (_webViewClient.FlagCheckFacebookLike)
            {
                // Passes _groupId and _message from the arguments. Both are null when the fragment
                // came from the card-only factory.
                FacebookLike.CheckUserJoinedFacebook(_groupId, _message, _cardId, LpBackend.Instance.FacebookAccount, true);
            }
            else if (_webViewClient.FlagCheckVkontakteLike)
            {
                VkontakteLike.CheckUserJoinedVkontakte(_groupId, _message, _cardId, BackendLibrary.LpBackend.Instance.VkontakteAccount, true);
            }
            else if(_webViewClient.FlagCheckInstagram)
            {
                // The `as` cast gives null if the card is not a FollowInstagramCard, and that null
                // is what CheckFollow receives.
                InstagramUtils.CheckFollow(BackendLibrary.LpBackend.Instance.GetCard(_cardId) as BackendLibrary.Backend.ModelFolder.Cards.Coupons.FollowInstagramCard);
            }
        }

        /// <summary>
        /// Toolbar back button: steps back through the WebView history first, and closes only when
        /// there is no page left to go back to.
        /// </summary>
        public class WebViewDialognavigationOnClickListener : Java.Lang.Object, View.IOnClickListener
        {
            WebViewDialogFragment _fragment;

            public WebViewDialognavigationOnClickListener(WebViewDialogFragment fragment)
            {
                _fragment = fragment;
            }

            public void OnClick(View v)
            {
                if (_fragment._webView.CanGoBack())
                {
                    _fragment._webView.GoBack();
                }
                else
                {
                    // When shown as a dialog only the dialog closes; when embedded in an activity
                    // the whole activity finishes.
                    if (_fragment.ShowsDialog)
                    {
                        _fragment.Dismiss();
                    }
                    else
                    {
                        _fragment.Activity.Finish();
                    }
                }
            }
        }

        
    }

    /// <summary>
    /// Bridge used for TripAdvPost. Implementing IPrinter gives it the Println method, which
    /// forwards the HTML to the backend together with the review card's id.
    /// </summary>
    public class TripAdvisorJavaScriptInterface : Java.Lang.Object, Android.Util.IPrinter
    {
        private AddReviewTripadvisorCard _lrt;

        public TripAdvisorJavaScriptInterface(AddReviewTripadvisorCard lrt)
        {
            _lrt = lrt;
        }

        public void Println(string html)
        {
            LpBackend.Instance.OnHtmlLoadedOnAddReviewTripadvisorScreen(html, _lrt.Id);
        }
    }

    /// <summary>
    /// Bridge used for ShowUrl with a trigger card: it tests each HTML string it receives against
    /// the card's TriggerHtmlRegex.
    /// </summary>
    public class OpenUrlTriggerInterface : Java.Lang.Object, Android.Util.IPrinter
    {
        readonly Dialog _dialog;
        OpenUrlCard _card;

        public OpenUrlTriggerInterface(Dialog dialog, OpenUrlCard card)
        {
            _dialog = dialog;
            _card = card;
        }

        public void Println(string html)
        {
            // On a match the dialog closes first and then the backend is told the card was
            // triggered, with null as its second argument. HTML that does not match is ignored.
            if (Regex.IsMatch(html, _card.TriggerHtmlRegex))
            {
                _dialog.Dismiss();
                LpBackend.Instance.OnOpenUrlCardTriggered(_card.Id, null);
            }
        }
    }

    /// <summary>
    /// Bridge registered for TwPost. It keeps the invite card, the dialog and the root view that
    /// OnStart passes in.
    /// </summary>
    public class TwitterJavaScriptInterface : Java.Lang.Object, Android.Util.IPrinter
    {
        public string Html;
        string _message;
        string _url;
        Dialog _dialog;
        View _view;
        InviteFriendCard _card;

        public TwitterJavaScriptInterface(InviteFriendCard card, Dialog dialog, View view)
        {
            _card = card;
            _dialog = dialog;
            _view = view;
        }

        public void Println(string html)
        {
        }
    }

    /// <summary>
    /// Message dialog shown when an external registration finds no account for the phone. It offers
    /// one call button per configured entry, then a cancel button.
    /// </summary>
    public class ExternalRegistrationPhoneNotFoundFragment : BaseDialogFragment, IMessage
    {
        TextView _messageText;
        TorriDor.Message _message;
        string _getSelectorAnswer;

        /// <summary>
        /// dialogId goes under the same DIALOG_ID_BUTTON key that WebViewDialogFragment uses. The
        /// message is looked up by MESSAGE_ID in OnCreateDialogView.
        /// </summary>
        public static ExternalRegistrationPhoneNotFoundFragment NewInstance(int dialogId, long messageId)
        {
            var frag = new ExternalRegistrationPhoneNotFoundFragment();
            var args = new Bundle();
            args.PutInt("DIALOG_ID_BUTTON", dialogId);
            args.PutLong("MESSAGE_ID", messageId);
            frag.Arguments = args;
            return frag;
        }

        /// <summary>
        /// Inflates an accent button without attaching it (attachToRoot is false) and then adds it
        /// to ll_main_buttons. The caption fills the width and is upper-cased, and the handler is
        /// attached to the imgv_right view rather than to the whole button.
        /// </summary>
        public void AddAcentButton(string text, EventHandler handler)
        {
            var mainBtns = RootView.FindViewById<LinearLayout>(Resource.Id.ll_main_buttons);
            var acentButton = LayoutInflater.From(Activity).Inflate(Resource.Layout.accent_button_part_main, mainBtns, false);
            acentButton.FindViewById<TextView>(Resource.Id.tv_caption).LayoutParameters.Width = LinearLayout.LayoutParams.MatchParent;
            acentButton.FindViewById<TextView>(Resource.Id.tv_caption).Text = text.ToUpper();
            acentButton.FindViewById<View>(Resource.Id.imgv_right).Click += handler;
            mainBtns.AddView(acentButton);
        }

        /// <summary>
        /// Intentionally empty; every button is built in OnCreateDialogView.
        /// </summary>
        protected override void ProceedWithButtons()
        {

        }

        /// <summary>
        /// Fills the base dialog: the title and text come from the external registration settings
        /// and the stored message, then come the call buttons and a cancel button, stacked
        /// vertically.
        /// </summary>
        public override void OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _message = LpBackend.Instance.GetMessageById(Arguments.GetLong("MESSAGE_ID"));
            // Wrapping the activity in AppBlackTheme and cloning the inflater makes the inflated
            // content use that theme instead of the host's.
            var cw = new ContextThemeWrapper(Activity, Resource.Style.AppBlackTheme);
            var localinflater = inflater.CloneInContext(cw);
            // Clearing ll_main_buttons before adding buttons keeps a recreated view from showing
            // duplicates.
            RootView.FindViewById<LinearLayout>(Resource.Id.ll_main_buttons).RemoveAllViews();
            var view = localinflater.Inflate(Resource.Layout.recharge_error_layout, null);
            _messageText = view.FindViewById<TextView>(Resource.Id.tv_message);
            var settings = LpBackend.Instance.ExternalRegistrationSettings;
            SetTitle(settings.ExternalAccountNotFoundHeader);
            _messageText.Text = _message.Text;
            container.AddView(view);

            // The foreach variable is new on each pass, so each lambda dials its own entry's phone
            // and then dismisses. For two entries, A and B, pressing B's button calls B.Phone.
            foreach (var callButton in settings.ExternalAccountCallButtonsList)
            {
                AddAcentButton(callButton.Text, (sender, args) =>
                {
                    LpBackend.Instance.Frontend.MakeCall(callButton.Phone);
                    Dismiss();
                });
            }

            // The base layout's button row is hidden; ll_main_buttons now holds all the actions.
            RootView.FindViewById<LinearLayout>(Resource.Id.buttonLayout).Visibility = Android.Views.ViewStates.Gone;

            var layoutbtns = RootView.FindViewById<LinearLayout>(Resource.Id.ll_main_buttons);
            // The cancel button is added after the call buttons, so it ends up last in the
            // vertical list.
            var button = (TextView)LayoutInflater.From(Activity).Inflate(Resource.Layout.small_button_view, layoutbtns, false);
            button.Text = I18N.CANCEL.ToUpper();
            button.Click += (sender, args) =>
            {
                Dismiss();
            };
            layoutbtns.AddView(button);

            layoutbtns.Orientation = (Android.Widget.Orientation.Vertical);
            Cancelable = true;
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// On detaching from StartActivity the flag is cleared, so that activity no longer acts as
        /// if this dialog were showing when it is minimised.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();
            if (Activity is Activities.StartActivity)
            {
                (Activity as Activities.StartActivity).PreventQuitingOnMinimazeDailogIsShowingNow = false;
            }
        }

        public void Show()
        {
            ShowFragment();
        }

        /// <summary>
        /// Part of IMessage; always ready, so no precondition delays showing it.
        /// </summary>
        public bool ReadyToBeShown()
        {
            return true;
        }
    }

    /// <summary>
    /// Alert dialog that shows a message's text under a CVV hint layout, with a single confirm
    /// button that reports a positive click to the message.
    /// </summary>
    public class CVVHintFragment : SafeDialogFragment, IMessage
    {
        TorriDor.Message _message;

        /// <summary>
        /// dialogId is accepted but not stored; only the message id reaches the Arguments.
        /// </summary>
        public static CVVHintFragment NewInstance(int dialogId, long messageId)
        {
            CVVHintFragment cvvHintFragment = new CVVHintFragment();
            var args = new Bundle();
            args.PutLong("MESSAGE_ID", messageId);
            cvvHintFragment.Arguments = args;
            return cvvHintFragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The message is resolved in OnCreate, which runs before OnCreateDialog, so
            // InflateBaseContent already sees it.
            _message = LpBackend.Instance.GetMessageById(Arguments.GetLong("MESSAGE_ID"));
        }

        public override Android.App.Dialog OnCreateDialog(Bundle p0)
        {
            var inflater = LayoutInflater.From(Context);

            var builder = new Android.Support.V7.App.AlertDialog.Builder(Context, Resource.Style.ThemeOverlay_AppCompat_Dialog_Alert);

            builder.SetView(InflateBaseContent(inflater));
            // The confirm button passes true to the message's PositiveButtonClicked, and the
            // AlertDialog then closes itself.
            builder.SetPositiveButton(PaymentTexts.GOT_IT_THANKS, OnOkClick);

            return builder.Create();
        }

        void OnOkClick(object sender, DialogClickEventArgs e)
        {
            _message.PositiveButtonClicked(true);
        }

        public View InflateBaseContent(LayoutInflater inflater)
        {
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.cvv_hint_layout, null);
            var tv = view.FindViewById<TextView>(Resource.Id.tv_text);
            // When no message was found, the layout keeps its default text.
            if (_message != null)
            {
                tv.Text = _message.Text;
            }
            return view;
        }

        public bool ReadyToBeShown()
        {
            return true;
        }

        public void Show()
        {
            ShowFragment();
        }
    }

    /// <summary>
    /// Pager adapter with a fixed page count. FragmentPagerAdapter calls GetItem only when the
    /// fragment manager holds no fragment yet for that position, so a SlideshowFragment for a page
    /// is built once and then reused.
    /// </summary>
    public class SlideshowFragmentAdapter : Android.Support.V4.App.FragmentPagerAdapter
    {
        int _count;

        public SlideshowFragmentAdapter(Android.Support.V4.App.FragmentManager fm, int count) : base(fm)
        {
            _count = count;
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            return new SlideshowFragment(position);
        }

        public override int Count
        {
            get
            {
                return _count;
            }
        }
    }

    /// <summary>
    /// Time picker dialog that reports the chosen hour and minute as a TimeSpan through ValueSet.
    /// The constants are the Bundle keys.
    /// </summary>
    public class AdvancedTimePickerFragment:SafeDialogFragment
    {
        public const string InitialHour = "InitialHour";
        public const string InitialMinute = "InitialMinute";
        public const string MinHour = "MinHour";
        public const string MinMinute = "MinMinute";
        public const string MaxHour = "MaxHour";
        public const string MaxMinute = "TimeMaxMinuteDialogMinute";
        public const string IsAmPm = "IsAmPm";


        /// <summary>
        /// By default the range runs from 0:00 to 23:59. isAmPm selects a 12-hour display.
        /// </summary>
        public static AdvancedTimePickerFragment NewInstance(int initialHour, int initialMinutes, bool isAmPm, int minHour = 0, int minMinutes = 0, int maxHour = 23, int maxMinutes = 59)
        {
            AdvancedTimePickerFragment framgent = new AdvancedTimePickerFragment();
            Bundle args = new Bundle();
            args.PutInt(InitialHour, initialHour);
            args.PutInt(InitialMinute, initialMinutes);

            args.PutInt(MinHour, minHour);
            args.PutInt(MinMinute, minMinutes);

            args.PutInt(MaxHour, maxHour);
            args.PutInt(MaxMinute, maxMinutes);
            args.PutBoolean(IsAmPm, isAmPm);
            framgent.Arguments = args;
            return framgent;
        }



        public event EventHandler<ValueSetEventArgs> ValueSet;

        /// <summary>
        /// The minimum and maximum values are read back from the Arguments together with the
        /// initial time. The picker and the button handlers are wired up in ShowEvent, because
        /// GetButton returns the dialog's buttons only once the dialog has been shown.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            int initialHour = Arguments.GetInt(InitialHour);
            int initialMinutes = Arguments.GetInt(InitialMinute);

            int minHour = Arguments.GetInt(MinHour);
            int minMinutes = Arguments.GetInt(MinMinute);

            int maxHour = Arguments.GetInt(MaxHour);
            int maxMinutes = Arguments.GetInt(MaxMinute);
            bool isAmPm = Arguments.GetBoolean(IsAmPm);
            var builder = new Android.Support.V7.App.AlertDialog.Builder(Activity,Resource.Style.RoundedDialog);
            var view = LayoutInflater.From(builder.Context).Inflate(Resource.Layout.time_picker_layout, new FrameLayout(builder.Context), false);
            var timePicker = view.FindViewById<TimePicker>(Resource.Id.timePicker);
            // The flag is inverted: isAmPm true shows the 12-hour clock, false shows the 24-hour
            // clock.
            timePicker.SetIs24HourView(isAmPm?Java.Lang.Boolean.False:Java.Lang.Boolean.True);
            // Null handlers create the OK and Cancel buttons without actions; their Click handlers
            // are attached in ShowEvent.
            builder.SetView(view)
                .SetPositiveButton(I18N.OK,(EventHandler<DialogClickEventArgs>) null)
                .SetNegativeButton(I18N.CANCEL, (EventHandler<DialogClickEventArgs>)null);
            var dialog = builder.Create();
            dialog.ShowEvent += (sender, args) =>
            {
                var okButton = dialog.GetButton((int)DialogButtonType.Positive);
                var cancelButton = dialog.GetButton((int)DialogButtonType.Negative);
                // API level M (23) added the Hour and Minute properties. Older releases only have
                // CurrentHour and CurrentMinute, which take Java Integer objects.
                if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                {
                    timePicker.CurrentHour = new Java.Lang.Integer(initialHour);
                    
                }
                else
                {
                    timePicker.Hour = initialHour;
                }
                if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                {
                    timePicker.CurrentMinute = new Java.Lang.Integer(initialMinutes);
                }
                else
                {
                    timePicker.Minute = initialMinutes;
                }

                okButton.Click += (o, eventArgs) =>
                {
                    // The same version split is used for reading back. For example, 14:30 on the
                    // picker gives TimeSpan(14, 30, 0), and 2:30 PM in 12-hour view is also read
                    // as hour 14.
                    TimeSpan chosenTimeSpan = Build.VERSION.SdkInt < BuildVersionCodes.M
                        ? new TimeSpan(((Java.Lang.Number)timePicker.CurrentHour).IntValue(), ((Java.Lang.Number)timePicker.CurrentMinute).IntValue(), 0)
                        : new TimeSpan(timePicker.Hour, timePicker.Minute, 0);
                    // ValueSet is raised before Dismiss, so listeners get the time while the
                    // dialog is still open.
                    ValueSet.Invoke(this, new ValueSetEventArgs() { TimeSpanSet = chosenTimeSpan });
                    Dismiss();
                };
                cancelButton.Click += (o, eventArgs) =>
                {
                    Dismiss();
                };
            };
            return dialog;
        }

        /// <summary>
        /// Carries the chosen time of day. Seconds are always zero.
        /// </summary>
        public class ValueSetEventArgs
        {
            public TimeSpan TimeSpanSet { get; set; }
        }
    }
}
