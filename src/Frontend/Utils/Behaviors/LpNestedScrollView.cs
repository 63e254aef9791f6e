/*
 * A scroll view that passes each scroll change to any number of listeners and tracks whether a
 * finger is down. When a touch ends and the base handling started no fling, one listener may take
 * over the scroll. Fling also runs a private OverScroller with the same start and velocity, so
 * callers can read where that fling would end.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Frontend.Utils.Behaviors
{
	/// <summary>
	/// NestedScrollView with several scroll listeners, a touch state and a touch-up callback when the touch ends without a fling
	/// </summary>
	public class LpNestedScrollView : NestedScrollView
	{
		public interface ITouchUpListener
		{
			/// <summary>Return true when the listener took over the scroll</summary>
			bool TouchUpWithoutFling(int velocityY);
		}

		private readonly List<IOnScrollChangeListener> _scrollListeners = new List<IOnScrollChangeListener>();
		private ITouchUpListener _touchUpListener;
		private bool _flung;

		public bool Touched { get; private set; }

		/// <summary>Scroller of the last fling (FinalY is where it ends)</summary>
		public OverScroller Scroller { get; private set; }

		protected LpNestedScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public LpNestedScrollView(Context context) : base(context)
		{
			Scroller = new OverScroller(context);
		}

		public LpNestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Scroller = new OverScroller(context);
		}

		public void AddOnScrollListener(IOnScrollChangeListener listener)
		{
			if (!_scrollListeners.Contains(listener))
				_scrollListeners.Add(listener);
		}

		public void SetTouchUpListener(ITouchUpListener listener)
		{
			_touchUpListener = listener;
		}

		protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
		{
			base.OnScrollChanged(l, t, oldl, oldt);
			// Looping over a copy lets a listener add another listener during the callback without
			// breaking the loop.
			foreach (var listener in _scrollListeners.ToArray())
				listener.OnScrollChange(this, l, t, oldl, oldt);
		}

		public override void Fling(int velocityY)
		{
			_flung = true;
			// Only Y moves, and the range of 0 to int.MaxValue means FinalY depends on the
			// velocity alone, not on the content height.
			Scroller.Fling(ScrollX, ScrollY, 0, velocityY, 0, 0, 0, int.MaxValue);
			base.Fling(velocityY);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			switch (e.Action)
			{
				case MotionEventActions.Down:
					Touched = true;
					break;
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
					Touched = false;
					// The flag is cleared before the base handler runs, so afterwards it is true
					// only if that handler called Fling for this touch.
					_flung = false;
					var handled = base.OnTouchEvent(e);
					// A listener that returns true consumes the event; the velocity passed is
					// always 0.
					if (!_flung && _touchUpListener != null && _touchUpListener.TouchUpWithoutFling(0))
						return true;
					return handled;
			}
			return base.OnTouchEvent(e);
		}
	}
}
