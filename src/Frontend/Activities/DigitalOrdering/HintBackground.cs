/*
 * Paints a solid colour over the whole canvas and then clears the given rectangle with a Clear
 * transfer mode, leaving a transparent hole through which the content beneath stays visible.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Frontend.Activities.DigitalOrdering
{
    public class HintBackground : Drawable
    {
        Paint _paintBackground;
        private readonly Rect _transparentRect;
        private readonly Paint _transparentPaint;

        public HintBackground(Rect transparentRect, Color color)
        {
            _paintBackground = new Paint();
            _paintBackground.Color = color;
            _paintBackground.SetStyle(Paint.Style.Fill);

            _transparentRect = transparentRect;

            _transparentPaint = new Paint();
            _transparentPaint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.Clear));
        }

        public override int Opacity => -1;

        public override void Draw(Canvas canvas)
        {
            canvas.DrawRect(0, 0, canvas.Width, canvas.Height, _paintBackground);
            // The clear must come after the fill, otherwise the fill would cover the hole.
            canvas.DrawRect(_transparentRect, _transparentPaint);
        }

        /// <summary>
        /// Alpha and colour filter requests are ignored, so the colour set at construction is
        /// always used.
        /// </summary>
        public override void SetAlpha(int alpha)
        {
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
        }
    }
}
