using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;

namespace Utils.Customdrawables
{
    /// <summary>
    /// Circle filled with one color (background of the menu badges)
    /// </summary>
    public class ColorCircleDrawable : ShapeDrawable
    {
        public ColorCircleDrawable(Color color) : base(new OvalShape())
        {
            // The oval fills the bounds, so it is a circle only when the bounds are square.
            Paint.Color = color;
            Paint.AntiAlias = true;
        }
    }
}
