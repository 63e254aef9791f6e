// Stand-in for the Android Support Design library (Android.Support.Design.Widget): TextInputLayout, CoordinatorLayout and behaviors, AppBarLayout, CollapsingToolbarLayout, TabLayout.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Orientation.Vertical; }
        protected TextInputLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Only stored in this stub; the design library also draws the hint as a floating label
        /// above the field.
        /// </summary>
        public string Hint { get; set; }
        public bool HintAnimationEnabled { get; set; } = true;
        public bool ErrorEnabled { get; set; }
        string error;
        // setting an error turns the error line on, as the design library does
        public string Error { get => error; set { error = value; if (!string.IsNullOrEmpty(value)) ErrorEnabled = true; } }
        public EditText EditText => FindEditText(this);

        static EditText FindEditText(ViewGroup group)
        {
            for (int i = 0; i < group.ChildCount; i++)
            {
                var child = group.GetChildAt(i);
                if (child is EditText e) return e;
                if (child is ViewGroup g && FindEditText(g) is EditText inner) return inner;
            }
            return null;
        }
    }

    // Behaviors are kept on the children's layout params; a text device neither scrolls nor lays out, so they are not driven.
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CoordinatorLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public override void AddView(Android.Views.View child, int index, ViewGroup.LayoutParams @params) => base.AddView(child, index, @params as LayoutParams ?? new LayoutParams(@params));

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { if (source is LayoutParams p) Behavior = p.Behavior; }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public Behavior Behavior { get; set; }
        }

        public abstract class Behavior : Java.Lang.Object
        {
            protected Behavior() { }
            protected Behavior(Context context, IAttributeSet attrs) { }
            protected Behavior(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public virtual bool LayoutDependsOn(CoordinatorLayout parent, Java.Lang.Object child, Android.Views.View dependency) => false;
            public virtual bool OnDependentViewChanged(CoordinatorLayout parent, Java.Lang.Object child, Android.Views.View dependency) => false;
            public virtual bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, Android.Views.View directTargetChild, Android.Views.View target, int nestedScrollAxes) => false;
            public virtual void OnNestedScrollAccepted(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, Android.Views.View directTargetChild, Android.Views.View target, int nestedScrollAxes) { }
            public virtual void OnNestedPreScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, Android.Views.View target, int dx, int dy, int[] consumed) { }
            public virtual bool OnNestedFling(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, Android.Views.View target, float velocityX, float velocityY, bool consumed) => false;
        }
    }

    public class AppBarLayout : LinearLayout
    {
        readonly List<IOnOffsetChangedListener> listeners = new List<IOnOffsetChangedListener>();

        public AppBarLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Orientation.Vertical; }
        protected AppBarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // the bar never collapses on a text device
        public int TotalScrollRange => 0;
        /// <summary>
        /// Listeners are kept but never called here, because the offset never changes; the design
        /// library calls them whenever the bar's vertical offset moves.
        /// </summary>
        public void AddOnOffsetChangedListener(IOnOffsetChangedListener listener) => listeners.Add(listener);

        public interface IOnOffsetChangedListener : IJavaObject
        {
            void OnOffsetChanged(AppBarLayout appBarLayout, int verticalOffset);
        }
    }

    public class CollapsingToolbarLayout : FrameLayout
    {
        public CollapsingToolbarLayout(Context context) : base(context) { }
        public CollapsingToolbarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CollapsingToolbarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// The title is only stored here, whereas the library draws it and shrinks it as the bar
        /// collapses.
        /// </summary>
        public string Title { get; set; }
    }

    // One text tab per page of the pager; a tap on a tab selects it, and the pager's page follows.
    public class TabLayout : LinearLayout
    {
        readonly List<Tab> tabs = new List<Tab>();
        Android.Support.V4.View.ViewPager pager;

        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TabSelectedEventArgs> TabSelected;
        public int SelectedTabPosition { get; private set; } = -1;

        /// <summary>
        /// Tabs are built once from the adapter's count and titles; unlike the design library, a
        /// later NotifyDataSetChanged on the adapter does not rebuild them.
        /// </summary>
        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager)
        {
            pager = viewPager;
            RemoveAllViews();
            tabs.Clear();
            SelectedTabPosition = -1;
            var adapter = viewPager?.Adapter;
            if (adapter == null) return;
            for (int i = 0; i < adapter.Count; i++)
            {
                var tab = new Tab(this, i, new TextView(Context) { Text = adapter.GetPageTitle(i) ?? "", Clickable = true });
                tabs.Add(tab);
                AddView(tab.View);
                tab.View.Click += (s, e) => tab.Select();
            }
            SelectedTabPosition = viewPager.CurrentItem;
            viewPager.PageSelected += (s, e) => Select(e.Position);
        }

        internal void Select(int position)
        {
            // Choosing the tab that is already selected does nothing here; the design library
            // reports that to its listeners as a reselection.
            if (position == SelectedTabPosition || position < 0 || position >= tabs.Count) return;
            SelectedTabPosition = position;
            for (int i = 0; i < tabs.Count; i++) tabs[i].View.Selected = i == position;
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tabs[position]));
            if (pager != null && pager.CurrentItem != position) pager.CurrentItem = position;
        }

        public sealed class Tab : Java.Lang.Object
        {
            readonly TabLayout parent;
            internal Tab(TabLayout parent, int position, TextView view) { this.parent = parent; Position = position; View = view; }
            public int Position { get; }
            public TextView View { get; }
            public string Text => View.Text;
            public void Select() => parent.Select(Position);
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }
    }
}
