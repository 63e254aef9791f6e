/*
 * Keeps an LpNestedScrollView from resting above a top scroll offset. Upward drags past the offset
 * are damped while they happen. When a scroll comes to rest above the offset, it is smoothly
 * scrolled back to it, either when the touch is released or when a coasting scroll nearly stops.
 * The behavior attaches to the scroll view itself on the first pre-scroll, and from then on acts
 * as its scroll and touch-up listener.
 */
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Views;
using Frontend.Customviews.SmoothAppBarLayout;

namespace Frontend.Utils.Behaviors
{
	public class LimitScrollingBehavior : CoordinatorLayout.Behavior,
		NestedScrollView.IOnScrollChangeListener,
		LpNestedScrollView.ITouchUpListener
	{
		private LpNestedScrollView _targetNestedScrollView;

		private readonly int _limitScrollTopOffSet;

		public LimitScrollingBehavior(int limitScrollTopOffSet)
		{
			_limitScrollTopOffSet = limitScrollTopOffSet;
		}

		/// <summary>
		/// dy &lt; 0 is a drag toward the top. With a limit of 300, a ScrollY of 320 and a dy of
		/// -40, the target would reach 280, so -32 is consumed and only -8 reaches the view.
		/// </summary>
		public override void OnNestedPreScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, int dx, int dy, int[] consumed)
		{
			InitScrollTarget(coordinatorLayout, child as LpNestedScrollView);

			if (_targetNestedScrollView != null && dy < 0)
			{
				int targetScroll = _targetNestedScrollView.ScrollY;

				if (_limitScrollTopOffSet > targetScroll + dy)
				{
					consumed[1] = (int)(dy * .8f);
				}
			}
		}

		private void InitScrollTarget(CoordinatorLayout coordinatorLayout, LpNestedScrollView nestedScrollView)
		{
			// The first non-null scroll view is kept for good, and later views are ignored.
			if (_targetNestedScrollView == null && nestedScrollView != null)
			{
				_targetNestedScrollView = nestedScrollView;
				nestedScrollView.AddOnScrollListener(this);
				nestedScrollView.SetTouchUpListener(this);
			}
		}

		/// <summary>
		/// Reports every fling as consumed.
		/// </summary>
		public override bool OnNestedFling(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, float velocityX, float velocityY, bool consumed)
		{
			return true;
		}

		public override bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View directTargetChild, View target, int nestedScrollAxes)
		{
			return true;
		}

		public void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
		{
			// Snaps only when no finger is down, the scroller is not already heading to the limit,
			// the view is above the limit, and the scroller's final Y is within 4 px of the
			// current position. For example, with a limit of 300, a scrollY of 120 and a FinalY of
			// 122, it snaps to 300.
			if (
				_targetNestedScrollView != null
				&& !_targetNestedScrollView.Touched
				&& _targetNestedScrollView.Scroller.FinalY != _limitScrollTopOffSet
				&& _limitScrollTopOffSet > scrollY
				&& Java.Lang.Math.Abs(_targetNestedScrollView.Scroller.FinalY - scrollY) < 4
			)
			{
				_targetNestedScrollView.SmoothScrollTo(0, _limitScrollTopOffSet);
			}
		}

		public bool TouchUpWithoutFling(int velocityY)
		{
			// If no target was captured, the lifted comparison with null is false, so the method
			// returns false.
			if (_limitScrollTopOffSet > _targetNestedScrollView?.ScrollY)
			{
				// Stops the nested scroll before scrolling smoothly to the limit.
				_targetNestedScrollView.StopNestedScroll();
				_targetNestedScrollView.SmoothScrollTo(0, _limitScrollTopOffSet);
				return true;
			}
			return false;
		}
	}
}
