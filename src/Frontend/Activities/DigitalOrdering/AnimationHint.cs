/*
 * Builds the two timed animations for the hint overlay from geometry fixed at construction: a
 * background reveal that grows a circle from a given centre out to a given radius, and an entrance
 * for the description panel. The caller starts the background animator first and the panel
 * animation when it ends.
 */
using Android.Animation;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;

namespace Frontend.Activities.DigitalOrdering
{
    public class AnimationHint
    {
        private readonly int _centrCircleX;
        private readonly int _centrCircleY;
        private readonly int _descriptionHeight;
        private readonly int _backgroundMaxHeight;

        public AnimationHint(int centrCircleX, int centrCircleY,
                             int descriptionHeight, int backgroundMaxHeight)
        {
            _centrCircleX = centrCircleX;
            _centrCircleY = centrCircleY;
            _descriptionHeight = descriptionHeight;
            _backgroundMaxHeight = backgroundMaxHeight;
        }

        public AnimatorSet GetAnimationHintContainer(View hintDescription)
        {
            var animatorY = ObjectAnimator.OfFloat(hintDescription, "scaleY", 0f, 1f);
            var animatorAlpha = ObjectAnimator.OfFloat(hintDescription, "alpha", 0f, 1f);
            // The panel slides down from one full description height above its laid-out position
            // to zero, while it grows vertically and fades in over the same 500 ms.
            var animatorTranslate =
                    ObjectAnimator.OfFloat(hintDescription, "translationY", -_descriptionHeight, 0);

            AnimatorSet animatorSet = new AnimatorSet();
            animatorSet.SetInterpolator(new DecelerateInterpolator(1.5f));
            animatorSet.PlayTogether(animatorY, animatorAlpha, animatorTranslate);
            animatorSet.SetDuration(500);
            return animatorSet;
        }

        public Animator AnimatieBackground(View view)
        {
            Animator animator;
            // Circular reveal needs Lollipop (API 21) or later; older devices fall back to a 300
            // ms fade of the whole view.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                animator = ViewAnimationUtils.CreateCircularReveal(view, _centrCircleX,
                    _centrCircleY, 0, _backgroundMaxHeight);
            }
            else
            {
                animator = ObjectAnimator.OfFloat(view, "alpha", 0.0f, 1.0f);
            }

            animator.SetDuration(300);
            return animator;
        }
    }
}
