/*
 * Changes toolbar and status-bar appearance as an AppBarLayout scrolls. AnimateToolBarByAppBar
 * listens for offset changes and plays all of its animators together, from the previous offset to
 * the new one. Each animator must also implement IAppBarLayoutDependencyAnimator, whose MaxValue
 * is filled from the app bar's total scroll range on the first change. DrawableAlphaAnimator turns
 * the animated offset into a drawable alpha, and ColorTextAnimator turns it into a toolbar colour
 * between two ends.
 */
using Android.Animation;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Frontend.Utils.Androidextensions;
using Java.Lang;

namespace Frontend.Activities.Viewhelpers
{
    public class AnimateToolBarByAppBar : Object, AppBarLayout.IOnOffsetChangedListener
    {
        private readonly ValueAnimator[] _animators;
        private readonly AnimatorSet _animatorSet;
        /// <summary>
        /// Offset seen on the previous call. It starts at 0, the fully expanded position.
        /// </summary>
        private int _lastVerticalOffSet;

        public AnimateToolBarByAppBar(ValueAnimator[] animators)
        {
            _animators = animators;
            _animatorSet = new AnimatorSet();
            _animatorSet.PlayTogether(_animators);
        }

        public void OnOffsetChanged(AppBarLayout layout, int verticalOffset)
        {
            // An unchanged offset is ignored, so the running animation is not cancelled for
            // nothing.
            if (_lastVerticalOffSet == verticalOffset) return;
            _animatorSet.Cancel();
            foreach (var valueAnimator in _animators)
            {
                // The cast throws InvalidCastException for an animator that lacks
                // IAppBarLayoutDependencyAnimator.
                var animator = (IAppBarLayoutDependencyAnimator)valueAnimator;
                // MaxValue 0 means the range is not known yet, so it is set on the first offset
                // change.
                if (animator.MaxValue == 0)
                    animator.MaxValue = layout.TotalScrollRange;
                // AppBarLayout offsets are zero or negative, so negating them gives
                // 0..TotalScrollRange. For example, -120 then -180 animates from 120 to 180.
                valueAnimator.SetIntValues(-_lastVerticalOffSet, -verticalOffset);
            }
            // The rate is 300 px per second: a 60 px change runs 60*1000/300 = 200 ms.
            _animatorSet.SetDuration(Math.Abs(_lastVerticalOffSet - verticalOffset) * 1000 / 300);
            _animatorSet.Start();
            _lastVerticalOffSet = verticalOffset;
        }
    }

    /// <summary>
    /// Animators toolbar's "ColorDrawable" and statusBar's "ColorDrawable" as changing "verticalOffset" in "OnOffsetChanged" of "IOnOffsetChangedListener"
    /// </summary>
    public class DrawableAlphaAnimator : ValueAnimator, ValueAnimator.IAnimatorUpdateListener, IAppBarLayoutDependencyAnimator
    {
        private readonly Android.Graphics.Drawables.Drawable _drawable;

        public DrawableAlphaAnimator(Android.Graphics.Drawables.Drawable drawableTarget)
        {
            _drawable = drawableTarget;
            AddUpdateListener(this);
            MaxValue = 0;
            // The drawable starts fully transparent and becomes opaque as the bar collapses.
            _drawable.Alpha = 0;
        }

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            // Frames before MaxValue is set are skipped, which also avoids dividing by zero.
            if (MaxValue > 0)
            {
                // Integer scaling to 0..255. With MaxValue 400 and value 200, alpha is 51000/400 =
                // 127.
                var value = ((int)AnimatedValue) * 255 / (MaxValue);
                _drawable.Alpha = value;
                _drawable.InvalidateSelf();
            }
            
        }

        public int MaxValue { get; set; }
    }

    public class ColorTextAnimator : ValueAnimator, ValueAnimator.IAnimatorUpdateListener, IAppBarLayoutDependencyAnimator
    {
        private readonly Android.Support.V7.Widget.Toolbar _toolbar;
        private readonly int _startColor;
        private readonly int _endColor;
        private ArgbEvaluator _evaluator;

        public ColorTextAnimator(Android.Support.V7.Widget.Toolbar toolbar, int startColor, int endColor)
        {
            _toolbar = toolbar;
            _startColor = startColor;
            _endColor = endColor;
            _evaluator = new ArgbEvaluator();
            AddUpdateListener(this);
            MaxValue = 0;
            // The start colour is applied at once, before any offset change.
            _toolbar.SetColoredToolbar(startColor);
        }

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            if (MaxValue > 0)
            {
                // The fraction is 0 when expanded and 1 when fully collapsed. ArgbEvaluator blends
                // from _startColor toward _endColor by that fraction.
                var fraction = ((int)AnimatedValue) / (float)MaxValue;
                var color = (int)_evaluator.Evaluate(fraction, _startColor, _endColor);
                _toolbar.SetColoredToolbar(color);
            }
        }

        public int MaxValue { get; set; }
    }
}
