/*
 * Extends the parallax header screen with a QR-code panel and with header sizing driven by the
 * description. SetDescription measures the description text and sets ImageHeight from it.
 * ShowQrCode measures the QR container, works out the highest scroll position allowed, animates
 * the container open through QrCodeAnimation and installs a LimitScrollingBehavior. Each animation
 * frame calls AnimationUpdate, which recomputes paddings and scrolls toward that limit. HideQrCode
 * restores the scroll behaviour and overlap height saved by the first ShowQrCode after the last
 * hide.
 */
using System;
using Android.Animation;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Frontend.Customviews;
using Frontend.Customviews.SmoothAppBarLayout;
using Frontend.Utils.Androidextensions;
using Frontend.Utils.Behaviors;

namespace Frontend.Activities.Viewhelpers
{
    public class CardActivityView : ImageParalaxViewController
    {
        public bool QrCodeShown { get; private set; }

        private readonly QrCodeAnimation _qrCodeAnimation;
        /// <summary>
        /// Scroll position that the view is held at or below while the QR code is shown, taken from
        /// GetLimitOnTopScroll.
        /// </summary>
        private int _limitScrollHeight;
        /// <summary>
        /// How far the scroll was below the limit when the QR code opened. Over the animation this
        /// gap shrinks to zero.
        /// </summary>
        private int _distanceScroll;
        private CoordinatorLayout.Behavior _previousScrollBehavior;
        private int _previousOverlapHeight;
        /// <summary>
        /// True between ShowQrCode and HideQrCode. It stops a second ShowQrCode from overwriting
        /// the saved behaviour with the limiting one.
        /// </summary>
        private bool _scrollLimited;

        public CardActivityView(BaseActivity activity) : base(activity)
        {
            _qrCodeAnimation = new QrCodeAnimation(QrCodeContainer, AppBarLayoutBehavior);
            _qrCodeAnimation.ValueUpdate += AnimationUpdate;
        }

        private void AnimationUpdate(float fraction)
        {
            InvalidateDescriptionContainerPaddings();
            // With a negative limit the frame only refreshes paddings and layout, and does not
            // scroll.
            if (_limitScrollHeight >= 0)
            {
                // The scroll target moves from the start position to the limit. With limit 500,
                // distance 200 and fraction 0.25, the target is 500 + 150 = 650.
                var distanceAnimation = _distanceScroll * (1- fraction);
                NestedScrollVIew.SmoothScrollTo(0, _limitScrollHeight + (int)distanceAnimation);
            }
            QrCodeContainer.RequestLayout();
        }

        public override void SetDescription(string shortDescription, string longDescription = null)
        {
            base.SetDescription(shortDescription, longDescription);
            MeasureDescription();
        }

        public void ShowQrCode()
        {
            // Measure(0, 0) passes UNSPECIFIED specs, so MeasuredHeight is the container's natural
            // height even while it is Gone.
            QrCodeContainer.Measure(0, 0);
            var height = QrCodeContainer.MeasuredHeight;
            _limitScrollHeight = GetLimitOnTopScroll(height);
            
            // Below IceCreamSandwich there is no animation: the container is shown and the view
            // scrolls to a fixed 300 px.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich) //Код анимации
            {
                if (!_scrollLimited)
                {
                    // The original behaviour and overlap are saved only once, so HideQrCode can
                    // restore them.
                    _previousScrollBehavior = (NestedScrollVIew.LayoutParameters as CoordinatorLayout.LayoutParams)?.Behavior;
                    _previousOverlapHeight = AppBarLayoutBehavior.OverlapHeight;
                    _scrollLimited = true;
                }
                _qrCodeAnimation.Expand(height);
                // This must be computed with the new limit and before the limiting behaviour is
                // installed.
                _distanceScroll = NestedScrollVIew.ScrollY - _limitScrollHeight;
                NestedScrollVIew.SetBehavior(new LimitScrollingBehavior(_limitScrollHeight));
            }
            else
            {
                var scrollHeight = 300;
                QrCodeContainer.Visibility = ViewStates.Visible;
                NestedScrollVIew.SmoothScrollTo(0, scrollHeight);
            }
            QrCodeShown = true;
        }

        private int GetLimitOnTopScroll(int expandHeight)
        {
            // Visible height of the scroll area including its top margin.
            var contentContainerHeight = NestedScrollVIew.Height + (NestedScrollVIew.LayoutParameters as ViewGroup.MarginLayoutParams).TopMargin;
            var toolbarHeight = Toolbar.LayoutParameters.Height;
            // Space left in the scroll area after the QR code, gradient, bottom panel and toolbar.
            // A negative value is treated as 0.
            var difference = contentContainerHeight - expandHeight - GradientOverlay.Height  - BottomControlPanel.Height - toolbarHeight;
            var offset = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.qr_code_button_height);
            // Example: ImageHeight 900, offset 100, toolbar 150 and difference 50 give a limit of
            // 600.
            return ImageHeight - offset - toolbarHeight - Math.Max(difference, 0);
        }

        public void HideQrCode()
        {
            // The container is hidden even when no limit was installed. The restore steps run only
            // if ShowQrCode took the animated branch.
            QrCodeContainer.Visibility = ViewStates.Gone;
            if (_scrollLimited)
            {
                NestedScrollVIew.SetBehavior(_previousScrollBehavior);
                AppBarLayoutBehavior.OverlapHeight = _previousOverlapHeight;
                _scrollLimited = false;
                InvalidateDescriptionContainerPaddings();
                NestedScrollVIew.RequestLayout();
            }
            QrCodeShown = false;
        }

