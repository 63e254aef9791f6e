/*
 * Tints a drawable one color through the support library compat wrapper and returns the wrapped
 * drawable, which callers must use in place of the original.
 */
using Android.Support.V4.Graphics.Drawable;

using Color = Android.Graphics.Color;
using Drawable = Android.Graphics.Drawables.Drawable;

namespace Frontend.Utils.Androidextensions
{
    public static class DrawableExtension
    {
        public static Drawable ColoredVectorDrawable(this Drawable drawable, int color)
        {
            // Mutate keeps the tint from spreading to other drawables that share the same constant
            // state.
            var wrappedDrawable = DrawableCompat.Wrap(drawable).Mutate();
            DrawableCompat.SetTint(wrappedDrawable, color);
            return wrappedDrawable;
        }
    }
}
