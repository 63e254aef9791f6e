/*
 * Base controller for a screen with a large header image in a collapsing app bar above a scrolling
 * description, with a bottom action panel. The constructor looks up every view through the
 * activity, so the activity's content view must already be set. It then sets up the toolbar, the
 * gradient overlay, the app bar behaviour and the offset-driven toolbar fading. ImageHeight sets
 * the app bar height, and InvalidateDescriptionContainerPaddings pushes the description down by
 * that height, less the toolbar, status bar and overlap, so the two stay aligned.
 */
using System;
using Android.Animation;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary.UtilsFolder;
using Frontend.Customviews;
using Frontend.Customviews.SmoothAppBarLayout;
using static Frontend.Helpers.Consts;
using Frontend.Utils.Androidextensions;
using Frontend.Utils.Behaviors;
using Java.Lang;

namespace Frontend.Activities.Viewhelpers
{
    public abstract class ImageParalaxViewController
    {
        #region Свойства
        protected readonly BaseActivity Activity;
        protected readonly BottomCounterControlPanel BottomControlPanel;
        protected readonly ImageView BackgroundImage;

        protected readonly TextView ShortDescription;
        protected readonly TextView LongDescription;
        protected readonly TextView TitleView;
        protected readonly LinearLayout ModifiersContainer;
        protected readonly NestedScrollView NestedScrollVIew;
        protected readonly SmoothAppBarLayout AppBarLayout;
        protected readonly CollapsingToolbarLayout CollapsingToolbar;
        protected readonly View DescriptionContainer;
        protected Android.Support.V7.Widget.Toolbar Toolbar;
        protected readonly View StubStatusBar;
        protected readonly CoordinatorLayout RootView;
        protected readonly View GradientOverlay;
        public readonly QrCodeValidation QrCodeContainer;
        private readonly TextView _unableToUseCustom;
        private readonly TextView _presentUsePeriod;
        /// <summary>
        /// Created in InitAppBarLayout. Its OverlapHeight is subtracted from the description's top
        /// padding.
        /// </summary>
        protected SmoothAppBarLayout.Behavior AppBarLayoutBehavior;
        #endregion

        protected ImageParalaxViewController(BaseActivity activity)
        {
            Activity = activity;
            RootView = Activity.FindViewById<CoordinatorLayout>(Resource.Id.root_view);
            StubStatusBar = Activity.FindViewById(Resource.Id.expanded_stub_view);
            // Toolbar must be found here, before InitAppBarLayout, which animates its colour and
            // background.
            SetupToolbar();
            TitleView = Activity.FindViewById<TextView>(Resource.Id.title_text_view);
            BottomControlPanel = Activity.FindViewById<BottomCounterControlPanel>(Resource.Id.bottom_control_panel);
            BottomControlPanel.SetBehavior(new BottomFixedBehavior());
            DescriptionContainer = Activity.FindViewById(Resource.Id.description_container);
            BackgroundImage = Activity.FindViewById<ImageView>(Resource.Id.background_image);
            // Placeholder shown until SetImage loads a picture: the primary colour at alpha 100 of
            // 255.
            var drawableColor = new Color(ContextCompat.GetColor(Activity, Resource.Color.colorPrimary)) { A = 100};
            BackgroundImage.SetImageDrawable(new ColorDrawable(drawableColor));
            _unableToUseCustom = Activity.FindViewById<TextView>(Resource.Id.on_card_only_text_view);
            // Hidden until the UnableToUseCustom setter gives it text.
            _unableToUseCustom.Visibility = ViewStates.Gone;
            _presentUsePeriod = Activity.FindViewById<TextView>(Resource.Id.use_period_text);
            // Hidden until the PresentUsePeriod setter gives it text.
            _presentUsePeriod.Visibility = ViewStates.Gone;
            ShortDescription = Activity.FindViewById<TextView>(Resource.Id.short_description_text_view);
            LongDescription = Activity.FindViewById<TextView>(Resource.Id.long_description_text_view);
            ModifiersContainer = Activity.FindViewById<LinearLayout>(Resource.Id.modifiers_layout);
            NestedScrollVIew = Activity.FindViewById<NestedScrollView>(Resource.Id.scroll_view);
            AppBarLayout = Activity.FindViewById<SmoothAppBarLayout>(Resource.Id.appBarLayout);
            CollapsingToolbar = Activity.FindViewById<CollapsingToolbarLayout>(Resource.Id.collapsing_toolbar);
            GradientOverlay = Activity.FindViewById(Resource.Id.gradient_overlay);
            QrCodeContainer = Activity.FindViewById<QrCodeValidation>(Resource.Id.qr_code_button_container);
            // Hidden until a subclass shows the QR code.
            QrCodeContainer.Visibility = ViewStates.Gone;

            // These run last because they use GradientOverlay, AppBarLayout and Toolbar, which are
            // found above.
            InitGradientDrawable();
            InitAppBarLayout();
        }

