/*
 * Abstract dialog fragment that builds a themed shell with a header, a scrollable content area and
 * a button row, and lets subclasses fill the content. OnCreateView inflates the shell and assigns
 * RootView and DialogHeader before it calls the subclass hook OnCreateDialogView. That order lets
 * the hook call SetTitle and the Set*Button methods. ProceedWithButtons then places whichever
 * buttons were created, side by side or stacked when they are too wide. If any step throws, a bare
 * layout is returned and OnStart dismisses the dialog. A pre-draw handler shows or hides the
 * separator above the buttons depending on whether the content overflows its scroll view.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using Frontend.Utils.Androidextensions;
using System;
using BackendLibrary.LogFolder;
using Utils;

namespace Frontend.Fragments
{
    public abstract class BaseDialogFragment : SafeDialogFragment
    {
        /// <summary>
        /// Inflated shell, assigned in OnCreateView; SetTitle and the Set*Button methods
        /// dereference it, so they only work once it is set.
        /// </summary>
        protected ViewGroup RootView;
        /// <summary>
        /// Content area that OnCreateDialogView fills; the pre-draw handler checks its visibility.
        /// </summary>
        private ViewGroup _container;

        protected TextView DialogHeader;
        /// <summary>
        /// Created lazily by the Set*Button methods; a null field means the button is not shown.
        /// </summary>
        protected TextView PositiveButton;
        protected TextView NegativeButton;
        protected TextView NeutralButton;

        protected const string CommonDialogTag = "dialog";
        /// <summary>
        /// Set when OnCreateView fails, so that OnStart can close the dialog instead of showing the
        /// fallback layout.
        /// </summary>
        private bool _failedToCreate = false;

        /// <summary>
        /// Subclass hook that adds content to the given container; it gets the caller's inflater,
        /// not the themed one built in OnCreateView.
        /// </summary>
        public abstract void OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState);

        public override void OnCreate(Bundle savedInstanceState)
        {
            // The style must be set before the base class builds the Dialog; StyleNoTitle removes
            // the window's own title bar, since the layout has its own header.
            SetStyle(StyleNoTitle, Resource.Style.Theme_Frontend_Dialog);
            base.OnCreate(savedInstanceState);
        }

        public override void OnStart()
        {
            base.OnStart();

            // The failure flag is set in OnCreateView's catch block; state loss is allowed because
            // the dialog is closed right after starting.
            if (_failedToCreate)
            {
                this.DismissAllowingStateLoss();
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Wraps the Activity in the dialog theme, so the shell inflates with that theme
            // whatever the incoming inflater carries.
            var contextWrapper = new ContextThemeWrapper(Activity, Resource.Style.Theme_Frontend_Dialog);
            LayoutInflater inflaterWithTheme = inflater.CloneInContext(contextWrapper);
            try
            {

                RootView = (ViewGroup)inflaterWithTheme.Inflate(Resource.Layout.view_dialog, null);

                _container = RootView.FindViewById<ViewGroup>(Resource.Id.DialogContainer);

                // Back press and outside taps will not close the dialog, so subclasses need a
                // button or other action that dismisses it.
                Cancelable = false;
                RootView.FindViewById<ListView>(Resource.Id.DialogListView).Visibility = ViewStates.Gone;
                RootView.FindViewById<ScrollView>(Resource.Id.ScrollViewContainer).Visibility = ViewStates.Visible;

                DialogHeader = RootView.FindViewById<TextView>(Resource.Id.DialogHeader);

                // Must run before ProceedWithButtons, because button fields are only populated
                // when the hook calls SetPositiveButton, SetNegativeButton or SetNeutralButton.
                OnCreateDialogView(inflater, _container, savedInstanceState);

                ProceedWithButtons();


                Dialog.Window.SetLayout(global::Android.Views.ViewGroup.LayoutParams.MatchParent, global::Android.Views.ViewGroup.LayoutParams.MatchParent);

                return RootView;
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Super error in OnCreateView of " + Class.SimpleName, ex);
                _failedToCreate = true;
                // The fallback is a fresh copy of the shell, not the partly set-up RootView, and
                // _failedToCreate makes OnStart dismiss it.
                return inflaterWithTheme.Inflate(Resource.Layout.view_dialog, null);
            }
        }

        /// <summary>
        /// Adds the created buttons to ButtonContainer in the order neutral, negative, positive. If
        /// their natural widths exceed the space left after paddings, it re-adds them vertically as
        /// positive, negative, neutral. Buttons set after OnCreateView never reach the container.
        /// </summary>
        protected virtual void ProceedWithButtons()
        {
            var buttonContainer = RootView.FindViewById<LinearLayout>(Resource.Id.ButtonContainer);

            // Example: a screen 1080 px wide with a horizontal margin of 48 px gives 1080 − 2·48 =
            // 984 px.
            var windowWidth = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx() - 2 * Activity.Resources.GetDimensionPixelSize(Resource.Dimension.window_horizontal_margin);

            Dialog.Window.DecorView.Measure(
                View.MeasureSpec.MakeMeasureSpec(LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx(), MeasureSpecMode.AtMost),
                View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));

            var neutralWidth = 0;
            var shown = 0;
            if (null != NeutralButton)
            {
                buttonContainer.AddView(NeutralButton);
                // Measure(0, 0) passes an UNSPECIFIED spec of size 0, so MeasuredWidth is the
                // button's natural width.
                NeutralButton.Measure(0, 0);
                neutralWidth = NeutralButton.MeasuredWidth;
                // The counters are 0 or 1 and act as multipliers in the width sums below.
                shown++;
            }


            var negativeWidth = 0;
            var negShown = 0;
            if (null != NegativeButton)
            {
                buttonContainer.AddView(NegativeButton);
                NegativeButton.Measure(0, 0);
                negativeWidth = NegativeButton.MeasuredWidth;
                negShown++;
            }

            var positiveWidth = 0;
            var posShow = 0;
            if (null != PositiveButton)
            {
                buttonContainer.AddView(PositiveButton);
                PositiveButton.Measure(0, 0);
                positiveWidth = PositiveButton.MeasuredWidth;
                posShow++;
            }
            
            // Example: windowWidth 984, general_padding 32, general_padding_half 16, all three
            // buttons shown gives 984 − 3·32 − 2·32 − 16 = 808 px of usable width.
            var spaceWidth = windowWidth - ((posShow + negShown + shown) * Activity.Resources.GetDimensionPixelSize(Resource.Dimension.general_padding)) - (2 * Activity.Resources.GetDimensionPixelSize(Resource.Dimension.general_padding)) - (posShow * Activity.Resources.GetDimensionPixelSize(Resource.Dimension.general_padding_half)); // -2 is a padding from left and right borders

            var buttonsWidth = (positiveWidth * posShow) + (negativeWidth * negShown) + (neutralWidth * shown);

            // With 808 px available, buttons of 300 + 280 + 260 = 840 px do not fit, so the row is
            // switched to a vertical stack.
            if (spaceWidth < buttonsWidth)
            {
                // The views are removed first so each button is re-added once, in the stacked
                // order.
                buttonContainer.RemoveAllViews();
                buttonContainer.Orientation = Orientation.Vertical;
                if (PositiveButton != null)
                {
                    buttonContainer.AddView(PositiveButton);
                }
                if (NegativeButton != null)
                {
                    buttonContainer.AddView(NegativeButton);
                }
                if (NeutralButton != null)
                {
                    buttonContainer.AddView(NeutralButton);
                }
            }
        }


        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Runs before each draw pass, so the separator and bottom spacing follow later changes
            // in content height.
            view.ViewTreeObserver.PreDraw += (object sender, global::Android.Views.ViewTreeObserver.PreDrawEventArgs args) =>
            {
                var scrollContainer = RootView.FindViewById<ScrollView>(Resource.Id.ScrollViewContainer);

                if (_container.Visibility == ViewStates.Visible)
                {
                    var scrollContent = RootView.FindViewById<ViewGroup>(Resource.Id.ScrollViewInnerContainer);

                    var scrollContainerHeight = scrollContainer.Height;
                    // Content taller than its scroll viewport means it scrolls; that case shows
                    // the separator with full padding below the buttons, otherwise the separator
                    // is hidden and half padding is used.
                    if (scrollContent.Height > scrollContainerHeight)
                    {
                        RootView.FindViewById(Resource.Id.ButtonSeparator).Visibility = ViewStates.Visible;
                        RootView.FindViewById(Resource.Id.ButtonBottomSpace).LayoutParameters.Height = view.Context.Resources.GetDimensionPixelSize(Resource.Dimension.general_padding);
                    }
                    else
                    {
                        RootView.FindViewById(Resource.Id.ButtonSeparator).Visibility = ViewStates.Gone;
                        RootView.FindViewById(Resource.Id.ButtonBottomSpace).Visibility = ViewStates.Visible;
                        RootView.FindViewById(Resource.Id.ButtonBottomSpace).LayoutParameters.Height = view.Context.Resources.GetDimensionPixelSize(Resource.Dimension.general_padding_half);
                    }
                }
            };
        }

        public void SetTitle(string title)
        {
            // Looks up the header container on each call, so RootView must already be inflated.
            SetTitle(title, DialogHeader, RootView.FindViewById(Resource.Id.DialogHeaderContainer));
        }

        public void SetTitle(string title, TextView dialogHeader, View dialogContainer)
        {
            // A null title hides the whole header container; an empty string still shows it, with
            // empty text.
            if (title != null)
            {
                dialogContainer.Visibility = ViewStates.Visible;
                dialogHeader.Text = title;
            }
            else
            {
                dialogContainer.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The button is inflated against ButtonContainer for its layout params but not attached;
        /// ProceedWithButtons adds it.
        /// </summary>
        public void SetPositiveButton(string text, EventHandler handler)
        {
            var layout = RootView.FindViewById<LinearLayout>(Resource.Id.ButtonContainer);
            if (null == PositiveButton)
            {
                PositiveButton =
                    (TextView) LayoutInflater.From(Activity).Inflate(Resource.Layout.view_button_dialog_positive, layout, false);
            }

            // The text is upper-cased with the current culture; null text throws here.
            PositiveButton.Text = text.ToUpper();
            // Each call adds another handler, so calling twice makes one click run both handlers.
            PositiveButton.Click += handler;
        }

        public void SetNegativeButton(string text, EventHandler handler)
        {
            var layout = RootView.FindViewById<LinearLayout>(Resource.Id.ButtonContainer);
            if (null == NegativeButton)
            {
                NegativeButton =
                    (TextView) LayoutInflater.From(Activity).Inflate(Resource.Layout.view_button_dialog_negative, layout, false);
            }

            NegativeButton.Text = text.ToUpper();
            NegativeButton.Click += handler;
        }

        public void SetNeutralButton(string text, EventHandler handler)
        {
            var layout = RootView.FindViewById<LinearLayout>(Resource.Id.ButtonContainer);
            if (null == NeutralButton)
            {
                // The neutral button is inflated from the negative button's layout, so the two
                // look the same.
                NeutralButton =
                    (TextView)LayoutInflater.From(Activity).Inflate(Resource.Layout.view_button_dialog_negative, layout, false);
            }

            NeutralButton.Text = text.ToUpper();
            NeutralButton.Click += handler;
        }
    }
}
