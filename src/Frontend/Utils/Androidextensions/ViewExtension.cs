/*
 * Extension helpers for views: an integer id kept in a view tag, measuring and locating views,
 * CoordinatorLayout behaviors, hiding the keyboard, custom-font text, appending HTML, and short
 * fade or flash animations. The helpers are independent. GetElementId and SetElementId share the
 * tag key Resource.Id.viewIdExtension, and the text helpers load their fonts through FontsLoader.
 */
using System;
using Android.Animation;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Frontend.Helpers;
using Java.IO;
using Utils.Customdrawables;
using Utils.Helpers;
using Android.Support.V4.View;
//using Resource = Frontend.Resource;

namespace Frontend.Utils.Androidextensions
{
    public static class ViewExtension
    {
        /// <summary>
        /// The value is in milliseconds; the animation helpers below write 300 directly rather than
        /// reading this constant.
        /// </summary>
        public const int FastAnimationDuration = 300;

        /// <summary>
        /// SetElementId must have run on this view first; otherwise the tag is null and ToString
        /// throws.
        /// </summary>
        public static int GetElementId(this View v)
        {
            return Convert.ToInt32(v.GetTag(Resource.Id.viewIdExtension).ToString());
        }

        public static void SetElementId(this View v, int id)
        {
            v.SetTag(Resource.Id.viewIdExtension, id);
        }

        public static void SetBackground(this View view, Drawable drawable)
        {
            ViewCompat.SetBackground(view, drawable);
        }

        /// <summary>
        /// Gives the view's top minus the container's top in screen coordinates, so it is positive
        /// when the view is lower: a view at y=500 inside a container at y=200 gives 300. One array
        /// is reused for both reads.
        /// </summary>
        public static int GetVerticalDistToView(this View containerView, View view)
        {
            var counterPoint = new int[2];
            view.GetLocationOnScreen(counterPoint);
            var initY = counterPoint[1];
            containerView.GetLocationOnScreen(counterPoint);
            var termY = counterPoint[1];

            return initY - termY;
        }

        /// <summary>
        /// Does nothing unless the view's layout params are CoordinatorLayout params, which is
        /// where the behavior is stored.
        /// </summary>
        public static void SetBehavior(this View view, CoordinatorLayout.Behavior behavior)
        {
            var layoutParams = view.LayoutParameters as CoordinatorLayout.LayoutParams;
            if (layoutParams != null)
            {
                layoutParams.Behavior = behavior;
            }

        }

        public static CoordinatorLayout.Behavior GetBehavior(View view)
        {
            // Returns null when the view is not laid out by a CoordinatorLayout.
            return (view.LayoutParameters as CoordinatorLayout.LayoutParams)?.Behavior;
        }

        public static void HideSoftKeyboard(this View view)
        {
            // Any failure here, such as a missing service or window token, is swallowed, so
            // callers need no guard.
            try
            {
                var imm = (Android.Views.InputMethods.InputMethodManager)view.Context.GetSystemService("input_method");
                imm.HideSoftInputFromWindow(view.WindowToken, 0);
            }
            catch (Exception)
            {
            }
        }

        public static int GetMeasureViewHeight(this View view, int screenWidth)
        {
            // The height spec of 0 is UNSPECIFIED mode with size 0, so the view reports its
            // natural height for the exact width given.
            var widthSpec = View.MeasureSpec.MakeMeasureSpec(screenWidth, MeasureSpecMode.Exactly);
            view.Measure(widthSpec, 0);
            return view.MeasuredHeight;
        }

        public static void SetTextWithLastSymbolCoin(this TextView textView, string text)
        {
            var spText = new SpannableStringBuilder(text);
            // Only the final character gets the coin font: for "12.5X" only "X" is spanned. An
            // empty string gives startIndex -1, which SetSpan rejects.
            int startIndex = spText.Length() - 1;
            var coinTypeface = FontsLoader.LoadTypeface(textView.Context, "coin_font.ttf");
            var selectS = new CustomTypeFaceSpan("", coinTypeface, -1);
            spText.SetSpan(selectS, startIndex, startIndex + 1, SpanTypes.ExclusiveExclusive);
            textView.SetText(spText, TextView.BufferType.Normal);
        }

        public static void SetIconFontSymbol(this TextView textView, string icon)
        {
            // The icon font applies to the whole view, so the icon string must consist of glyphs
            // from that font.
            var tf = FontsLoader.LoadTypeface(textView.Context, "icon_fonts.ttf");
            textView.SetTypeface(tf, Android.Graphics.TypefaceStyle.Normal);
            textView.Text = icon;
        }

        public static void AppendHtml(this TextView textView, string html)
        {
            // On N and later the framework adds line breaks after list items and blockquotes;
            // older versions parse with no image getter and a ListTagHandler for tags the
            // framework does not handle.
            var rez = Build.VERSION.SdkInt >= BuildVersionCodes.N ?
                Android.Text.Html.FromHtml(html, FromHtmlOptions.SeparatorLineBreakListItem | FromHtmlOptions.SeparatorLineBreakBlockquote) :
                Android.Text.Html.FromHtml(html, null, new ListTagHandler());

            // The parsed text is appended, not substituted, and the link movement method then
            // makes its URL spans respond to taps.
            textView.Append(rez);
            textView.LinksClickable = true;
            textView.MovementMethod = LinkMovementMethod.Instance;
        }

        public static void SetFadeAnimations(this ViewSwitcher viewSwitcher)
        {
            // Each switch fades the incoming view in and the outgoing view out over 300 ms.
            var animFadeIn = new AlphaAnimation(0, 1) { Duration = 300 };
            viewSwitcher.InAnimation = animFadeIn;
            var animFadeOut = new AlphaAnimation(1, 0) { Duration = 300 };
            viewSwitcher.OutAnimation = animFadeOut;
        }

        public static void StartFadeIn(this View view)
        {
            view.Visibility = ViewStates.Visible;
            var fadeIn = new AlphaAnimation(0.0f, 1.0f) { Duration = 300 };
            view.StartAnimation(fadeIn);
        }

        /// <summary>
        /// Asks the parent to bring the view into focus, then animates its background from
        /// transparent to the flash color and back. One reverse repeat makes 300 ms out plus 300 ms
        /// back. The view must have a parent.
        /// </summary>
        public static void Flash(this View view, Android.Graphics.Color flashColor)
        {
            var backColor = ContextCompat.GetColor(view.Context, Android.Resource.Color.Transparent);

            view.Parent.RequestChildFocus(view, view);

            var objectAnimator = ObjectAnimator.OfInt(view, "backgroundColor", backColor, flashColor.ToArgb());
            objectAnimator.SetDuration(300);
            // ArgbEvaluator blends each channel separately; plain int interpolation across packed
            // ARGB values would pass through unrelated colors.
            objectAnimator.SetEvaluator(new ArgbEvaluator());
            objectAnimator.RepeatMode = ValueAnimatorRepeatMode.Reverse;
            objectAnimator.RepeatCount = 1;
            objectAnimator.Start();
        }
    }
}
