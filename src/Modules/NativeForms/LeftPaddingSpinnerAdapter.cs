/*
 * A string spinner adapter that restyles both the closed item and each drop-down row after the
 * base adapter inflates or reuses them. It sets the left padding to the general padding dimension
 * and the text color to DefaultTextColor.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Modules.NativeForms
{
    /// <summary>
    /// Spinner adapter of the form selects: the texts start with the form's left padding and have the form's text color
    /// </summary>
    public class LeftPaddingSpinnerAdapter : ArrayAdapter<string>
    {
        /// <summary>
        /// Read each time a row is styled, so a change shows on rows drawn after it.
        /// </summary>
        public Color DefaultTextColor { get; set; } = Color.Black;

        public LeftPaddingSpinnerAdapter(Context context, string[] options)
            : base(context, Android.Resource.Layout.SimpleSpinnerItem, options)
        {
            SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return Styled(base.GetView(position, convertView, parent));
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return Styled(base.GetDropDownView(position, convertView, parent));
        }

        private View Styled(View view)
        {
            var textView = view as TextView;
            // Rows that are not a TextView are returned untouched.
            if (textView != null)
            {
                var leftPadding = Context.Resources.GetDimensionPixelSize(Resource.Dimension.general_padding);
                // The layout's top, right and bottom padding are kept; only the left side changes.
                textView.SetPadding(leftPadding, textView.PaddingTop, textView.PaddingRight, textView.PaddingBottom);
                textView.SetTextColor(DefaultTextColor);
            }
            return view;
        }
    }
}
