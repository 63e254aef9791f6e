using Android.Support.V7.Widget;
using Android.Views;

namespace TorriDor.Droid.Utils
{
    /// <summary>
    /// PagerSnapHelper that tells its callback (a page indicator) which view it snapped to
    /// </summary>
    public class LpPagerSnapHelper : PagerSnapHelper
    {
        public IPagerSnapHelperCallBack CallBack { get; set; }

        /// <summary>
        /// The callback fires on every call, even with a null view, before the view is returned.
        /// </summary>
        public override View FindSnapView(RecyclerView.LayoutManager layoutManager)
        {
            var view = base.FindSnapView(layoutManager);
            CallBack?.SelectedView(layoutManager, view);
            return view;
        }
    }
}
