/*
 * Creates drawables in code. GetReceiptBorderDrawable converts the tooth width from dp to pixels
 * and wraps a ReceiptBorderShape in a white anti-aliased ShapeDrawable. The shape then draws a
 * saw-tooth strip filling its current Width and Height.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;

namespace Utils.Customdrawables
{
    /// <summary>
    /// Drawables made in code
    /// </summary>
    public static class Drawables
    {
        private const float ReceiptToothWidthDp = 8f;

        /// <summary>Torn edge of a receipt: a row of white teeth across the width</summary>
        public static Drawable GetReceiptBorderDrawable(Context context)
        {
            // The tooth width in pixels is 8 dp times the display density; with density 2.0 each
            // tooth is 16 px wide.
            var drawable = new ShapeDrawable(new ReceiptBorderShape(ReceiptToothWidthDp * context.Resources.DisplayMetrics.Density));
            drawable.Paint.Color = Color.White;
            drawable.Paint.AntiAlias = true;
            return drawable;
        }

        private class ReceiptBorderShape : Shape
        {
            private readonly float _toothWidth;

            public ReceiptBorderShape(float toothWidth)
            {
                _toothWidth = toothWidth;
            }

            public override void Draw(Canvas canvas, Paint paint)
            {
                var path = new Path();
                // The path starts at the bottom-left corner. Each step rises to the top at the
                // middle of the tooth and falls back to the bottom at its end.
                path.MoveTo(0, Height);
                // The teeth are not fitted to the width. For Width 40 and 16 px teeth they start
                // at 0, 16 and 32, so the last one ends at 48, past the edge.
                for (float x = 0; x < Width; x += _toothWidth)
                {
                    path.LineTo(x + _toothWidth / 2, 0);
                    path.LineTo(x + _toothWidth, Height);
                }
                // Closing the path returns along the bottom edge to the start, so each tooth is a
                // filled triangle.
                path.Close();
                canvas.DrawPath(path, paint);
            }
        }
    }
}
