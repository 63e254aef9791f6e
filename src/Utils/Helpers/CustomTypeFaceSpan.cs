using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace Utils.Helpers
{
    /// <summary>
    /// Span with its own typeface (a font from assets) and, when color is not -1, its own text color
    /// </summary>
    public class CustomTypeFaceSpan : TypefaceSpan
    {
        private readonly Typeface _typeface;
        private readonly int _color;

        public CustomTypeFaceSpan(string family, Typeface typeface, int color) : base(family)
        {
            _typeface = typeface;
            _color = color;
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            Apply(ds);
        }

        /// <summary>
        /// Measuring with the same typeface keeps the measured widths equal to the drawn ones.
        /// </summary>
        public override void UpdateMeasureState(TextPaint paint)
        {
            Apply(paint);
        }

        private void Apply(Paint paint)
        {
            if (_typeface != null)
                paint.SetTypeface(_typeface);
            // -1 means keep the paint's color. As ARGB, -1 is opaque white, so this span cannot
            // set white.
            if (_color != -1)
                paint.Color = new Color(_color);
        }
    }
}
