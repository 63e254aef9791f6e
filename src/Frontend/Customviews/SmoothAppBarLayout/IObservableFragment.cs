/*
 * Lets a fragment hand over its scrolling view and respond with a bool to the smooth app bar's
 * vertical offset changes.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Frontend.Customviews.SmoothAppBarLayout
{
    public interface IObservableFragment
    {
        View GetScrollTarget();

        bool OnOffsetChanged(Customviews.SmoothAppBarLayout.SmoothAppBarLayout smoothAppBarLayout, View target, int verticalOffset);
    }
}
