// Stand-in for Mono.Android's Android.App (activities, application, dialogs, services, attributes) and the host hooks.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    // The hooks through which the stand-in asks the host (the device) to act. Defaults do nothing or run inline.
    public static class DeviceHost
    {
        // start the activity named by the intent; requestCode < 0 when no result is wanted
        public static Action<Context, Intent, int> StartActivity = (from, intent, requestCode) => { };
        // the activity called Finish(): pop it and deliver its result
        public static Action<Activity> Finish = activity => { };
        // run on the UI thread (default: inline)
        public static Action<Action> RunOnUiThread = action => action();
        // queue on the UI thread after delayMillis (default: run inline when there is no delay, drop otherwise)
        public static Action<Action, long> Post = (action, delayMillis) => { if (delayMillis <= 0) action(); };
        public static Action<Action> RemovePosted = action => { };
        public static Action<Context, Intent> StartService = (from, intent) => { };
        public static Action<Context, Intent> SendBroadcast = (from, intent) => { };
        public static Func<BroadcastReceiver, IntentFilter, Intent> RegisterReceiver = (receiver, filter) => null;
        public static Action<BroadcastReceiver> UnregisterReceiver = receiver => { };
        public static Action<Dialog> ShowDialog = dialog => { };
        public static Action<Dialog> DismissDialog = dialog => { };
        public static Action<Toast> ShowToast = toast => { };
        public static Action<Notification> ShowNotification = notification => { };
        public static Action<Activity, string[], int> RequestPermissions = (activity, permissions, requestCode) => { };
        // the activity's options menu is to be built again
        public static Action<Activity> InvalidateOptionsMenu = activity => { };
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }
    public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, NoInput = 3 }

    public class Activity : ContextThemeWrapper
    {
        public Activity() { }
        protected Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        View contentView;
        Window window;
        Intent intent;
        public Intent Intent { get => intent; set => intent = value; }
        public virtual Application Application => Application.Context as Application;
        public override Context ApplicationContext => (Context)Application ?? this;
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        public bool IsTaskRoot { get; set; } = true;
        public int TaskId { get; set; } = 1;
        public string Title { get; set; }
        public virtual Activity Parent => null;
        public Activity CallingActivity { get; set; }
        public Result ResultCode { get; private set; } = Result.Canceled;
        public Intent ResultData { get; private set; }
        public int RequestedOrientation { get; set; }
        public virtual Window Window => window ??= new Window(this);
        public virtual IWindowManager WindowManager => (IWindowManager)GetSystemService(WindowService);
        public virtual View CurrentFocus => Window.CurrentFocus;
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public virtual MenuInflater MenuInflater => new MenuInflater(this);
        public virtual FragmentManager FragmentManager => fragmentManager ??= new FragmentManager(this);
        FragmentManager fragmentManager;
        public virtual ActionBar ActionBar => actionBar ??= new ActionBar();
        ActionBar actionBar;
        public virtual Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(Title ?? "");
        public View ContentView => contentView;

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflater(this, layoutResID, null));
        public virtual void SetContentView(View view) { contentView = view; Window.SetContentView(view); }
        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; SetContentView(view); }
        public virtual View FindViewById(int id) => Window.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        public void SetTitle(int titleId) => Title = Resources.GetString(titleId);
        public virtual void RunOnUiThread(Action action) => DeviceHost.RunOnUiThread(action);
        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);
        public virtual void Finish() { if (IsFinishing) return; IsFinishing = true; DeviceHost.Finish(this); }
        /// <summary>
        /// Finishes only this activity; Android also finishes every activity below it in the task
        /// that shares its affinity.
        /// </summary>
        public virtual void FinishAffinity() => Finish();
        public void SetResult(Result resultCode) { ResultCode = resultCode; ResultData = null; }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        public virtual void StartActivityForResult(Intent intent, int requestCode) => DeviceHost.StartActivity(this, intent, requestCode);
        public virtual void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);
        public override void StartActivity(Intent intent) => DeviceHost.StartActivity(this, intent, -1);
        public virtual void InvalidateOptionsMenu() => DeviceHost.InvalidateOptionsMenu(this);
        /// <summary>
        /// Always false, and the task stays where it is; Android moves the task to the back and
        /// returns true when it did.
        /// </summary>
        public virtual bool MoveTaskToBack(bool nonRoot) => false;
        public virtual void OverridePendingTransition(int enterAnim, int exitAnim) { }
        /// <summary>
        /// Returns true without delivering the event to any view or to OnTouchEvent; Android hands
        /// it down the window's views first.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => true;
        /// <summary>
        /// Returns false without calling OnKeyDown or any view; Android routes the key through the
        /// window and the activity's key callbacks.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e) => false;
        public void RequestPermissions(string[] permissions, int requestCode) => DeviceHost.RequestPermissions(this, permissions, requestCode);
        /// <summary>
        /// Fixed to false; Android returns true after the user has denied the permission without
        /// choosing not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;
        public virtual void OpenOptionsMenu() { }
        public virtual void RegisterForContextMenu(View view) { }

        // as on Android, the lifecycle callbacks hear of the creation inside super.onCreate
        protected virtual void OnCreate(Bundle savedInstanceState) { Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState)); }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnUserLeaveHint() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual Dialog OnCreateDialog(int id) => null;
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;
        public virtual void OnLowMemory() { }
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        // The host drives the lifecycle through these (Android's performXxx); registered lifecycle callbacks are told.
        public void PerformCreate(Bundle savedInstanceState) { OnCreate(savedInstanceState); if (savedInstanceState != null) OnRestoreInstanceState(savedInstanceState); OnPostCreate(savedInstanceState); }
        /// <summary>
        /// Start, resume, pause, stop and destroy reach the lifecycle listeners after the
        /// overriding method returns, whether it called base or not. Android dispatches them inside
        /// the base OnStart, OnResume and so on, and throws SuperNotCalledException when an
        /// override skips base.
        /// </summary>
        public void PerformStart() { OnStart(); Application?.Dispatch(c => c.OnActivityStarted(this)); }
        public void PerformRestart() { OnRestart(); }
        public void PerformResume() { OnResume(); Application?.Dispatch(c => c.OnActivityResumed(this)); OnPostResume(); }
        public void PerformPause() { OnPause(); Application?.Dispatch(c => c.OnActivityPaused(this)); }
        public void PerformStop() { OnStop(); Application?.Dispatch(c => c.OnActivityStopped(this)); }
        public void PerformDestroy() { IsDestroyed = true; OnDestroy(); Application?.Dispatch(c => c.OnActivityDestroyed(this)); }
        public void PerformSaveInstanceState(Bundle outState) { OnSaveInstanceState(outState); Application?.Dispatch(c => c.OnActivitySaveInstanceState(this, outState)); }
        public void PerformNewIntent(Intent intent) { OnNewIntent(intent); }
        public void PerformUserLeaveHint() { OnUserLeaveHint(); }
        public void PerformActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }
        public void PerformRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { OnRequestPermissionsResult(requestCode, permissions, grantResults); }
        public bool PerformCreateOptionsMenu(IMenu menu) => OnCreateOptionsMenu(menu) && OnPrepareOptionsMenu(menu);
    }

    public class ListActivity : Activity { }

    public class Application : ContextWrapper
    {
        static Application current;
        // Application.Context: the application's context (the device sets it by creating the Application)
        public static Context Context => current;
        public Application() { current = this; }
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { current = this; }
        public override Context ApplicationContext => this;
        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();
        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public virtual void OnLowMemory() { }
        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level) { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (callbacks) callbacks.Add(callback); }
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (callbacks) callbacks.Remove(callback); }
        internal void Dispatch(Action<IActivityLifecycleCallbacks> call) { IActivityLifecycleCallbacks[] all; lock (callbacks) all = callbacks.ToArray(); foreach (var c in all) call(c); }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }
    public enum TrimMemory { Complete = 80, Moderate = 60, Background = 40, UiHidden = 20, RunningCritical = 15, RunningLow = 10, RunningModerate = 5 }

    public abstract class Service : ContextWrapper
    {
        protected Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual Application Application => Application.Context as Application;
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder OnBind(Intent intent);
        /// <summary>
        /// Both overloads are empty, so the service is never stopped; Android stops it and then
        /// calls OnDestroy.
        /// </summary>
        public void StopSelf() { }
        public void StopSelf(int startId) { }
    }
    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class IntentService : Service
    {
        protected IntentService() { }
        protected IntentService(string name) { }
        protected IntentService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public override IBinder OnBind(Intent intent) => null;
        protected abstract void OnHandleIntent(Intent intent);
        /// <summary>
        /// Handles the intent inline on the caller's thread before returning; Android queues it for
        /// a worker thread and stops the service when the queue is empty.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) { OnHandleIntent(intent); return StartCommandResult.NotSticky; }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; }
        public Dialog(Context context, int themeResId) { Context = context; }
        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Context Context { get; }
        Window window;
        public Window Window => window ??= new Window(Context);
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; private set; }
        public Activity OwnerActivity { get; set; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);
        public event EventHandler CancelEvent, DismissEvent, ShowEvent;
        public event EventHandler<DialogKeyEventArgs> KeyPress;
        IDialogInterfaceOnDismissListener dismissListener; IDialogInterfaceOnCancelListener cancelListener; IDialogInterfaceOnShowListener showListener;
        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflater(Context, layoutResID, null));
        public virtual void SetContentView(View view) => Window.SetContentView(view);
        public View FindViewById(int id) => Window.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.FindViewById(id) as T;
        public virtual void SetTitle(int titleId) => Title = Context?.Resources.GetString(titleId);
        public virtual void SetTitle(string title) => Title = title;
        public void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// Ignored; Android cancels the dialog on a touch outside its window when this is set.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;
        public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => showListener = listener;
        public void RequestWindowFeature(int featureId) { }
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        bool created;
        public virtual void Show()
        {
            if (!created) { created = true; OnCreate(null); }
            if (IsShowing) return;
            IsShowing = true;
            OnStart();
            DeviceHost.ShowDialog(this);
            showListener?.OnShow(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            OnStop();
            DeviceHost.DismissDialog(this);
            dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Cancel()
        {
            cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
        /// <summary>
        /// Empty here; Android hides the dialog's window without dismissing it.
        /// </summary>
        public virtual void Hide() { }
        public virtual void OnBackPressed() { if (Cancelable) Cancel(); }
        public bool PerformKey(Keycode code, KeyEvent e) { var a = new DialogKeyEventArgs(false, code, e); KeyPress?.Invoke(this, a); return a.Handled; }
    }
    public class DialogKeyEventArgs : EventArgs
    {
        public DialogKeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
        public bool Handled { get; set; }
        public Keycode KeyCode { get; }
        public KeyEvent Event { get; }
    }

    public class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }
        public string Message { get; private set; }
        public View View { get; private set; }
        internal readonly Dictionary<DialogButtonType, Button> buttons = new Dictionary<DialogButtonType, Button>();
        public void SetMessage(string message) => Message = message;
        public void SetView(View view) => View = view;
        // a button that was never set exists, hidden, as on Android
        public Button GetButton(int whichButton)
        {
            if (!buttons.TryGetValue((DialogButtonType)whichButton, out var b))
                buttons[(DialogButtonType)whichButton] = b = new Button(Context) { Visibility = ViewStates.Gone };
            return b;
        }
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => AddButton((DialogButtonType)whichButton, text, handler);
        internal void AddButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var b = new Button(Context) { Text = text };
            b.Click += (s, e) => { handler?.Invoke(this, new DialogClickEventArgs((int)which)); Dismiss(); };
            buttons[which] = b;
        }

        public class Builder
        {
            readonly Context context;
            string title, message; View view, customTitle; bool cancelable = true; int theme;
            readonly List<Action<AlertDialog>> setup = new List<Action<AlertDialog>>();
            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) { this.context = context; theme = themeResId; }
            public Context Context => context;
            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetTitle(int titleId) { title = context.Resources.GetString(titleId); return this; }
            public Builder SetCustomTitle(View customTitleView) { customTitle = customTitleView; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetMessage(int messageId) { message = context.Resources.GetString(messageId); return this; }
            public Builder SetView(View view) { this.view = view; return this; }
            public Builder SetView(int layoutResId) { view = LayoutInflater.Inflater(context, layoutResId, null); return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            /// <summary>
            /// The icon is dropped here; Android shows it beside the title.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler) { setup.Add(d => d.AddButton(which, text, handler)); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, context.Resources.GetString(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, context.Resources.GetString(textId), handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, text, handler);
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, context.Resources.GetString(textId), handler);
            static EventHandler<DialogClickEventArgs> Of(IDialogInterfaceOnClickListener l) => l == null ? null : (s, e) => l.OnClick((IDialogInterface)s, e.Which);
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => SetPositiveButton(text, Of(listener));
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => SetNegativeButton(text, Of(listener));
            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => SetNeutralButton(text, Of(listener));
            /// <summary>
            /// Choosing an item later, through PerformItemClick, runs the handler but leaves the
            /// dialog open; Android's plain item list also dismisses the dialog after the click.
            /// </summary>
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { setup.Add(d => d.SetItems(items, handler)); return this; }
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { setup.Add(d => { d.SetItems(items, handler); d.CheckedItem = checkedItem; }); return this; }
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener l) { setup.Add(d => d.SetOnCancelListener(l)); return this; }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener l) { setup.Add(d => d.SetOnDismissListener(l)); return this; }
            public virtual AlertDialog Create()
            {
                var d = new AlertDialog(context, theme);
                d.SetTitle(title); d.SetMessage(message); d.SetView(view); d.SetCancelable(cancelable);
                if (customTitle != null) d.CustomTitle = customTitle;
                foreach (var s in setup) s(d);
                return d;
            }
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
        public View CustomTitle { get; private set; }
        public string[] Items { get; private set; }
        public int CheckedItem { get; set; } = -1;
        EventHandler<DialogClickEventArgs> itemHandler;
        internal void SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { Items = items; itemHandler = handler; }
        // the device picks item N of a list dialog through this
        public void PerformItemClick(int which) { CheckedItem = which; itemHandler?.Invoke(this, new DialogClickEventArgs(which)); }
    }
    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public ProgressDialog(Context context, int theme) : base(context, theme) { }
        public bool Indeterminate { get; set; }
        public int Progress { get; set; }
        public int Max { get; set; }
        public void SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());
        public void SetProgressStyle(ProgressDialogStyle style) { }
        /// <summary>
        /// Leaves the dialog cancelable; Android's Show without a cancelable argument makes the
        /// progress dialog non-cancelable.
        /// </summary>
        public static ProgressDialog Show(Context context, string title, string message) { var d = new ProgressDialog(context); d.SetTitle(title); d.SetMessage(message); d.Show(); return d; }
        /// <summary>
        /// indeterminate is dropped here; Android applies it to the dialog.
        /// </summary>
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) => Show(context, title, message);
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable) { var d = Show(context, title, message); d.SetCancelable(cancelable); return d; }
    }
    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public class Fragment : Java.Lang.Object
    {
        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public Bundle Arguments { get; set; }
        public View View { get; internal set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public bool IsAdded => Activity != null;
        /// <summary>
        /// A detached fragment gets the system resources; Android's Fragment throws
        /// IllegalStateException there.
        /// </summary>
        public Android.Content.Res.Resources Resources => Activity?.Resources ?? Android.Content.Res.Resources.System;
        public FragmentManager FragmentManager => Activity?.FragmentManager;
        public virtual void OnAttach(Activity activity) { }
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
        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public string GetString(int resId) => Resources.GetString(resId);
        /// <summary>
        /// Does nothing on a detached fragment; Android's Fragment throws IllegalStateException.
        /// </summary>
        public void StartActivity(Intent intent) => Activity?.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Activity?.StartActivityForResult(intent, requestCode);
    }

    // The framework fragment manager: transactions run at Commit (content views are built into their containers).
    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity activity;
        readonly List<Fragment> added = new List<Fragment>();
        internal FragmentManager(Activity activity) { this.activity = activity; }
        public IList<Fragment> Fragments => added;
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public bool ExecutePendingTransactions() => false;
        public Fragment FindFragmentByTag(string tag) => added.Find(f => f.Tag == tag);
        public Fragment FindFragmentById(int id) => added.Find(f => f.Id == id);
        internal void Add(int containerId, Fragment f, string tag)
        {
            f.Activity = activity; f.Tag = tag; f.Id = containerId; added.Add(f);
            // The fragment's Arguments are passed as its saved state; Android passes the saved
            // instance state, which is null for a freshly added fragment.
            f.OnAttach(activity); f.OnCreate(f.Arguments);
            var container = containerId != 0 ? activity.FindViewById(containerId) as ViewGroup : null;
            f.View = f.OnCreateView(activity.LayoutInflater, container, null);
            // A container id that finds no view leaves the fragment's view built but unattached;
            // Android throws IllegalArgumentException for a missing container.
            if (f.View != null) { container?.AddView(f.View); f.OnViewCreated(f.View, null); }
            f.OnActivityCreated(null); f.OnStart(); f.OnResume();
        }
        internal void Remove(Fragment f)
        {
            if (!added.Remove(f)) return;
            f.OnPause(); f.OnStop(); f.OnDestroyView();
            (f.View?.Parent as ViewGroup)?.RemoveView(f.View);
            f.OnDestroy(); f.OnDetach(); f.Activity = null;
        }
    }
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> ops = new List<Action>();
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) { ops.Add(() => manager.Add(containerViewId, fragment, null)); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { ops.Add(() => manager.Add(containerViewId, fragment, tag)); return this; }
        public FragmentTransaction Add(Fragment fragment, string tag) { ops.Add(() => manager.Add(0, fragment, tag)); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            ops.Add(() => { foreach (var f in new List<Fragment>(manager.Fragments)) if (f.Id == containerViewId) manager.Remove(f); manager.Add(containerViewId, fragment, tag); });
            return this;
        }
        public FragmentTransaction Remove(Fragment fragment) { ops.Add(() => manager.Remove(fragment)); return this; }
        /// <summary>
        /// No back stack is kept, so Back never undoes the transaction; Android records it so Back
        /// reverses it.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        /// <summary>
        /// Runs every queued operation at once inside the call and returns 0. Android only
        /// schedules a commit on the main thread and returns a back stack id or a negative number.
        /// </summary>
        public int Commit() { foreach (var op in ops) op(); ops.Clear(); return 0; }
        public int CommitAllowingStateLoss() => Commit();
    }

    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public bool IsShowing { get; private set; } = true;
        public void SetTitle(int resId) => Title = Android.Content.Res.Resources.System.GetString(resId);
        public void SetTitle(string title) => Title = title;
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetDisplayShowTitleEnabled(bool show) { }
        public void SetDisplayShowHomeEnabled(bool show) { }
        public void SetHomeAsUpIndicator(int resId) { }
        public void SetHomeAsUpIndicator(Android.Graphics.Drawables.Drawable indicator) { }
        public void SetIcon(int resId) { }
        public void Hide() => IsShowing = false;
        public void Show() => IsShowing = true;
    }

    public class ActivityManager : Java.Lang.Object
    {
        public Android.Content.PM.ConfigurationInfo DeviceConfigurationInfo => new Android.Content.PM.ConfigurationInfo();
        /// <summary>
        /// Fixed at 256; Android reports the device's heap limit per app, in megabytes.
        /// </summary>
        public int MemoryClass => 256;
        /// <summary>
        /// Always an empty list; Android lists at least the calling app's own process.
        /// </summary>
        public IList<RunningAppProcessInfo> RunningAppProcesses => new List<RunningAppProcessInfo>();
        public class RunningAppProcessInfo : Java.Lang.Object { public string ProcessName { get; set; } public int Pid { get; set; } }
    }

    public class NotificationManager : Java.Lang.Object
    {
        /// <summary>
        /// Cancel and CancelAll are empty, so the host is never told to remove a shown
        /// notification.
        /// </summary>
        public void CancelAll() { }
        public void Cancel(int id) { }
        /// <summary>
        /// The id is dropped, so a second Notify with the same id shows another notification
        /// instead of updating the first as Android does.
        /// </summary>
        public void Notify(int id, Notification notification) => DeviceHost.ShowNotification(notification);
    }
    public class Notification : Java.Lang.Object
    {
        public string Title, Text;
        public int Icon;
        public bool AutoCancel;
        public PendingIntent ContentIntent;
        public long TimeoutAfter;
        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Context context) { }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { n.Icon = icon; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetTimeoutAfter(long millis) { n.TimeoutAfter = millis; return this; }
            public Notification Build() => n;
        }
    }
    public class PendingIntent : Java.Lang.Object
    {
        public Intent Intent { get; private set; }
        /// <summary>
        /// Each call wraps the intent in a new object and ignores requestCode and flags; Android
        /// matches existing pending intents, and NoCreate makes it return null when none exists.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
    }
    [Flags] public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public Type ParentActivity { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public bool Exported { get; set; }
        public bool NoHistory { get; set; }
        public bool ExcludeFromRecents { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public string TaskAffinity { get; set; }
        public bool HardwareAccelerated { get; set; }
        public bool ClearTaskOnLaunch { get; set; }
        public string Permission { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
        public bool AllowBackup { get; set; }
        public bool LargeHeap { get; set; }
        public bool HardwareAccelerated { get; set; }
        public bool SupportsRtl { get; set; }
        public Type BackupAgent { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
        public string Process { get; set; }
        public bool Enabled { get; set; }
        public string Label { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
        public string Label { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataPath { get; set; }
        public string DataPathPrefix { get; set; }
        public string DataMimeType { get; set; }
        public int Priority { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool AutoVerify { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class UsesPermissionAttribute : Attribute
    {
        public UsesPermissionAttribute() { }
        public UsesPermissionAttribute(string name) { Name = name; }
        public string Name { get; set; }
    }
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class UsesFeatureAttribute : Attribute
    {
        public UsesFeatureAttribute() { }
        public UsesFeatureAttribute(string name) { Name = name; }
        public string Name { get; set; }
        public bool Required { get; set; }
        public int GLESVersion { get; set; }
    }
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PermissionAttribute : Attribute { public string Name { get; set; } public string Label { get; set; } }
}
