using System;
using Android.Content;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Util;

namespace Frontend.Customviews.SmoothAppBarLayout
{
    /// <summary>
    /// App bar of the card screens; its Behavior keeps the collapsed height and the part hidden under the content
    /// </summary>
    public class SmoothAppBarLayout : AppBarLayout
    {
        protected SmoothAppBarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SmoothAppBarLayout(Context context) : base(context)
        {
        }

        public SmoothAppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Hides AppBarLayout.Behavior with new, so SmoothAppBarLayout.Behavior refers to this
        /// type. Its properties only hold values here.
        /// </summary>
        public new class Behavior : CoordinatorLayout.Behavior
        {
            /// <summary>Height of the bar when it is collapsed</summary>
            public int MinHeight { get; set; }

            /// <summary>Part of the bar that the content overlaps (a QR code block shown over the image)</summary>
            public int OverlapHeight { get; set; }
        }
    }
}