        private void SetupToolbar()
        {
            Toolbar = Activity.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            Activity.SetSupportActionBar(Toolbar);
            Activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The back arrow is tinted with primary_text. SrcIn keeps the arrow's shape and
            // replaces its colour.
            var arrowDrawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.abc_ic_ab_back_material);
            arrowDrawable.SetColorFilter(new Color(ContextCompat.GetColor(Activity, Resource.Color.primary_text)), PorterDuff.Mode.SrcIn);
            Activity.SupportActionBar.SetHomeAsUpIndicator(arrowDrawable);
            // The action bar title is emptied; the title text is set through TitleView instead.
            Activity.SupportActionBar.Title = "";
        }

        public Drawable GetSecondaryGradient()
        {
            var gradientColor = ContextCompat.GetColor(Activity, Resource.Color.reverted_gradient_color);
            // Same colour with alpha 0, so the gradient fades in from the top edge to the full
            // colour at the bottom.
            var gradientColorTransparent = new Color(gradientColor) { A = 0 };
            return new GradientDrawable(GradientDrawable.Orientation.TopBottom, new[] { (int)gradientColorTransparent, gradientColor });
        }

        private void InitGradientDrawable()
        {
            GradientOverlay.SetBackground(GetSecondaryGradient());
            GradientOverlay.SetBehavior(new GradientOverlayBehavior());
        }

        private void InitAppBarLayout()
        {
            AppBarLayoutBehavior = new SmoothAppBarLayout.Behavior();
            AppBarLayout.SetBehavior(AppBarLayoutBehavior);
            InitToolBarChangeBackground();
        }

        private void InitToolBarChangeBackground()
        {
            // Bottom layer of the toolbar background: a rectangle filled by GradientFactory, which
            // fades black at the top to transparent at the bottom.
            var paintDrawable = new PaintDrawable();
            paintDrawable.Shape = new RectShape();
            paintDrawable.SetShaderFactory(new GradientFactory(ContextCompat.GetColor(Activity, Resource.Color.black)));

            var transparent = new Color(ContextCompat.GetColor(Activity, Resource.Color.transparent));
            var transparentColorDrawable = new ColorDrawable(transparent);

            // LayerDrawable draws later items on top, so the colour drawable whose alpha is
            // animated covers the gradient.
            var arrayDrawable = new LayerDrawable(new Drawable[] { paintDrawable, transparentColorDrawable });
            //Библиотека android v22.1.0 имеет баг. В случае если в XML указан background, то при переопределении background через setter результат сетьера игнорируется.
            Toolbar.SetBackground(arrayDrawable);
            var statusBarColorDrawable = new ColorDrawable(transparent);
            StubStatusBar.SetBackground(statusBarColorDrawable);

            // Below IceCreamSandwich the toolbar keeps this background and nothing reacts to
            // scrolling.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich)
            {
                var startTextColor = ContextCompat.GetColor(Activity, Android.Resource.Color.White);
                var endTextColor = ContextCompat.GetColor(Activity, Resource.Color.primary_text);

                var animatorList = new System.Collections.Generic.List<ValueAnimator>()
                {
                    new DrawableAlphaAnimator(transparentColorDrawable),
                    new DrawableAlphaAnimator(statusBarColorDrawable),
                };

                // A colour animator is added only when the two colours differ.
                if (startTextColor != endTextColor)
                {
                    animatorList.Add(new ColorTextAnimator(Toolbar, startTextColor, endTextColor));
                }

                // One listener is added per controller. It keeps the animators alive and drives
                // them from the app bar offset.
                AppBarLayout.AddOnOffsetChangedListener(new AnimateToolBarByAppBar(animatorList.ToArray()));
            }
        }

