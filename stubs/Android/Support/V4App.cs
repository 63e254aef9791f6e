// Stand-in for the Android Support Library v4 fragments (Android.Support.V4.App): fragments, their manager and transactions, dialog fragments, pager adapters.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class Fragment : Java.Lang.Object
    {
        // lifecycle states, as the support library counts them
        internal const int Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;
        internal int state = Initializing;
        FragmentManager childManager;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public Bundle Arguments { get; set; }
        public View View { get; internal set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public FragmentManager FragmentManager { get; internal set; }
        public bool IsResumed => state == Resumed;
        /// <summary>
        /// Falls back to the system resources when no activity is attached, unlike the support
        /// library, whose getResources throws IllegalStateException then.
        /// </summary>
        public Android.Content.Res.Resources Resources => Activity?.Resources ?? Android.Content.Res.Resources.System;
        public FragmentManager ChildFragmentManager => childManager ??= new FragmentManager(Activity, this) { state = state };
        internal ViewGroup Container { get; set; }

        public virtual void OnAttach(Context context) { }
        public virtual void OnAttach(Android.App.Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }

        internal virtual void PerformAttach() { }
        internal virtual void PerformDetach() { }

        // DialogFragment makes its dialog here, before OnCreateView (as the support library does).
        internal virtual LayoutInflater GetLayoutInflaterForView(Bundle savedInstanceState) => Activity.LayoutInflater;

        // Moves the fragment up or down its lifecycle to the target state; its child fragments follow.
        internal void MoveToState(int target)
        {
            while (state < target)
            {
                switch (state)
                {
                    case Initializing:
                        PerformAttach();
                        OnAttach((Context)Activity);
                        OnAttach((Android.App.Activity)Activity);
                        // The saved state passed to each lifecycle call here is null, so a
                        // fragment is never restored from a saved bundle, as the support library
                        // does after recreation.
                        OnCreate(null);
                        break;
                    case Created:
                        if (Container == null && Id != 0) Container = FragmentManager?.FindContainer(Id);
                        var inflater = GetLayoutInflaterForView(null);
                        View = OnCreateView(inflater, Container, null);
                        if (View != null)
                        {
                            if (Container != null && View.Parent == null) Container.AddView(View);
                            OnViewCreated(View, null);
                        }
                        OnActivityCreated(null);
                        break;
                    case ActivityCreated: OnStart(); break;
                    case Started: OnResume(); break;
                }
                state++;
                childManager?.DispatchState(state);
            }
            while (state > target)
            {
                childManager?.DispatchState(state - 1);
                switch (state)
                {
                    case Resumed: OnPause(); break;
                    case Started: OnStop(); break;
                    case ActivityCreated:
                        OnDestroyView();
                        (View?.Parent as ViewGroup)?.RemoveView(View);
                        View = null;
                        break;
                    case Created:
                        OnDestroy();
                        OnDetach();
                        PerformDetach();
                        break;
                }
                state--;
            }
        }
    }

    // Keeps the fragments of an activity (or of a parent fragment) and moves them with the host's lifecycle.
    // Transactions run at Commit.
    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly Fragment parent;
        readonly List<Fragment> added = new List<Fragment>();
        internal int state = Fragment.Initializing;

        internal FragmentManager(FragmentActivity activity, Fragment parent) { this.activity = activity; this.parent = parent; }

        // a copy, as the support library's getFragments() (commits may remove fragments while the caller walks the list)
        public IList<Fragment> Fragments => new List<Fragment>(added).AsReadOnly();
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        /// <summary>
        /// Always false: Commit here runs its operations at once, so nothing is ever pending,
        /// whereas in the support library commit only schedules the transaction and this call runs
        /// it.
        /// </summary>
        public bool ExecutePendingTransactions() => false;
        public Fragment FindFragmentByTag(string tag) => tag == null ? null : added.FindLast(f => f.Tag == tag);
        public Fragment FindFragmentById(int id) => added.FindLast(f => f.Id == id);

        FragmentActivity Host => parent != null ? parent.Activity : activity;

        internal ViewGroup FindContainer(int containerId)
        {
            if (containerId == 0) return null;
            var v = parent != null ? parent.View?.FindViewById(containerId) : Host?.FindViewById(containerId);
            if (v == null) throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + containerId.ToString("x") + " for fragment");
            return v as ViewGroup;
        }

        internal void Add(Fragment f, int containerId, ViewGroup container, string tag)
        {
            if (added.Contains(f)) throw new Java.Lang.IllegalStateException("Fragment already added: " + f);
            f.Activity = Host; f.FragmentManager = this;
            f.Tag = tag ?? f.Tag; f.Id = container?.Id ?? containerId;
            f.Container = container;
            added.Add(f);
            f.MoveToState(state);
        }

        internal void Remove(Fragment f)
        {
            if (!added.Remove(f)) return;
            f.MoveToState(Fragment.Initializing);
            f.Activity = null; f.FragmentManager = null; f.Container = null;
        }

        internal IEnumerable<Fragment> InContainer(int containerId) => added.FindAll(f => f.Id == containerId);

        // The host activity (or parent fragment) reports its state; every fragment follows.
        internal void DispatchState(int newState)
        {
            state = newState;
            foreach (var f in added.ToArray()) f.MoveToState(newState);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> ops = new List<Action>();
        bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(Fragment fragment, string tag) { ops.Add(() => manager.Add(fragment, 0, null, tag)); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { ops.Add(() => manager.Add(fragment, containerViewId, null, tag)); return this; }
        internal FragmentTransaction Add(ViewGroup container, Fragment fragment, string tag) { ops.Add(() => manager.Add(fragment, container.Id, container, tag)); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            ops.Add(() =>
            {
                foreach (var old in new List<Fragment>(manager.InContainer(containerViewId))) if (old != fragment) manager.Remove(old);
                if (!manager.Fragments.Contains(fragment)) manager.Add(fragment, containerViewId, null, tag);
            });
            return this;
        }
        public FragmentTransaction Remove(Fragment fragment) { ops.Add(() => manager.Remove(fragment)); return this; }
        /// <summary>
        /// Ignores both animation resources; no transition is played.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;

        /// <summary>
        /// Runs the queued operations immediately and returns 0, with no check for saved instance
        /// state; the support library posts the transaction to the main thread, returns a negative
        /// number unless addToBackStack was called, and throws after onSaveInstanceState.
        /// </summary>
        public int Commit()
        {
            if (committed) throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            foreach (var op in ops) op();
            return 0;
        }
        public int CommitAllowingStateLoss() => Commit();
    }

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragments;

        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this, null);

        protected override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); SupportFragmentManager.DispatchState(Fragment.Created); }
        protected override void OnStart() { base.OnStart(); SupportFragmentManager.DispatchState(Fragment.Started); }
        protected override void OnPostResume() { base.OnPostResume(); OnResumeFragments(); }
        protected virtual void OnResumeFragments() => SupportFragmentManager.DispatchState(Fragment.Resumed);
        protected override void OnPause() { base.OnPause(); SupportFragmentManager.DispatchState(Fragment.Started); }
        protected override void OnStop() { base.OnStop(); SupportFragmentManager.DispatchState(Fragment.ActivityCreated); }
        protected override void OnDestroy() { base.OnDestroy(); SupportFragmentManager.DispatchState(Fragment.Initializing); }
    }

    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public const int StyleNormal = 0, StyleNoTitle = 1, StyleNoFrame = 2, StyleNoInput = 3;
        bool dismissed = true, shownByMe, viewDestroyed;

        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }
        bool cancelable = true;
        public bool Cancelable { get => cancelable; set { cancelable = value; Dialog?.SetCancelable(value); } }
        public bool ShowsDialog { get; set; } = true;
        int style;
        public int Theme { get; private set; }

        /// <summary>
        /// Stores the values as given, unlike the support library, which picks a panel theme for
        /// StyleNoFrame and StyleNoInput when theme is 0.
        /// </summary>
        public void SetStyle(int style, int theme) { this.style = style; Theme = theme; }

        public void Show(FragmentManager manager, string tag)
        {
            dismissed = false; shownByMe = true;
            manager.BeginTransaction().Add(this, tag).Commit();
        }
        public int Show(FragmentTransaction transaction, string tag)
        {
            dismissed = false; shownByMe = true;
            return transaction.Add(this, tag).Commit();
        }
        public void Dismiss() => DismissInternal();
        public void DismissAllowingStateLoss() => DismissInternal();

        void DismissInternal()
        {
            if (dismissed) return;
            dismissed = true; shownByMe = false;
            Dialog?.Dismiss();
            viewDestroyed = true;
            FragmentManager?.BeginTransaction().Remove(this).Commit();
        }

        // a dialog fragment added by a plain transaction counts as shown until it is dismissed
        internal override void PerformAttach() { if (!shownByMe) dismissed = false; }
        internal override void PerformDetach() { if (!shownByMe && !dismissed) dismissed = true; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity, Theme);
        public virtual void OnCancel(IDialogInterface dialog) { }
        public virtual void OnDismiss(IDialogInterface dialog) { if (!viewDestroyed) DismissInternal(); }

        internal override LayoutInflater GetLayoutInflaterForView(Bundle savedInstanceState)
        {
            if (!ShowsDialog) return base.GetLayoutInflaterForView(savedInstanceState);
            Dialog = OnCreateDialog(savedInstanceState);
            // Only the title is dropped; the support library also makes a StyleNoInput dialog's
            // window unfocusable and untouchable.
            if (style == StyleNoTitle || style == StyleNoFrame || style == StyleNoInput) Dialog?.RequestWindowFeature(WindowFeatures.NoTitle);
            return Dialog != null ? LayoutInflater.From(Dialog.Context) : base.GetLayoutInflaterForView(savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (!ShowsDialog || Dialog == null) return;
            if (View != null && View.Parent == null) Dialog.SetContentView(View);
            Dialog.OwnerActivity = Activity;
            Dialog.SetCancelable(Cancelable);
            Dialog.SetOnCancelListener(this);
            Dialog.SetOnDismissListener(this);
        }
        public override void OnStart()
        {
            base.OnStart();
            if (Dialog != null) { viewDestroyed = false; Dialog.Show(); }
        }
        public override void OnStop()
        {
            base.OnStop();
            Dialog?.Hide();
        }
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (Dialog != null)
            {
                viewDestroyed = true;
                Dialog.Dismiss();
                Dialog = null;
            }
        }
    }

    // Pager adapters: the ViewPager asks for the current page; fragments are added to the pager's manager inside the pager.
    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;
        protected FragmentPagerAdapter(FragmentManager fm) { manager = fm; }
        protected FragmentPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract Fragment GetItem(int position);
        public virtual long GetItemId(int position) => position;
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            string tag = "android:switcher:" + container.Id + ":" + GetItemId(position);
            var fragment = manager.FindFragmentByTag(tag);
            if (fragment == null) { fragment = GetItem(position); manager.BeginTransaction().Add(container, fragment, tag).Commit(); }
            return fragment;
        }
        /// <summary>
        /// Removes the fragment outright, so a later InstantiateItem for the same position finds no
        /// tagged fragment and calls GetItem again; the support library's FragmentPagerAdapter only
        /// detaches it and reattaches the same instance.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object item) => manager.BeginTransaction().Remove((Fragment)item).Commit();
        public override bool IsViewFromObject(View view, Java.Lang.Object item) => ((Fragment)item).View == view;
    }

    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;
        protected FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }
        protected FragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract Fragment GetItem(int position);
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // Takes a new fragment from GetItem each time and restores no saved state; the support
            // library keeps each page's saved instance state across DestroyItem and
            // InstantiateItem and restores it.
            var fragment = GetItem(position);
            manager.BeginTransaction().Add(container, fragment, null).Commit();
            return fragment;
        }
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object item) => manager.BeginTransaction().Remove((Fragment)item).Commit();
        public override bool IsViewFromObject(View view, Java.Lang.Object item) => ((Fragment)item).View == view;
    }

    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale(permission);
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
    }
}
