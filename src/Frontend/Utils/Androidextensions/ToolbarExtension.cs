/*
 * Recolors a support Toolbar's icons and action menu with one color. SetColoredToolbar applies a
 * SrcIn filter to the overflow icon and to each direct ImageButton child, then passes each
 * ActionMenuView child to SetColoredActionMenu. That method tints the compound drawables of
 * AppCompatTextView items and, through ColoredAllTextViews, sets the text color of TextViews
 * directly inside LinearLayout items.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using ActionMenuView = Android.Support.V7.Widget.ActionMenuView;

namespace Frontend.Utils.Androidextensions
{
    public static class ToolbarExtension
    {
        public static void SetColoredToolbar(this Android.Support.V7.Widget.Toolbar toolbar, int intColor)
        {
            // The int is read as packed ARGB, so 0xFFFF0000 gives opaque red.
            var color = new Android.Graphics.Color(intColor);

            if (toolbar.OverflowIcon != null)
            {
                // SrcIn keeps the icon's alpha shape and fills its visible pixels with the color.
                toolbar.OverflowIcon.SetColorFilter(color, PorterDuff.Mode.SrcIn);
                toolbar.OverflowIcon.InvalidateSelf();
            }

            // Only children present at call time are visited, so call this after the menu has been
            // inflated.
            for (int i = 0; i < toolbar.ChildCount; i++)
            {
                var toolbarChildView = toolbar.GetChildAt(i);
                if (toolbarChildView is ImageButton)
                {
                    var btn = (ImageView)(toolbarChildView as ImageButton);
                    btn.Drawable.SetColorFilter(color, PorterDuff.Mode.SrcIn);
                    btn.Drawable.InvalidateSelf();
                }
                if (toolbarChildView is ActionMenuView)
                {
                    (toolbarChildView as ActionMenuView).SetColoredActionMenu(color);
                }
            }
        }

        public static void SetColoredActionMenu(this ActionMenuView actionMenuView, Android.Graphics.Color color)
        {
            for (var i = 0; i < actionMenuView.ChildCount; i++)
            {
                var view = actionMenuView.GetChildAt(i);
                // The two type checks are independent, so a view that matches both gets both
                // treatments.
                if (view is AppCompatTextView)
                {
                    (actionMenuView.GetChildAt(i) as AppCompatTextView).SetTintColorCompoundDrawables(color);
                }
                if (view is LinearLayout)
                {
                    ColoredAllTextViews(view as ViewGroup, color);
                }
            }
        }

        /// <summary>
        /// Only direct children are recolored; the null-conditional skips children that are not
        /// TextViews, and nested groups are not entered.
        /// </summary>
        public static void ColoredAllTextViews(ViewGroup viewGroup, Android.Graphics.Color color)
        {
            for (var i = 0; i < viewGroup.ChildCount; i++)
            {
                (viewGroup.GetChildAt(i) as TextView)?.SetTextColor(color);
            }
        }

        public static void SetTintColorCompoundDrawables(this TextView textView, Android.Graphics.Color color)
        {
            // The array holds the left, top, right and bottom drawables, and unset slots are null.
            foreach (var drawable in textView.GetCompoundDrawables())
            {
                if (drawable != null)
                {
                    drawable.SetColorFilter(color, PorterDuff.Mode.SrcIn);
                    drawable.InvalidateSelf();
                }
            }
        }
    }
}