        public void SetupTransparentToolBar()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
            {
                // The stub view takes the status bar's height so that content drawn under the
                // status bar gets a background.
                var size = Activity.GetStatusBarSize();
                StubStatusBar.LayoutParameters.Height = size;
                StubStatusBar.Visibility = ViewStates.Visible;
                ColoredStatusBar();
                // Only on KitKat itself are the toolbar and scroll view pushed down by the status
                // bar height. The scroll view margin uses +=, so each call adds to it again.
                if (Build.VERSION.SdkInt == BuildVersionCodes.Kitkat)
                {
                    // app bar layout с выставленным android:fitsSystemWindows="false" должен иметь дополнительный отступ (высота status bar)
                    ((Toolbar.LayoutParameters) as ViewGroup.MarginLayoutParams).TopMargin = size;
                    ((NestedScrollVIew.LayoutParameters) as ViewGroup.MarginLayoutParams).TopMargin += size;
                }
            }
        }

        public void ColoredStatusBar()
        {
            // Every call creates a new tint manager and applies black tint to the status bar.
            var statusBarColorTint = new Helpers.SystemBarTintManager(Activity);
            statusBarColorTint.SetStatusBarTintEnabled(true);
            statusBarColorTint.SetTintColor(ContextCompat.GetColor(Activity, Resource.Color.black));  
        }

        public int ImageHeight
        {
            // The app bar height doubles as the header image height. The setter changes the layout
            // params and then realigns the description padding.
            get { return AppBarLayout.LayoutParameters.Height; }
            set
            {
                AppBarLayout.LayoutParameters.Height =  value;
                InvalidateDescriptionContainerPaddings();
            }
        }

        public void InvalidateDescriptionContainerPaddings()
        {
            var hiddenPart = AppBarLayoutBehavior.OverlapHeight;
            var toolbarHeight = Toolbar.LayoutParameters.Height;
            int statusBarHeight = Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop ? Activity.GetStatusBarSize() : 0;
            // Example: header 1200, status bar 60 (Lollipop and later only), toolbar 150, overlap
            // 0 give a top padding of 990.
            DescriptionContainer.SetPadding(DescriptionContainer.PaddingLeft, AppBarLayout.LayoutParameters.Height - statusBarHeight - toolbarHeight - hiddenPart, DescriptionContainer.PaddingRight, DescriptionContainer.PaddingBottom);
        }

        /// <summary>
        /// Setting any value, even null, also makes the view visible. Nothing here hides it again.
        /// </summary>
        public string PresentUsePeriod { set
            {
                _presentUsePeriod.Text = value;
                _presentUsePeriod.Visibility = ViewStates.Visible;
            } }

        public string UnableToUseCustom
        {
            set
            {
                _unableToUseCustom.Text = value;
                _unableToUseCustom.Visibility = ViewStates.Visible;
            }
        }

        public void UpdateMulticodeCount(int presentMulticodeCount, int getPrice)
        {
            // The total is count times unit price: 3 and 50 show "150".
            BottomControlPanel.SetPriceText((presentMulticodeCount * getPrice).ToString());

            BottomControlPanel.CardOrder.Text = presentMulticodeCount.ToString();
        }

        public string Title { set { TitleView.Text = value; } }

        public void SetImage(LPImage image)
        {
            Activity.LoadLPImage(BackgroundImage, image, ImageTypesToLoad.ImageView);
        }

        public void SetBlockText(string text)
        {
            BottomControlPanel.BlockButtonWithText(text);
        }

        public void SetUpNavigationButton(string actionText, EventHandler buttonAction, bool countSelector = false, bool enableActionButton = true, string price = null, bool needToShowPoints = false)
        {
            // Only when both text and action are null is the panel hidden and the gradient's
            // bottom margin cleared. The settings below are applied in either case.
            if (actionText == null && buttonAction == null)
            {
                BottomControlPanel.Visibility = ViewStates.Gone;
                (GradientOverlay.LayoutParameters as ViewGroup.MarginLayoutParams).BottomMargin = 0;
            }
            else
            {
                BottomControlPanel.Visibility = ViewStates.Visible;
            }

            BottomControlPanel.EnableButton = enableActionButton;
            BottomControlPanel.SetActionButtonClick(buttonAction);
            BottomControlPanel.ActionText.Text = actionText;
            BottomControlPanel.SetPriceText(price);
            BottomControlPanel.PriceCoin.Visibility = needToShowPoints ? ViewStates.Visible : ViewStates.Gone;
            BottomControlPanel.CountSelector.Visibility = countSelector ? ViewStates.Visible : ViewStates.Gone;
            BottomControlPanel.ActionButtonInvalidate();
        }

        public virtual void SetDescription(string shortDescription, string longDescription = null)
        {
            // A null or empty short description hides its view. Otherwise the HTML goes through
            // AppendHtml.
            if (string.IsNullOrEmpty(shortDescription))
            {
                ShortDescription.Visibility = ViewStates.Gone;
            }
            else
            {
                ShortDescription.AppendHtml(shortDescription);
                ShortDescription.Visibility = ViewStates.Visible;
            }

            // Without a long description the gradient overlay is hidden as well.
            if (string.IsNullOrEmpty(longDescription))
            {
                GradientOverlay.Visibility = ViewStates.Gone;
                LongDescription.Visibility = ViewStates.Gone;
            }
            else
            {
                LongDescription.AppendHtml(longDescription);
                LongDescription.Visibility = ViewStates.Visible;
            }
        }

        public class GradientFactory : ShapeDrawable.ShaderFactory
        {
            private readonly int _baseColor;

            public GradientFactory(int baseColor)
            {
                _baseColor = baseColor;
            }

            public override Shader Resize(int width, int height)
            {
                // Vertical gradient from the base colour at the top to transparent at the bottom,
                // rebuilt for the drawable's current height each time Resize is called.
                return new LinearGradient(0, 0, 0, height, new[] { _baseColor, (int)Color.Transparent }, new[] { 0.0f, 1.0f }, Shader.TileMode.Mirror);
            }
        } 
    }
}
