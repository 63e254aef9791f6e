/*
 * Draws one translucent circle per page and an opaque fill circle over the current page, centred
 * in the view. It follows either a ViewPager through page-change callbacks or a RecyclerView
 * through LpPagerSnapHelper, which reports each snapped view to SelectedView. In snap mode the
 * fill jumps between whole pages using _snapPage. Otherwise it slides with the scroll using
 * _currentPage plus _pageOffset. Each setter calls Invalidate so that OnDraw repaints with the new
 * state.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using TorriDor.Droid.Utils;

namespace TorriDor.Droid.Customviews
{
    /// <summary>
    /// Row of circles under a pager (ViewPager, or a RecyclerView with LpPagerSnapHelper); the filled one is the current page
    /// </summary>
    public class CirclePageIndicator : View, IPageIndicator, IPagerSnapHelperCallBack
    {
        private const float DefaultRadiusDp = 2f;

        private readonly Paint _paintPage = new Paint(PaintFlags.AntiAlias);
        private readonly Paint _paintFill = new Paint(PaintFlags.AntiAlias);
        private ViewPager _viewPager;
        private RecyclerView _recyclerView;
        private int _currentPage;
        /// <summary>
        /// Page the fill sits on in snap mode; it changes only on selection, not while scrolling.
        /// </summary>
        private int _snapPage;
        /// <summary>
        /// Fraction of the way from _currentPage to the next page, as reported by OnPageScrolled.
        /// </summary>
        private float _pageOffset;
        private bool _snap;
        private float _radiusMultiplier = 1f;
        private int _scrollState;

        /// <summary>
        /// Runtime constructor for wrapping an existing Java object; it skips Init, so the colors
        /// set there are not applied.
        /// </summary>
        protected CirclePageIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CirclePageIndicator(Context context) : base(context)
        {
            Init();
        }

        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            // Background circles are white with alpha 126 of 255, about half transparent.
            _paintPage.Color = new Color(255, 255, 255, 126);
            _paintFill.Color = Color.White;
        }

        public void SetSnap(bool snap)
        {
            _snap = snap;
            Invalidate();
        }

        public void SetRadiusMultipier(float multiplier)
        {
            _radiusMultiplier = multiplier;
            Invalidate();
        }

        public void SetFillColor(Color color)
        {
            _paintFill.Color = color;
            Invalidate();
        }

        public void SetViewPager(ViewPager view)
        {
            // Setting the same pager again returns early so the listener isn't added twice.
            if (_viewPager == view)
                return;
            _viewPager = view;
            _viewPager.AddOnPageChangeListener(this);
            Invalidate();
        }

        public void SetViewPager(ViewPager view, int initialPosition)
        {
            SetViewPager(view);
            SetCurrentItem(initialPosition);
        }

        public void SetSnapHelper(LpPagerSnapHelper snapHelper, RecyclerView recyclerView)
        {
            // The snap helper's callback is replaced by this indicator; the RecyclerView is kept
            // only to count pages.
            _recyclerView = recyclerView;
            snapHelper.CallBack = this;
            Invalidate();
        }

        public void SetCurrentItem(int item)
        {
            // The fields are set directly as well, so the indicator is right before any pager
            // callback arrives or when only a RecyclerView is used.
            _viewPager?.SetCurrentItem(item, true);
            _currentPage = item;
            _snapPage = item;
            Invalidate();
        }

        public int GetCurrentPage()
        {
            return _currentPage;
        }

        public void NotifyDataSetChanged()
        {
            Invalidate();
        }

        public void SelectedView(RecyclerView.LayoutManager layoutManager, View view)
        {
            // A null snap view leaves the current state unchanged.
            if (view == null)
                return;
            _currentPage = layoutManager.GetPosition(view);
            _snapPage = _currentPage;
            // A snapped view is a whole page, so no partial offset remains.
            _pageOffset = 0;
            Invalidate();
        }

        public void OnPageScrollStateChanged(int state)
        {
            _scrollState = state;
        }

        /// <summary>
        /// Called repeatedly while dragging. position is the page on the left and positionOffset
        /// its share of the way to the next one, so 2 and 0.25 put the sliding fill a quarter step
        /// past the third circle.
        /// </summary>
        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            _currentPage = position;
            _pageOffset = positionOffset;
            Invalidate();
        }

        public void OnPageSelected(int position)
        {
            // Outside snap mode a selection is applied only when idle, so it doesn't override the
            // position OnPageScrolled is tracking mid-swipe.
            if (_snap || _scrollState == ViewPager.ScrollStateIdle)
            {
                _currentPage = position;
                _snapPage = position;
                Invalidate();
            }
        }

        /// <summary>
        /// Uses the ViewPager's adapter count first, then the RecyclerView's item count, and 0 when
        /// neither is attached.
        /// </summary>
        private int PagesCount =>
            _viewPager?.Adapter?.Count ?? _recyclerView?.GetAdapter()?.ItemCount ?? 0;

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            var count = PagesCount;
            if (count == 0)
                return;
            // The radius is 2 dp scaled by the multiplier and the display density. Centres are
            // three radii apart, which leaves a gap of one radius. With density 2 and multiplier 1
            // the radius is 4 px and the step 12 px. Five pages in a 100 px view give left = (100
            // - 48) / 2 = 26, with centres at 26, 38, 50, 62 and 74.
            var radius = DefaultRadiusDp * _radiusMultiplier * Resources.DisplayMetrics.Density;
            var step = radius * 3;
            var left = (Width - step * (count - 1)) / 2f;
            var y = Height / 2f;
            for (int i = 0; i < count; i++)
                canvas.DrawCircle(left + i * step, y, radius, _paintPage);
            // The fill is drawn last so it covers the background circle under it; while sliding,
            // its x lies between two circles.
            var fillX = left + (_snap ? _snapPage : _currentPage + _pageOffset) * step;
            canvas.DrawCircle(fillX, y, radius, _paintFill);
        }
    }
}
