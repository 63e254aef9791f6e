/*
 * Shows a dialog that asks for a star rating, an optional comment and an optional outlet, then
 * reports the outcome to a feedback message when it closes. The dialog opens either as a
 * half-height panel that slides up from the bottom or as a full-screen view. While it was opened
 * as a half panel, a rating change grows it to full screen. An outlet is picked through a search
 * activity or through FeedbackMapFragment, both of which get this instance, and a map pick comes
 * back through SetSelectedOutlet. On dismissal the message's positive callback runs only if the OK
 * validation passed; otherwise its negative callback runs, and it can read the rating, comment and
 * outlet id through the interface getters.
 */
using System;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils.i18n;
using Frontend;
using Frontend.Customviews;
using Frontend.Helpers;
using Frontend.Utils.Androidextensions;
using TorriDor;
using TorriDor.Utils;

namespace Modules.Feedback
{
    public class FeedbackMainFragment : Utils.SafeDialogFragment, IMessageWithStarsAndTextField
    {
        /// <summary>
        /// Usable screen height in pixels, read once in OnCreate. It is the off-screen Y for the
        /// slide animations and the base for the full-screen height.
        /// </summary>
        private int _usableScreenHeight;
        /// <summary>
        /// Outlet id returned by GetSelectedOutletId, where -1 means none. It is set from the
        /// message, by the single-outlet preselection and by SetSelectedOutlet, and reset to -1 by
        /// the map button's clear action.
        /// </summary>
        public int LastOutletId = -1;
        /// <summary>
        /// Stays 0 until the stars change or a stored rating is restored, and the OK handler
        /// rejects any value of 0 or less.
        /// </summary>
        private int _rating;

        private bool _isStartFromFullView;
        private bool _needToShowOutletsButton;
        private TorriDor.Message _message;
        private Outlet _selectedOutlet;
        private View _animatingView;
        private EditText _feedbackEditText;
        private EditText _feedbackOutletText;
        private Button _mapButton;
        /// <summary>
        /// Set only after every OK check passes, and OnDismiss reads it. Closing through "not this
        /// time", the toolbar arrow or a failed check therefore counts as a negative answer.
        /// </summary>
        private bool _okButtonClicked;

