using System.Threading;
using Android.Support.V7.Widget;

namespace Modules.DigitalOrdering
{
    /// <summary>
    /// Scroll listener of the main screen list: releases ScrollEnded when a scroll started by the hint comes to rest
    /// </summary>
    public class HintListScrollListener : RecyclerView.OnScrollListener
    {
        public bool StartedAutoScrolling { get; set; }

        public SemaphoreSlim ScrollEnded { get; } = new SemaphoreSlim(0);

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);
            if (StartedAutoScrolling && newState == RecyclerView.ScrollStateIdle)
            {
                StartedAutoScrolling = false;
                ScrollEnded.Release();
            }
        }
    }
}