        private void MeasureDescription()
        {
            var descriptionContainerScreenWidth = Activity.GetScreenWidthPx();
            // Top padding is subtracted because InvalidateDescriptionContainerPaddings sets it
            // from the header height. What remains is the content height.
            var descriptionContainerHeight = DescriptionContainer.GetMeasureViewHeight(descriptionContainerScreenWidth) - DescriptionContainer.PaddingTop;
            var longDescriptionHeight = LongDescription.Visibility == ViewStates.Visible ? LongDescription.GetMeasureViewHeight(descriptionContainerScreenWidth) : 0;

            // From KitKat on, the full screen height is used; on older versions, the usable height
            // is used.
            var screenHeight = Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat ? Activity.GetScreenHeightPx() : Activity.GetUsableScreenHeightPx();
            var panelHeight = BottomControlPanel.Visibility == ViewStates.Visible ? Activity.Resources.GetDimensionPixelSize(Resource.Dimension.buy_panel_height) : 0;
            var hideLimit = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.header_image_descrption_hide_limit);

            int dx;
            // A description shorter than twice hideLimit gets no gradient and no extra image
            // height. A longer one gets hideLimit/2 extra only when the long description is
            // visible.
            if (descriptionContainerHeight < (hideLimit * 2))
            {
                GradientOverlay.Visibility = ViewStates.Gone;
                dx = 0;
            }
            else
            {
                dx = longDescriptionHeight > 0 ? hideLimit / 2 : 0;
            }

            // The image takes the height left after the panel and the description, plus dx.
            var maxImageHeight = screenHeight - panelHeight - descriptionContainerHeight + dx;

            // The floor is two thirds of the screen. With screen 1800, panel 150, description 1000
            // and dx 0, the result is 650, which is raised to 1198.
            ImageHeight = Math.Max(maxImageHeight, (int)(screenHeight * 0.666f));
        }
    }

    /// <summary>
    /// Класс для анимации показа QRCode
    /// </summary>
    public class QrCodeAnimation
    {
        private const int TransitionAnimationDuration = 300;
        private const int AlphaAnimationDuration = 300;

        private readonly QrCodeValidation _qrCodeContainer;
        private readonly SmoothAppBarLayout.Behavior _smoothAppBarBehavior;

        private ValueAnimator _animator;
        private int _normalHeight;

        private readonly int _maxOverlapHeight;
        public Action<float> ValueUpdate;

        public QrCodeAnimation(QrCodeValidation qrCodeContainer, SmoothAppBarLayout.Behavior smoothAppBarBehavior)
        {
            _qrCodeContainer = qrCodeContainer;
            _maxOverlapHeight = _qrCodeContainer.Context.Resources.GetDimensionPixelSize(Resource.Dimension.qr_code_button_height);
            _smoothAppBarBehavior = smoothAppBarBehavior;
        }

        public void Expand(int expandHeight)
        {
            _qrCodeContainer.Visibility = ViewStates.Visible;
            _normalHeight = expandHeight;
            // Height grows from 1 px to the measured height. The QR image and texts stay invisible
            // until the size animation ends.
            _qrCodeContainer.LayoutParameters.Height = 1;
            _qrCodeContainer.QrCode.Alpha = 0;
            _qrCodeContainer.CodeDigitalText.Alpha = 0;
            _qrCodeContainer.CodeDigitalHintText.Alpha = 0;

            _animator = ValueAnimator.OfInt(1, _normalHeight);
            _animator.SetDuration(TransitionAnimationDuration);
            _animator.Update += (sender, args) => {
                var val = (int)args.Animation.AnimatedValue;
                // On the last frame the height becomes -2 (WRAP_CONTENT), so the container then
                // follows its content instead of a fixed size.
                _qrCodeContainer.LayoutParameters.Height = args.Animation.AnimatedFraction == 1 ? -2 : val;
                // Subscribers receive the animated fraction from 0 to 1 on every frame.
                ValueUpdate?.Invoke(args.Animation.AnimatedFraction);
            };
            _animator.AnimationEnd += ExpandAnimationEnd;
            _animator.Start();
            // The app bar overlap jumps to the button height as the animation starts, not at its
            // end.
            _smoothAppBarBehavior.OverlapHeight = _maxOverlapHeight;
        }

        private Android.Views.Animations.Animation GetAlphaAnimation()
        {
            return new Android.Views.Animations.AlphaAnimation(0, 1) { Duration = AlphaAnimationDuration };
        }

        /// <summary>
        /// Restores full alpha on the three child views and fades each one in over 300 ms.
        /// </summary>
        private void ExpandAnimationEnd(object sender, System.EventArgs eventArgs)
        {
            _qrCodeContainer.QrCode.Alpha = 1;
            _qrCodeContainer.CodeDigitalText.Alpha = 1;
            _qrCodeContainer.CodeDigitalHintText.Alpha = 1;
            _qrCodeContainer.QrCode.StartAnimation(GetAlphaAnimation());
            _qrCodeContainer.CodeDigitalText.StartAnimation(GetAlphaAnimation());
            _qrCodeContainer.CodeDigitalHintText.StartAnimation(GetAlphaAnimation());
        }
    }
}
