/*
 * A page indicator bound to a ViewPager, which also receives the pager's page change callbacks
 * through the inherited listener interface.
 */
using Android.Support.V4.View;

namespace TorriDor.Droid.Customviews
{
    public interface IPageIndicator : ViewPager.IOnPageChangeListener
    {
        void SetViewPager(ViewPager view);
        void SetViewPager(ViewPager view, int initialPosition);
        void SetCurrentItem(int item);
        void NotifyDataSetChanged();
    }
}
