/*
 * SmoothScrollToPosition hands the target position to a private LinearSmoothScroller. That
 * scroller takes its scroll direction from this layout manager and overrides only the final
 * alignment: CalculateDtToFit ignores the snap preference and the view's end edge. The item
 * therefore lands at the same offset from the box start whether it came from above or below.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;

namespace Modules.DigitalOrdering
{
    /// <summary>
    /// Grid of the main screen; a smooth scroll to an item stops with the item ScrollTopOffSet below the top
    /// </summary>
    public class MainScreenGridLayoutManager : GridLayoutManager
    {
        public int ScrollTopOffSet { get; set; }

        public MainScreenGridLayoutManager(Context context, int spanCount) : base(context, spanCount)
        {
        }

        public override void SmoothScrollToPosition(RecyclerView recyclerView, RecyclerView.State state, int position)
        {
            var scroller = new TopOffsetSmoothScroller(recyclerView.Context, this) { TargetPosition = position };
            StartSmoothScroll(scroller);
        }

        private class TopOffsetSmoothScroller : LinearSmoothScroller
        {
            private readonly MainScreenGridLayoutManager _layoutManager;

            public TopOffsetSmoothScroller(Context context, MainScreenGridLayoutManager layoutManager) : base(context)
            {
                _layoutManager = layoutManager;
            }

            public override PointF ComputeScrollVectorForPosition(int targetPosition)
            {
                return _layoutManager.ComputeScrollVectorForPosition(targetPosition);
            }

            public override int CalculateDtToFit(int viewStart, int viewEnd, int boxStart, int boxEnd, int snapPreference)
            {
                // Example: box start 0, ScrollTopOffSet 48 and item top 300 give 0 + 48 - 300 =
                // -252, moving the item up to rest at 48; with the item top at 10 it gives 38,
                // moving it down.
                return boxStart + _layoutManager.ScrollTopOffSet - viewStart;
            }
        }
    }
}
