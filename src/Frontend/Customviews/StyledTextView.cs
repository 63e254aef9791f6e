using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Frontend.Customviews
{
    /// <summary>
    /// TextView of the app's style (base of the app's own text views)
    /// </summary>
    public class StyledTextView : TextView
    {
        /// <summary>
        /// Used by the runtime to wrap an existing Java object.
        /// </summary>
        protected StyledTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public StyledTextView(Context context) : base(context)
        {
        }

        public StyledTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Passes the default style attribute through to TextView.
        /// </summary>
        public StyledTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
    }
}
