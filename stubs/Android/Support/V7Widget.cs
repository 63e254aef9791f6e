// Stand-in for the Android Support Library v7 widgets (Android.Support.V7.Widget: RecyclerView and its layout managers, Toolbar, CardView, SearchView, AppCompat widgets; Android.Support.V7.Widget.Helper).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    // Lays out every item of its adapter as a child (a text device has no viewport to fill);
    // the layout pass runs on the UI queue after the adapter or its data change, or when the device calls Populate.
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1, ScrollStateIdle = 0, ScrollStateDragging = 1, ScrollStateSettling = 2;
        Adapter adapter;
        LayoutManager layoutManager;
        RecycledViewPool pool;
        bool layoutPending;
        readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
        readonly Dictionary<Android.Views.View, ViewHolder> holders = new Dictionary<Android.Views.View, ViewHolder>();
        internal int ScrolledPosition { get; private set; }

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool HasFixedSize { get; set; }

        public void SetAdapter(Adapter value)
        {
            adapter?.observers.Remove(this);
            adapter = value;
            adapter?.observers.Add(this);
            foreach (var v in new List<Android.Views.View>(holders.Keys)) RemoveView(v);
            holders.Clear();
            RequestItemsLayout();
        }
        public Adapter GetAdapter() => adapter;
        public void SetLayoutManager(LayoutManager value)
        {
            if (layoutManager != null) layoutManager.recyclerView = null;
            layoutManager = value;
            if (value != null) value.recyclerView = this;
            RequestItemsLayout();
        }
        public LayoutManager GetLayoutManager() => layoutManager;
        public void AddItemDecoration(ItemDecoration decor) { decorations.Add(decor); RequestItemsLayout(); }
        public void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);
        public void RemoveOnScrollListener(OnScrollListener listener) => scrollListeners.Remove(listener);
        public RecycledViewPool GetRecycledViewPool() => pool ??= new RecycledViewPool();
        public ViewHolder GetChildViewHolder(Android.Views.View child) => child != null && holders.TryGetValue(child, out var vh) ? vh : null;
        public int GetChildAdapterPosition(Android.Views.View child) => GetChildViewHolder(child)?.AdapterPosition ?? NoPosition;

        public void ScrollToPosition(int position) { ScrolledPosition = position; DispatchScrolled(0, 0); }
        public void SmoothScrollToPosition(int position) => layoutManager?.SmoothScrollToPosition(this, new State(), position);

        // a scroll happens at once: listeners see it start, move and come to rest
        internal void ScrollNow(int position)
        {
            ScrolledPosition = position;
            foreach (var l in scrollListeners.ToArray()) l.OnScrollStateChanged(this, ScrollStateSettling);
            DispatchScrolled(0, 0);
            foreach (var l in scrollListeners.ToArray()) l.OnScrollStateChanged(this, ScrollStateIdle);
        }
        void DispatchScrolled(int dx, int dy) { foreach (var l in scrollListeners.ToArray()) l.OnScrolled(this, dx, dy); }

        internal void RequestItemsLayout()
        {
            if (layoutPending) return;
            layoutPending = true;
            Android.App.DeviceHost.Post(() => { if (layoutPending) Populate(); }, 0);
        }

        // builds one child per adapter item, reusing the view holders of the last pass by view type
        public void Populate()
        {
            layoutPending = false;
            if (adapter == null || layoutManager == null) return;
            var scrap = new Dictionary<int, Queue<ViewHolder>>();
            for (int i = 0; i < ChildCount; i++)
            {
                var vh = GetChildViewHolder(GetChildAt(i));
                if (vh == null) continue;
                if (!scrap.TryGetValue(vh.ItemViewType, out var q)) scrap[vh.ItemViewType] = q = new Queue<ViewHolder>();
                q.Enqueue(vh);
            }
            RemoveAllViews();
            holders.Clear();
            var state = new State();
            int count = adapter.ItemCount;
            for (int position = 0; position < count; position++)
            {
                int type = adapter.GetItemViewType(position);
                var vh = (scrap.TryGetValue(type, out var q) && q.Count > 0 ? q.Dequeue() : pool?.GetRecycledView(type)) ?? adapter.CreateViewHolder(this, type);
                adapter.BindViewHolder(vh, position);
                var lp = vh.ItemView.LayoutParameters as LayoutParams ?? (vh.ItemView.LayoutParameters != null ? new LayoutParams(vh.ItemView.LayoutParameters) : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
                holders[vh.ItemView] = vh;
                AddView(vh.ItemView, -1, lp);
                // The offsets a decoration writes go into a fresh Rect that is then dropped, so
                // decorations never pad or move an item here, while the support library adds them
                // around the child.
                foreach (var d in decorations) d.GetItemOffsets(new Rect(), vh.ItemView, this, state);
            }
            foreach (var q in scrap.Values) foreach (var vh in q) GetRecycledViewPool().PutRecycledView(vh);
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> observers = new List<RecyclerView>();
            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }
            public bool HasStableIds { get; set; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => NoPosition;

            public ViewHolder CreateViewHolder(ViewGroup parent, int viewType)
            {
                var vh = OnCreateViewHolder(parent, viewType);
                vh.ItemViewType = viewType;
                return vh;
            }
            public void BindViewHolder(ViewHolder holder, int position)
            {
                holder.AdapterPosition = position;
                OnBindViewHolder(holder, position);
            }
            public void NotifyDataSetChanged() { foreach (var rv in observers.ToArray()) rv.RequestItemsLayout(); }
            /// <summary>
            /// A removal lays out the whole list again through the data-set path, where the support
            /// library reports only the one removed item and can animate it.
            /// </summary>
            public void NotifyItemRemoved(int position) => NotifyDataSetChanged();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(Android.Views.View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }
            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public Android.Views.View ItemView { get; }
            public int AdapterPosition { get; internal set; } = NoPosition;
            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView recyclerView;
            protected LayoutManager() { }
            protected LayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public int PaddingTop => recyclerView?.PaddingTop ?? 0;
            public int GetPosition(Android.Views.View view) => recyclerView?.GetChildAdapterPosition(view) ?? NoPosition;
            /// <summary>
            /// This is the child's own top, while the support library subtracts the top decoration
            /// inset, which this stub never applies.
            /// </summary>
            public int GetDecoratedTop(Android.Views.View child) => child.Top;
            public virtual Android.Views.View FindViewByPosition(int position)
            {
                if (recyclerView == null) return null;
                for (int i = 0; i < recyclerView.ChildCount; i++) { var c = recyclerView.GetChildAt(i); if (recyclerView.GetChildAdapterPosition(c) == position) return c; }
                return null;
            }
            public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position) => StartSmoothScroll(new LinearSmoothScroller(recyclerView.Context) { TargetPosition = position });
            /// <summary>
            /// The jump happens at once through ScrollNow, with no animation and no dragging state,
            /// unlike the support library, which moves the list step by step toward the target.
            /// </summary>
            public void StartSmoothScroll(SmoothScroller smoothScroller) => recyclerView?.ScrollNow(smoothScroller.TargetPosition);
        }

        public abstract class SmoothScroller : Java.Lang.Object
        {
            public int TargetPosition { get; set; } = NoPosition;
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, Android.Views.View view, RecyclerView parent, State state) => outRect.Set(0, 0, 0, 0);
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }

        public class State : Java.Lang.Object { }

        // holders put aside by view type (at most 5 of a type, unless set), for the layout pass to reuse
        public class RecycledViewPool : Java.Lang.Object
        {
            readonly Dictionary<int, int> max = new Dictionary<int, int>();
            readonly Dictionary<int, Stack<ViewHolder>> scrap = new Dictionary<int, Stack<ViewHolder>>();
            public void SetMaxRecycledViews(int viewType, int maxCount) => max[viewType] = maxCount;
            public void PutRecycledView(ViewHolder scrapView)
            {
                int type = scrapView.ItemViewType;
                if (!scrap.TryGetValue(type, out var s)) scrap[type] = s = new Stack<ViewHolder>();
                if (s.Count >= (max.TryGetValue(type, out var m) ? m : 5)) return;
                scrapView.AdapterPosition = NoPosition;
                s.Push(scrapView);
            }
            internal ViewHolder GetRecycledView(int viewType) => scrap.TryGetValue(viewType, out var s) && s.Count > 0 ? s.Pop() : null;
        }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0, Vertical = 1;
        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        /// <summary>
        /// The reverseLayout argument is ignored, so items always stay in adapter order, while the
        /// support library lays them out from the end when it is true.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; }
        protected LinearLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int Orientation { get; set; }
        public PointF ComputeScrollVectorForPosition(int targetPosition)
        {
            // Direction is measured from the last position scrolled to, not from the first child
            // as in the support library, which also gives null when there are no children; here
            // the result is never null. Example: scrolled to 4, a target of 2 gives -1, and a
            // target of 4 or 7 gives 1.
            int first = recyclerView?.ScrolledPosition ?? 0;
            int direction = targetPosition < first ? -1 : 1;
            return Orientation == Horizontal ? new PointF(direction, 0) : new PointF(0, direction);
        }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        SpanSizeLookup lookup = new DefaultSpanSizeLookup();
        /// <summary>
        /// The span count is not checked, while the support library throws IllegalArgumentException
        /// for a count below 1.
        /// </summary>
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
        protected GridLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int SpanCount { get; set; }
        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => lookup = spanSizeLookup ?? new DefaultSpanSizeLookup();
        public SpanSizeLookup GetSpanSizeLookup() => lookup;

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            public abstract int GetSpanSize(int position);
            // the column an item starts in, filling rows from the first item on (the support library's default)
            public virtual int GetSpanIndex(int position, int spanCount)
            {
                int positionSpanSize = GetSpanSize(position);
                if (positionSpanSize == spanCount) return 0;
                int span = 0;
                for (int i = 0; i < position; i++)
                {
                    int size = GetSpanSize(i);
                    span += size;
                    if (span == spanCount) span = 0;
                    else if (span > spanCount) span = size;
                }
                return span + positionSpanSize <= spanCount ? span : 0;
            }
        }
        sealed class DefaultSpanSizeLookup : SpanSizeLookup { public override int GetSpanSize(int position) => 1; }
    }

    public class LinearSmoothScroller : RecyclerView.SmoothScroller
    {
        public LinearSmoothScroller(Context context) { }
        public virtual PointF ComputeScrollVectorForPosition(int targetPosition) => null;
        /// <summary>
        /// The snap preference is ignored and the start of the view is always lined up with the
        /// start of the box, while the support library can also align the ends or move as little as
        /// needed. Example: viewStart 30 and boxStart 10 give -20.
        /// </summary>
        public virtual int CalculateDtToFit(int viewStart, int viewEnd, int boxStart, int boxEnd, int snapPreference) => boxStart - viewStart;
    }

    // Snap helpers: after a scroll comes to rest they look for the view to snap to.
    public abstract class SnapHelper : RecyclerView.OnScrollListener
    {
        RecyclerView recyclerView;
        public void AttachToRecyclerView(RecyclerView target)
        {
            recyclerView?.RemoveOnScrollListener(this);
            recyclerView = target;
            recyclerView?.AddOnScrollListener(this);
        }
        public override void OnScrollStateChanged(RecyclerView rv, int newState)
        {
            // The snap view is found and then discarded, so nothing moves, while the support
            // library scrolls by the distance to that view.
            if (newState == RecyclerView.ScrollStateIdle && rv.GetLayoutManager() != null) FindSnapView(rv.GetLayoutManager());
        }
        public abstract Android.Views.View FindSnapView(RecyclerView.LayoutManager layoutManager);
    }

    public class PagerSnapHelper : SnapHelper
    {
        // the page the list was last scrolled to
        public override Android.Views.View FindSnapView(RecyclerView.LayoutManager layoutManager) => layoutManager.FindViewByPosition(layoutManager.recyclerView?.ScrolledPosition ?? 0);
    }

    public class Toolbar : Android.Widget.Toolbar
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Drawable OverflowIcon { get; set; }
        // as in Xamarin, the event is the navigation listener: subscribing replaces the one set before (the action bar's Home)
        public new event EventHandler<NavigationClickEventArgs> NavigationClick
        {
            add { SetNavigationOnClickListener(null); base.NavigationClick += value; }
            remove { base.NavigationClick -= value; }
        }
    }

    public class ActionMenuView : LinearLayout
    {
        public ActionMenuView(Context context) : base(context) { }
        public ActionMenuView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ActionMenuView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppCompatTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AppCompatCheckBox : CheckBox
    {
        public AppCompatCheckBox(Context context) : base(context) { }
        public AppCompatCheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppCompatCheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AppCompatRadioButton : RadioButton
    {
        public AppCompatRadioButton(Context context) : base(context) { }
        public AppCompatRadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppCompatRadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SwitchCompat(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    // The query is text the device types; each change is reported as a query change.
    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SearchView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public string Query { get; private set; } = "";
        public string QueryHint { get; set; }
        public bool Iconified { get; set; } = true;
        public int MaxWidth { get; set; }

        public void SetQuery(string query, bool submit)
        {
            Query = query ?? "";
            // The submit flag is ignored, so no submit is ever reported, while in the support
            // library a true value also submits the query.
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(true, Query));
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; }
            public bool Handled { get; set; }
            public string NewText { get; }
        }
    }
}

namespace Android.Support.V7.Widget.Helper
{
    // The app imports this namespace but calls nothing in it.
    public class ItemTouchHelper : Java.Lang.Object { }
}