        /// <summary>
        /// Ids travel in the Arguments bundle, so OnCreateView can read them again when Android
        /// recreates the fragment.
        /// </summary>
        public static FeedbackMainFragment NewInstance(int dialogId, long messageId)
        {
            var fragment = new FeedbackMainFragment();
            var args = new Bundle();
            args.PutInt("DIALOG_ID_BUTTON", dialogId);
            args.PutLong("MESSAGE_ID", messageId);
            fragment.Arguments = args;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // The style is set before base.OnCreate because a DialogFragment applies its style
            // when it builds the dialog.
            SetStyle((int) DialogFragmentStyle.NoTitle, Resource.Style.DialogWindowTheme);
            base.OnCreate(savedInstanceState);
            _usableScreenHeight = Activity.GetUsableScreenHeightPx();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // If the id matches no message, or the message is not a LeaveFeedbackMessage, the cast
            // gives null. The fragment then dismisses itself and returns an empty view, and
            // OnStart and OnDismiss return early on the null _message.
            _message = LpBackend.Instance.GetMessageById(Arguments.GetLong("MESSAGE_ID")) as LeaveFeedbackMessage;
            if (_message == null)
            {
                Dismiss();
                return new View(Activity);
            }

            // Default used only until the message's own flag overwrites it below.
            _needToShowOutletsButton = true;
            if (_message is ServerMessage)
            {
                LastOutletId = (_message as LeaveFeedbackMessage).LastOutletId;
            }

            if (_message is ServerMessage)
            {
                _isStartFromFullView = (_message as LeaveFeedbackMessage).IsFullView;
                _needToShowOutletsButton = (_message as LeaveFeedbackMessage).NeedToShowOutletsButtonFeedback;
            }
            else
            {
                _isStartFromFullView = (_message as LeaveFeedbackMessage).IsFullView;
                _needToShowOutletsButton = (_message as LeaveFeedbackMessage).NeedToShowOutletsButtonFeedback;
            }

            var view = inflater.Inflate(Resource.Layout.feedback, container, false) as ViewGroup;
            _animatingView = view.FindViewById(Resource.Id.animating_view);

            var questionText = view.FindViewById<TextView>(Resource.Id.question_text);
            questionText.Text = _message.Text;

            var notThisTimeButton = view.FindViewById<TextView>(Resource.Id.not_this_time_button);
            notThisTimeButton.Text = I18N.LEAVE_FEEDBACK_NOT_THIS_TIME.ToUpper();
            notThisTimeButton.Click += (sender, args) => { CloseFragment(); };

            var hintText = view.FindViewById<TextView>(Resource.Id.hint_text);
            var userRating = view.FindViewById<CustomRatingLayout>(Resource.Id.user_rating_layout);
            // A rating of 0 is raised to 1, so any touch counts as a rating. The hint then follows
            // the backend threshold, and a dialog opened as a half panel expands to full screen.
            userRating.RatingBarChange += (sender, args) =>
            {
                if (userRating.Rating == 0)
                {
                    userRating.Rating = 1;
                }

                // With a threshold of 3, a rating of 2 asks why the rating is low, while 3 or more
                // only says a comment is possible.
                hintText.Text = userRating.Rating < LpBackend.Instance.MinimalFeedbackAfterBCRatingWithoutComment
                    ? I18N.LEAVE_COMMENT_WHY_LOW_RATE
                    : I18N.YOU_CAN_LEAVE_COMMENT_HERE;
                _rating = userRating.Rating;

                if (!_isStartFromFullView)
                {
                    SwitchFromHalfViewToFull();
                }
            };

            var feedbackOutletLayout = view.FindViewById<TextInputLayout>(Resource.Id.feedback_outlet_layout);
            var editFeedbackLayout = view.FindViewById<TextInputLayout>(Resource.Id.feedback_outlet_edit_text_layout);
            feedbackOutletLayout.Hint = I18N.FEEDBACK_OUTLET_PLACEHOLDER;
            editFeedbackLayout.Hint = I18N.FEEDBACK_PLACEHOLDER;

            _feedbackOutletText = view.FindViewById<EditText>(Resource.Id.feedback_outlet_text);
            _feedbackEditText = view.FindViewById<EditText>(Resource.Id.feedback_text);
            _mapButton = view.FindViewById<Button>(Resource.Id.map_button);
            var iconFont = FontsLoader.LoadTypeface(_mapButton.Context, "icon_fonts.ttf");
            _mapButton.SetTypeface(iconFont, TypefaceStyle.Normal);
            _mapButton.Text = "!";
            // When the outlet field is empty, the button opens the map. Otherwise it clears the
            // selection, resets LastOutletId to -1 and hides itself again when there are fewer
            // than five outlets.
            _mapButton.Click += (sender, args) =>
            {
                if (string.IsNullOrWhiteSpace(_feedbackOutletText.Text))
                {
                    ShowOutletsMapView();
                }
                else
                {
                    LastOutletId = -1;
                    _mapButton.Text = "!";
                    _feedbackOutletText.Text = "";
                    _mapButton.Visibility = LpBackend.Instance.Outlets.Count < 5 ? ViewStates.Gone : ViewStates.Visible;
                }
            };

            // Tapping the outlet field opens the search screen instead of taking typed text.
            _feedbackOutletText.Click += (sender, args) => { ShowOutletsListView(); };

            var feedbackOutletLayoutBottomLine = view.FindViewById<View>(Resource.Id.feedback_outlet_text_layout_bottom_line);
            var outlets = LpBackend.Instance.Outlets;
            // With no outlets the bottom line is hidden. With exactly one, that outlet is
            // preselected and the line is hidden. With fewer than five, the map button is hidden,
            // so with three outlets only the list search is offered.
            if (outlets.Count == 0)
            {
                feedbackOutletLayoutBottomLine.Visibility = ViewStates.Gone;
            }
            else
            {
                if (outlets.Count == 1)
                {
                    feedbackOutletLayoutBottomLine.Visibility = ViewStates.Gone;
                    _selectedOutlet = outlets[0];
                    LastOutletId = _selectedOutlet.Id;
                }

                if (outlets.Count < 5)
                {
                    _mapButton.Visibility = ViewStates.Gone;
                }
            }

            // The message flag can hide the line even when outlets exist.
            if (!_needToShowOutletsButton)
            {
                feedbackOutletLayoutBottomLine.Visibility = ViewStates.Gone;
            }


            // Keeps the map button glyph and visibility in step with the field, including when
            // SetSelectedOutlet or the clear action change the text.
            _feedbackOutletText.TextChanged += (sender, args) =>
            {
                if (string.IsNullOrWhiteSpace(_feedbackOutletText.Text))
                {
                    _mapButton.Text = "!";
                    _mapButton.Visibility = outlets.Count < 5 ? ViewStates.Gone : ViewStates.Visible;
                }
                else
                {
                    _mapButton.Text = "l";
                    _mapButton.Visibility = ViewStates.Visible;
                }
            };

            var okButton = view.FindViewById<Button>(Resource.Id.ok_button);
            okButton.Text = I18N.RATE.ToUpper();
            // Checks run in this order: a rating must exist, any comment entered must pass the
            // adequacy check, and a rating below the threshold needs a comment. With a threshold
            // of 3, a rating of 2 and an empty comment shows the comment popup, while a rating of
            // 4 with no comment is accepted.
            okButton.Click += (sender, args) =>
            {
                if (_rating <= 0)
                {
                    LpBackend.Instance.Frontend.ShowPopup(I18N.PLEASE_ENTER_FEEDBACK_RATING);
                    return;
                }

                if (!string.IsNullOrWhiteSpace(_feedbackEditText.Text) && !LpBackendUtils.IsFeedbackCommentAdequate(_feedbackEditText.Text))
                {
                    LpBackend.Instance.Frontend.ShowPopup(I18N.FEEDBACK_ENTER_ADEQUATE_COMMENT);
                    return;
                }

                if (_rating < LpBackend.Instance.MinimalFeedbackAfterBCRatingWithoutComment &&
                    string.IsNullOrWhiteSpace(_feedbackEditText.Text))
                {
                    LpBackend.Instance.Frontend.ShowPopup(I18N.PLEASE_ENTER_FEEDBACK_COMMENT);
                    return;
                }

                _okButtonClicked = true;
                CloseFragment();
            };

            // The layout may have no toolbar, so the toolbar setup is skipped when it is missing.
            var toolbar = view.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                toolbar.Title = I18N.FEEDBACK_HEADER;
                var titleTextColor = new Color(ContextCompat.GetColor(Context, Resource.Color.toolbar_text_color));
                var arrowImage = ContextCompat.GetDrawable(Context, Resource.Drawable.arrow_left);
                arrowImage.SetColorFilter(titleTextColor, PorterDuff.Mode.SrcIn);
                toolbar.NavigationIcon = arrowImage;
                toolbar.SetTitleTextColor(titleTextColor);
                toolbar.NavigationClick += (sender, args) => CloseFragment();
            }

