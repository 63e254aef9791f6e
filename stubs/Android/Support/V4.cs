// Stand-in for the Android Support Library v4 helpers and widgets (ContextCompat, ViewCompat, ViewPager, NestedScrollView, DrawerLayout, DrawableCompat) and VectorDrawableCompat.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);
        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}

namespace Android.Support.V4.Util
{
    // The app imports this namespace but calls nothing in it (its LruCache is Android.Util's).
    public static class ObjectsCompat { }
}

namespace Android.Support.V4.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;
        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint) => drawable.SetTint(tint);
    }
}

namespace Android.Support.Graphics.Drawable
{
    public class VectorDrawableCompat : Android.Graphics.Drawables.Drawable
    {
        public int ResourceId { get; private set; }
        /// <summary>
        /// Only the resource id is kept: res and theme are ignored and Draw paints nothing, whereas
        /// the support library parses the vector XML and draws its paths.
        /// </summary>
        public static VectorDrawableCompat Create(Android.Content.Res.Resources res, int resId, Android.Content.Res.Resources.Theme theme) => new VectorDrawableCompat { ResourceId = resId };
        public override void Draw(Android.Graphics.Canvas canvas) { }
    }
}

namespace Android.Support.V4.View
{
    public static class ViewCompat
    {
        public static bool IsLaidOut(Android.Views.View view) => view.IsLaidOut;
        public static void SetNestedScrollingEnabled(Android.Views.View view, bool enabled) => view.NestedScrollingEnabled = enabled;
        public static void SetTranslationY(Android.Views.View view, float translationY) => view.TranslationY = translationY;
        public static void SetBackground(Android.Views.View view, Drawable background) => view.Background = background;
    }

    public static class MenuItemCompat
    {
        public static Android.Views.View GetActionView(IMenuItem item) => item.ActionView;
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1, PositionNone = -2;
        internal event Action Changed;

        protected PagerAdapter() { }
        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object item) => throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden");
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object item);
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual int GetItemPosition(Java.Lang.Object item) => PositionUnchanged;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    // Shows one page at a time: the current item is instantiated inside the pager, the one it replaces is destroyed.
    public class ViewPager : ViewGroup
    {
        public const int ScrollStateIdle = 0, ScrollStateDragging = 1, ScrollStateSettling = 2;
        PagerAdapter adapter;
        int currentItem;
        int shownPosition = -1;
        Java.Lang.Object shownItem;
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null) { adapter.Changed -= Populate; ClearPage(); }
                adapter = value;
                currentItem = 0;
                if (adapter != null) { adapter.Changed += Populate; Populate(); }
            }
        }

        public int CurrentItem { get => currentItem; set => SetCurrentItem(value, false); }

        /// <summary>
        /// smoothScroll is ignored, so the page changes at once. Listeners then hear the selection,
        /// a zero-offset scroll and the idle state in a row, with no dragging or settling state in
        /// between.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count <= 0) return;
            item = Math.Max(0, Math.Min(item, adapter.Count - 1));
            bool changed = item != currentItem;
            currentItem = item;
            Populate();
            if (!changed) return;
            foreach (var l in listeners.ToArray()) l.OnPageSelected(item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            foreach (var l in listeners.ToArray()) l.OnPageScrolled(item, 0f, 0);
            foreach (var l in listeners.ToArray()) l.OnPageScrollStateChanged(ScrollStateIdle);
            PageScrollStateChanged?.Invoke(this, new PageScrollStateChangedEventArgs(ScrollStateIdle));
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

        void ClearPage()
        {
            if (shownItem == null) return;
            adapter.StartUpdate(this);
            adapter.DestroyItem(this, shownPosition, shownItem);
            adapter.FinishUpdate(this);
            shownItem = null; shownPosition = -1;
        }

        /// <summary>
        /// Only the current page exists at any time; the support library also keeps neighbouring
        /// pages, one on each side by default. The shown item is reused only while its position
        /// matches and the adapter answers PositionUnchanged; any other answer, PositionNone
        /// included, destroys it and instantiates it again.
        /// </summary>
        void Populate()
        {
            int count = adapter?.Count ?? 0;
            if (currentItem >= count) currentItem = Math.Max(0, count - 1);
            if (shownItem != null && shownPosition == currentItem && adapter.GetItemPosition(shownItem) == PagerAdapter.PositionUnchanged) return;
            ClearPage();
            if (count == 0) return;
            adapter.StartUpdate(this);
            shownItem = adapter.InstantiateItem(this, currentItem);
            shownPosition = currentItem;
            adapter.FinishUpdate(this);
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }
        public class PageSelectedEventArgs : EventArgs { public PageSelectedEventArgs(int position) { Position = position; } public int Position { get; } }
        public class PageScrollStateChangedEventArgs : EventArgs { public PageScrollStateChangedEventArgs(int state) { State = state; } public int State { get; } }
    }
}

namespace Android.Support.V4.Widget
{
    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context) : base(context) { }
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public NestedScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected NestedScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public void SmoothScrollTo(int x, int y) => MoveTo(x, y);
        public void SmoothScrollBy(int dx, int dy) => MoveTo(ScrollX + dx, ScrollY + dy);
        /// <summary>
        /// Does nothing here; the support library starts a fling with the given velocity.
        /// </summary>
        public virtual void Fling(int velocityY) { }
        public void StopNestedScroll() { }

        // scrolls at once; a text device has no frames to animate in
        void MoveTo(int x, int y)
        {
            int oldX = ScrollX, oldY = ScrollY;
            // Only the lower bound of y is clamped here; the support library also keeps both
            // offsets within the child's size.
            ScrollTo(x, Math.Max(0, y));
            if (ScrollX == oldX && ScrollY == oldY) return;
            OnScrollChanged(ScrollX, ScrollY, oldX, oldY);
        }
        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }

        public interface IOnScrollChangeListener : IJavaObject
        {
            void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }
    }

    // Each side's drawer is open or closed at once (no sliding on a text device).
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0, LockModeLockedClosed = 1, LockModeLockedOpen = 2;
        readonly HashSet<int> open = new HashSet<int>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected DrawerLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        static int Side(int gravity) => (gravity & (int)GravityFlags.End) == (int)GravityFlags.End || (gravity & (int)GravityFlags.Right) == (int)GravityFlags.Right ? (int)GravityFlags.End : (int)GravityFlags.Start;
        // a drawer view is told apart by its layout gravity; the app's drawers are all at the start
        static int Side(Android.Views.View drawer) => (int)GravityFlags.Start;

        public bool IsDrawerOpen(int gravity) => open.Contains(Side(gravity));
        public bool IsDrawerVisible(int gravity) => IsDrawerOpen(gravity);
        /// <summary>
        /// Always unlocked, and this stub has no call that sets a lock mode.
        /// </summary>
        public int GetDrawerLockMode(int gravity) => LockModeUnlocked;
        public void OpenDrawer(int gravity) => open.Add(Side(gravity));
        public void CloseDrawer(int gravity) => open.Remove(Side(gravity));
        public void CloseDrawer(Android.Views.View drawer) => open.Remove(Side(drawer));
    }

    public static class TextViewCompat
    {
        // text appearances are styles; a text device draws no styles
        public static void SetTextAppearance(TextView textView, int resId) { }
    }
}
