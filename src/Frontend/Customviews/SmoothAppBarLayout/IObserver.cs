using Android.Views;
using Frontend.Customviews.SmoothAppBarLayout;
using TorriDor;
using System;

namespace Frontend.Customviews.SmoothAppBarLayout
{
    public interface IScrollTargetCallback
    {
        /// <summary>
        /// Return the scrollTarget, the scrollable view of AppBarLayout's offset.
        /// </summary>
        /// <param name="target">target usually is a Fragment's view</param>
        /// <returns>Return target to use the default target, null(nothing) while use the callback.</returns>
        View Callback(View target);
    }

    /// <summary>
    /// Exposes a scrollable view and takes one scroll listener for it.
    /// </summary>
    public interface IObserver
    {
        View GetView();

        void SetOnScrollListener(IOnScrollListener onScrollListener);
    }

    public interface IOnScrollListener
    {
        /// <summary>
        /// Position and change arrive together, so listeners need not keep the previous position.
        /// </summary>
        void OnScrollChanged(View view, int x, int y, int dx, int dy, bool accuracy);
    }

    public interface IOnOffsetChangedListener
    {
        /// <summary>
        /// force is passed to every listener alongside the new vertical offset.
        /// </summary>
        void OnOffsetChanged(Customviews.SmoothAppBarLayout.SmoothAppBarLayout smoothAppBarLayout, int verticalOffset, bool force);
    }
}