            // When the dialog opens in full view, a positive rating kept on the backend's current
            // feedback message is shown again in the stars.
            if (_isStartFromFullView && LpBackend.Instance.CurrentFeedbackMessage != null &&
                LpBackend.Instance.CurrentFeedbackMessage.CurrentRating > 0)
            {
                _rating = LpBackend.Instance.CurrentFeedbackMessage.CurrentRating;
                userRating.Rating = _rating;
            }

            // The first hint uses a fixed cutoff of 3: a rating of 4 or more says a comment is
            // possible, and 1 to 3 asks why. A rating of 0, meaning none yet, is reset to the
            // neutral hint below.
            hintText.Text = _rating > 3 ? I18N.YOU_CAN_LEAVE_COMMENT_HERE : I18N.LEAVE_COMMENT_WHY_LOW_RATE;
            if (_rating <= 0)
            {
                hintText.Text = I18N.YOU_CAN_LEAVE_COMMENT_HERE;
            }

            return view;
        }

        /// <summary>
        /// Every way the dialog closes ends here, so the message receives exactly one of its two
        /// callbacks per dismissal.
        /// </summary>
        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            if (_message == null)
            {
                return;
            }

            if (_okButtonClicked)
            {
                _message.PositiveButtonClicked(true);
            }
            else
            {
                _message.NegativeButtonClicked(true);
            }
        }

        /// <summary>
        /// Over 250 ms, grows the panel from its current height to the usable height minus the
        /// action bar height. When the animation ends it switches to the full-screen layout. Before
        /// API 14 it switches at once.
        /// </summary>
        private void SwitchFromHalfViewToFull()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich)
            {
                var animation = ValueAnimator.OfInt(_animatingView.Height, _usableScreenHeight - Activity.GetActionBarHeightPx())
                    .SetDuration(250);

                animation.Update += (o, eventArgs) =>
                {
                    // Each frame writes the animated height back into LayoutParameters, because
                    // only reassigning them makes the view lay out again.
                    var value = (int) eventArgs.Animation.AnimatedValue;
                    var layoutParams = _animatingView.LayoutParameters;
                    layoutParams.Height = value;
                    _animatingView.LayoutParameters = layoutParams;
                };

                animation.AnimationEnd += (sender, args) =>
                {
                    SetUpFullScreenLayoutParams();
                    _animatingView.Invalidate();
                };
                animation.Start();
            }
            else
            {
                SetUpFullScreenLayoutParams();
            }

            _animatingView.Invalidate();
        }

        /// <summary>
        /// Slides the panel down to the usable screen height and dismisses when the slide ends.
        /// WithEndAction needs API 16, so older versions dismiss immediately.
        /// </summary>
        private void CloseFragment()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                _animatingView.Animate()
                    .Y(_usableScreenHeight)
                    .SetDuration(250)
                    .WithEndAction(new Java.Lang.Runnable(Dismiss));
            }
            else
            {
                Dismiss();
            }
        }

        /// <summary>
        /// The first callback opens the map fragment with this instance as its parent, and the
        /// second callback is empty.
        /// </summary>
        public void ShowOutletsMapView()
        {
            LpBackend.Instance.Frontend.DoWithPermissionCheck(() => { new FeedbackMapFragment(this).ShowFragment(); },
                () => { },
                LpPermission.Location);
        }

        private void ShowOutletsListView()
        {
            // An Intent cannot carry the fragment, so this instance is handed to the activity
            // through a static field before the activity starts.
            FeedbackSearchActivity.FeedbackMainFragment = this;
            var intent = new Intent(Context, typeof (FeedbackSearchActivity));
            Context.StartActivity(intent);
        }

        /// <summary>
        /// Full-screen state: the toolbar, logo and OK button are shown, "not this time" is hidden,
        /// and the panel fills its parent from the top.
        /// </summary>
        private void SetUpFullScreenLayoutParams()
        {
            View.FindViewById(Resource.Id.toolbar).Visibility = ViewStates.Visible;
            View.FindViewById(Resource.Id.not_this_time_button).Visibility = ViewStates.Gone;
            View.FindViewById(Resource.Id.logo_image).Visibility = ViewStates.Visible;
            View.FindViewById<Button>(Resource.Id.ok_button).Visibility = ViewStates.Visible;

            var animatingViewParams = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            animatingViewParams.AddRule(LayoutRules.AlignParentTop);
            _animatingView.LayoutParameters = animatingViewParams;
        }

        /// <summary>
        /// After the full-screen layout is applied, the panel starts at the bottom edge and slides
        /// up to Y 0 (API 14 and later).
        /// </summary>
        private void OpenFullScreenFragment()
        {
            SetUpFullScreenLayoutParams();
            if (Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich)
            {
                _animatingView.SetY(_usableScreenHeight);
                _animatingView.Invalidate();
                _animatingView.Animate().Y(0).SetDuration(250);
            }
        }

        /// <summary>
        /// Half state: the panel is bottom-aligned and only as tall as its content. It is measured
        /// at the exact screen width with an unspecified height (spec 0), then slid up from below
        /// the screen. With a usable height of 1800 and a measured height of 600, it moves from Y
        /// 2400 to Y 1200.
        /// </summary>
        private void OpenHalfScreenFragment()
        {
            View.FindViewById(Resource.Id.toolbar).Visibility = ViewStates.Gone;
            View.FindViewById(Resource.Id.not_this_time_button).Visibility = ViewStates.Visible;
            View.FindViewById(Resource.Id.logo_image).Visibility = ViewStates.Gone;
            View.FindViewById<Button>(Resource.Id.ok_button).Visibility = ViewStates.Gone;

            var animatingViewParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.WrapContent);
            animatingViewParams.AddRule(LayoutRules.AlignParentBottom);
            _animatingView.LayoutParameters = animatingViewParams;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich)
            {
                var measureSpec = View.MeasureSpec.MakeMeasureSpec(LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx(),
                    MeasureSpecMode.Exactly);

                _animatingView.Measure(measureSpec, 0);

                _animatingView.SetY(_usableScreenHeight + _animatingView.MeasuredHeight);
                _animatingView.Invalidate();
                _animatingView.Animate().Y(_usableScreenHeight - _animatingView.MeasuredHeight).SetDuration(250);
            }
        }

        /// <summary>
        /// Picks the opening state here because View exists by this point. A missing message skips
        /// the setup since the dialog is already dismissing.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            if (_message == null)
            {
                return;
            }
            if (_isStartFromFullView)
            {
                OpenFullScreenFragment();
            }
            else
            {
                OpenHalfScreenFragment();
            }
        }

        public void ShowMessage()
        {
            ShowFragment();
        }

        /// <summary>
        /// Returns an empty string when the view was never built, so callers never get null from a
        /// missing field.
        /// </summary>
        public string GetTextFieldAnswer()
        {
            return _feedbackEditText == null ? "" : _feedbackEditText.Text;
        }

        public int GetRatingNumber()
        {
            return _rating;
        }

        public int GetSelectedOutletId()
        {
            return LastOutletId;
        }

        /// <summary>
        /// Called by the map fragment when a marker is selected. It shows the button in its clear
        /// form whatever the outlet count.
        /// </summary>
        public void SetSelectedOutlet(Outlet outlet)
        {
            _selectedOutlet = outlet;
            LastOutletId = _selectedOutlet.Id;
            _feedbackOutletText.Text = outlet.Name;
            _mapButton.Text = "l".ToLower();
            _mapButton.SetAllCaps(false);
            _mapButton.Visibility = ViewStates.Visible;
        }

        public void Show()
        {
            ShowFragment();
        }

        /// <summary>
        /// Always true, so the dialog never asks to delay being shown.
        /// </summary>
        public bool ReadyToBeShown()
        {
            return true;
        }
    }
}
