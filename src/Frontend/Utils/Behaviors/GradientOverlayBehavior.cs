/*
 * Slides an overlay view as a nested scroll view nears the end of its content. The overlay sits
 * pushed down by its own height until the remaining scroll distance drops below that height. The
 * first nested pre-scroll captures the scroll target and the overlay child, and registers this
 * behavior once as a scroll listener. Each later scroll change computes the distance left to the
 * bottom and sets the overlay's translation from it.
 */
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Frontend.Customviews.SmoothAppBarLayout;
using System;

namespace Frontend.Utils.Behaviors
{
	public class GradientOverlayBehavior : CoordinatorLayout.Behavior,
		NestedScrollView.IOnScrollChangeListener
	{
		private View _scrollTarget;
		private View _child;
		/// <summary>
		/// Set after the first registration attempt, even when the target was not an
		/// LpNestedScrollView, so no later attempt is made.
		/// </summary>
		private bool _initListener;

		/// <summary>
		/// The maximum scroll offset, or 0 when the content fits. For example, a height of 1000
		/// with no padding and a content bottom of 2500 gives 1500.
		/// </summary>
		private int _GetBottomScroll(NestedScrollView nestedScrollView)
		{
			int containerHeight = nestedScrollView.Height - nestedScrollView.PaddingTop - nestedScrollView.PaddingBottom;
			int scrollContentBottom = nestedScrollView.GetChildAt(0).Bottom;

			return Math.Max(0, scrollContentBottom - containerHeight);
		}

		protected void OnScrollChanged(View target, int y, int dy, bool accuracy)
		{
			NestedScrollView nestedScrollView = (target as NestedScrollView);

			if (nestedScrollView != null)
			{
				// The distance left before the bottom. At y 1400 with a maximum of 1500, this is
				// 100.
				int currentOffsetBottom = _GetBottomScroll(nestedScrollView) - y;

				_MoveGradientOverlay(currentOffsetBottom);
			}
		}

		/// <summary>
		/// With an overlay 200 px tall: an offset of 100 gives a translation of 100, an offset of 0
		/// gives 200, and any offset of 200 or more gives 0.
		/// </summary>
		private void _MoveGradientOverlay(int scrollBottomOffSet)
		{
			if (scrollBottomOffSet < _child.Height)
			{
				ViewCompat.SetTranslationY(_child, -scrollBottomOffSet + _child.Height);
			}
			else
			{
				ViewCompat.SetTranslationY(_child, 0);
			}

		}

		/// <summary>
		/// Accepts every nested scroll so that the pre-scroll callbacks, which do the setup, are
		/// delivered.
		/// </summary>
		public override bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View directTargetChild, View target, int nestedScrollAxes)
		{
			return true;
		}

		public override void OnNestedPreScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, int dx, int dy, int[] consumed)
		{
			_scrollTarget = GetScrollTarget(target);

			// InitChild runs in the same call, so _child is set before any scroll callback can
			// reach _MoveGradientOverlay.
			InitScrollTarget();
			InitChild(child as View);
		}

		private void InitChild(View child)
		{
			if(child != null)
			{
				_child = child;
			}
		}

		/// <summary>
		/// Other target types give null, which leaves the listener unregistered.
		/// </summary>
		private View GetScrollTarget(View target)
		{
			if (target is NestedScrollView || target is Android.Support.V7.Widget.RecyclerView)
			{
				return target;
			}
			return null;
		}

		public override void OnNestedScrollAccepted(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View directTargetChild, View target, int nestedScrollAxes)
		{
			// Runs the same setup as soon as a scroll is accepted, with zero deltas and no
			// consumed array.
			OnNestedPreScroll(coordinatorLayout, child, target, 0, 0, null);
		}

		private void InitScrollTarget()
		{
			if (_scrollTarget != null && !_initListener)
			{
				(_scrollTarget as LpNestedScrollView)?.AddOnScrollListener(this);
				_initListener = true;
			}
		}

		public void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
		{
			OnScrollChanged(v, scrollY, scrollY - oldScrollY, true);
		}
	}
}
