// Stand-in for Mono.Android's Android.Views (view tree, layout params, inflater, window, menus, input events).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterHorizontal = 1, CenterVertical = 16, Center = 17,
        FillHorizontal = 7, FillVertical = 112, Fill = 119, Start = 8388611, End = 8388613, ClipHorizontal = 8, ClipVertical = 128
    }
    public enum MeasureSpecMode { Unspecified = 0, AtMost = -2147483648, Exactly = 1073741824 }
    public enum FocusSearchDirection { Backward = 1, Forward = 2, Left = 17, Up = 33, Right = 66, Down = 130 }
    public enum LayerType { None = 0, Software = 1, Hardware = 2 }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, Mask = 255 }
    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }
    public enum Keycode { Unknown = 0, Back = 4, Num0 = 7, Num1 = 8, Num2 = 9, Num3 = 10, Num4 = 11, Num5 = 12, Num6 = 13, Num7 = 14, Num8 = 15, Num9 = 16, Del = 67, Enter = 66, Menu = 82, Search = 84, Tab = 61, Space = 62, Home = 3 }
    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0, StateUnchanged = 1, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, StateAlwaysVisible = 5,
        AdjustUnspecified = 0, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48, MaskState = 15, MaskAdjust = 240
    }
    [Flags]
    public enum WindowManagerFlags
    {
        AllowLockWhileScreenOn = 1, DimBehind = 2, NotFocusable = 8, NotTouchable = 16, NotTouchModal = 32, KeepScreenOn = 128,
        LayoutNoLimits = 512, Fullscreen = 1024, ForceNotFullscreen = 2048, Secure = 8192, ShowWhenLocked = 524288,
        TranslucentStatus = 67108864, TranslucentNavigation = 134217728, DrawsSystemBarBackgrounds = -2147483648
    }
    public enum WindowFeatures { NoTitle = 1, ActionBar = 8, ActionBarOverlay = 9 }
    [Flags] public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LayoutStable = 256, LayoutHideNavigation = 512, LayoutFullscreen = 1024, ImmersiveSticky = 4096, LightStatusBar = 8192 }
    [Flags] public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }
    public enum DescendantFocusability { BeforeDescendants = 131072, AfterDescendants = 262144, BlockDescendants = 393216 }
    public enum ScrollbarStyles { InsideOverlay = 0 }
    public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4, ViewStart = 5, ViewEnd = 6 }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
        void RequestLayout();
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
        void RequestChildFocus(View child, View focused);
    }
    public interface IViewManager : IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
        void UpdateViewLayout(View view, ViewGroup.LayoutParams @params);
    }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public const int NoId = -1;
        public static readonly int[] EmptyStateSet = new int[0];
        public static readonly int[] PressedStateSet = { 16842919 };

        public Context Context { get; }
        public virtual int Id { get; set; } = NoId;
        ViewStates visibility;
        /// <summary>
        /// OnVisibilityChanged runs on every set, even when the value is the same; Android only
        /// notifies on a real change.
        /// </summary>
        public virtual ViewStates Visibility { get => visibility; set { visibility = value; OnVisibilityChanged(this, value); } }
        public virtual Java.Lang.Object Tag { get; set; }
        readonly Dictionary<int, Java.Lang.Object> keyedTags = new Dictionary<int, Java.Lang.Object>();
        public Java.Lang.Object GetTag(int key) => keyedTags.TryGetValue(key, out var t) ? t : null;
        public void SetTag(int key, Java.Lang.Object tag) => keyedTags[key] = tag;
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Clickable { get; set; }
        public virtual bool LongClickable { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual bool FocusableInTouchMode { get; set; }
        public virtual bool Selected { get; set; }
        public virtual bool Activated { get; set; }
        public virtual bool Pressed { get; set; }
        public bool IsFocused { get; private set; }
        public bool HasFocus => IsFocused;
        /// <summary>
        /// A view without a parent counts as shown here, whereas Android's IsShown is false for a
        /// view not attached to a window.
        /// </summary>
        public bool IsShown => Visibility == ViewStates.Visible && (!(Parent is View p) || p.IsShown);
        public virtual float Alpha { get; set; } = 1f;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float TranslationZ { get; set; }
        public float Elevation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float Rotation { get; set; }
        public float PivotX { get; set; }
        public float PivotY { get; set; }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int MinimumHeight { get; private set; }
        public int MinimumWidth { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int PaddingStart => PaddingLeft;
        public int PaddingEnd => PaddingRight;
        public virtual Drawable Background { get; set; }
        public virtual Drawable Foreground { get; set; }
        public string ContentDescription { get; set; }
        public LayerType LayerType { get; private set; }
        public bool HapticFeedbackEnabled { get; set; }
        public bool SoundEffectsEnabled { get; set; }
        public bool VerticalScrollBarEnabled { get; set; }
        public bool HorizontalScrollBarEnabled { get; set; }
        public bool NestedScrollingEnabled { get; set; }
        public bool DrawingCacheEnabled { get; set; }
        public int NextFocusForwardId { get; set; }
        public int NextFocusDownId { get; set; }
        public SystemUiFlags SystemUiVisibility { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public IViewParent RootParent => Parent;
        public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }
        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.System;
        public IBinder WindowToken { get; } = new Binder();
        /// <summary>
        /// Always true, even for a view never added anywhere; Android returns false until the view
        /// is attached.
        /// </summary>
        public bool IsAttachedToWindow => true;
        public bool IsInEditMode => false;
        /// <summary>
        /// Derived from size, so a view laid out at zero size reads as not laid out; Android keeps
        /// a flag set by the first layout.
        /// </summary>
        public bool IsLaidOut => Width > 0 || Height > 0;
        ViewTreeObserver observer;
        public ViewTreeObserver ViewTreeObserver => observer ??= new ViewTreeObserver();
        public Handler Handler { get; } = new Handler();
        Android.Views.Animations.Animation animation;
        public Android.Views.Animations.Animation Animation => animation;

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<KeyEventArgs> KeyPress;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;
        public event EventHandler ViewAttachedToWindow, ViewDetachedFromWindow;
        IOnClickListener clickListener; IOnLongClickListener longClickListener; IOnTouchListener touchListener; IOnKeyListener keyListener; IOnFocusChangeListener focusListener;
        public void SetOnClickListener(IOnClickListener l) { clickListener = l; Clickable = true; }
        /// <summary>
        /// Unlike Android, setting a long-click listener leaves LongClickable unchanged.
        /// </summary>
        public void SetOnLongClickListener(IOnLongClickListener l) => longClickListener = l;
        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;
        public void SetOnKeyListener(IOnKeyListener l) => keyListener = l;
        public void SetOnFocusChangeListener(IOnFocusChangeListener l) => focusListener = l;
        public bool HasOnClickListeners => clickListener != null || Click != null;
        // the device raises a click through this
        public virtual bool PerformClick()
        {
            // A disabled view runs no listener and returns false here; Android's PerformClick runs
            // the listener whatever Enabled is. Both the listener and Click subscribers run,
            // unlike Xamarin, where they share one slot.
            if (!Enabled) return false;
            bool handled = clickListener != null || Click != null;
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return handled;
        }
        public virtual bool PerformLongClick()
        {
            bool handled = longClickListener?.OnLongClick(this) ?? false;
            var e = new LongClickEventArgs(true); LongClick?.Invoke(this, e);
            return handled || (LongClick != null && e.Handled);
        }
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // The touch listener is called even when the view is disabled; Android calls it only
            // for enabled views.
            if (touchListener != null && touchListener.OnTouch(this, e)) return true;
            if (Touch != null) { var a = new TouchEventArgs(true, e); Touch(this, a); if (a.Handled) return true; }
            return OnTouchEvent(e);
        }
        /// <summary>
        /// Any Up on a clickable view clicks, with no Down, position, pressed state or long-press
        /// timing checked, unlike Android's OnTouchEvent.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) { if (e.Action == MotionEventActions.Up && Clickable) return PerformClick(); return Clickable; }
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (keyListener != null && keyListener.OnKey(this, e.KeyCode, e)) return true;
            if (KeyPress != null) { var a = new KeyEventArgs(true, e.KeyCode, e); KeyPress(this, a); if (a.Handled) return true; }
            // Android would go on to OnKeyDown/OnKeyUp, where Enter can click the view; here
            // unhandled keys just return false.
            return false;
        }
        public bool CallOnClick() => PerformClick();

        public virtual bool RequestFocus() => RequestFocus(FocusSearchDirection.Down);
        public bool RequestFocus(FocusSearchDirection direction)
        {
            // Focus is always taken and true returned, whatever Focusable, Enabled, visibility or
            // direction; Android refuses focus to views that are not focusable and returns false.
            if (IsFocused) return true;
            if ((RootView as View)?.FindFocus() is View old) old.SetFocus(false);
            SetFocus(true);
            return true;
        }
        public bool RequestFocusFromTouch() => RequestFocus();
        public virtual void ClearFocus() => SetFocus(false);
        void SetFocus(bool focused)
        {
            if (IsFocused == focused) return;
            IsFocused = focused;
            focusListener?.OnFocusChange(this, focused);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false, focused));
            OnFocusChanged(focused, FocusSearchDirection.Down, null);
        }
        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) { }
        public virtual View FindFocus() => IsFocused ? this : null;
        public virtual View FocusSearch(FocusSearchDirection direction) => null;

        public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        protected internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
        public View FindViewWithTag(Java.Lang.Object tag) => FindViewWithTagTraversal(tag);
        protected internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) => tag != null && tag.Equals(Tag) ? this : null;

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(GetDefaultSize(MinimumWidth, widthMeasureSpec), GetDefaultSize(MinimumHeight, heightMeasureSpec));
        }
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }
        public static int GetDefaultSize(int size, int measureSpec) => MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);
        public static int ResolveSize(int size, int measureSpec) => MeasureSpec.GetMode(measureSpec) switch
        {
            MeasureSpecMode.Exactly => MeasureSpec.GetSize(measureSpec),
            MeasureSpecMode.AtMost => Math.Min(size, MeasureSpec.GetSize(measureSpec)),
            _ => size
        };
        public void Layout(int l, int t, int r, int b)
        {
            bool changed = l != Left || t != Top || r != Right || b != Bottom;
            int ol = Left, ot = Top, or = Right, ob = Bottom;
            Left = l; Top = t; Right = r; Bottom = b;
            if (changed) OnSizeChanged(r - l, b - t, or - ol, ob - ot);
            OnLayout(changed, l, t, r, b);
            if (changed) LayoutChange?.Invoke(this, new LayoutChangeEventArgs(l, t, r, b, ol, ot, or, ob));
        }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnVisibilityChanged(View changedView, [GeneratedEnum] ViewStates visibility) { }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        protected virtual void OnFinishInflate() { }
        public void PerformFinishInflate() => OnFinishInflate();
        /// <summary>
        /// Only OnDraw runs: background, foreground and DispatchDraw are skipped, so a ViewGroup's
        /// children are never drawn through Draw, unlike Android.
        /// </summary>
        public virtual void Draw(Canvas canvas) => OnDraw(canvas);
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void DispatchDraw(Canvas canvas) { }
        /// <summary>
        /// Invalidate and RequestLayout do nothing, so no measure or layout pass follows a change;
        /// Android schedules one.
        /// </summary>
        public virtual void Invalidate() { }
        public void PostInvalidate() { }
        public virtual void RequestLayout() { }
        public void ForceLayout() { }
        public void RefreshDrawableState() { }
        /// <summary>
        /// Returns zeros only, so pressed, focused or selected states never show in drawable state;
        /// Android fills in the view's current states plus extraSpace free slots.
        /// </summary>
        protected virtual int[] OnCreateDrawableState(int extraSpace) => new int[extraSpace];
        protected static int[] MergeDrawableStates(int[] baseState, int[] additionalState)
        {
            int i = baseState.Length - 1;
            while (i >= 0 && baseState[i] == 0) i--;
            Array.Copy(additionalState, 0, baseState, i + 1, additionalState.Length);
            return baseState;
        }
        public int[] GetDrawableState() => OnCreateDrawableState(0);
        protected virtual IParcelable OnSaveInstanceState() => null;
        protected virtual void OnRestoreInstanceState(IParcelable state) { }
        public void SaveHierarchyState(Android.Util.SparseArray container) { }

        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void SetPaddingRelative(int start, int top, int end, int bottom) => SetPadding(start, top, end, bottom);
        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;
        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;
        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public virtual void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Resources.GetDrawable(resid);
        public void SetBackgroundDrawable(Drawable background) => Background = background;
        public void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;
        public void SetX(float x) => TranslationX = x - Left;
        public void SetY(float y) => TranslationY = y - Top;
        public float GetX() => Left + TranslationX;
        public float GetY() => Top + TranslationY;
        public float X { get => GetX(); set => SetX(value); }
        public float Y { get => GetY(); set => SetY(value); }
        /// <summary>
        /// Adds ancestor positions but ignores their scroll, scale and rotation, which Android
        /// applies. Example: Left 10 inside a parent at Left 40 with TranslationX 5 gives x = 10 +
        /// 45 = 55.
        /// </summary>
        public void GetLocationOnScreen(int[] location) { location[0] = (int)GetX() + ((Parent as View)?.ParentScreenX() ?? 0); location[1] = (int)GetY() + ((Parent as View)?.ParentScreenY() ?? 0); }
        int ParentScreenX() { var l = new int[2]; GetLocationOnScreen(l); return l[0]; }
        int ParentScreenY() { var l = new int[2]; GetLocationOnScreen(l); return l[1]; }
        public void GetLocationInWindow(int[] location) => GetLocationOnScreen(location);
        /// <summary>
        /// The whole display, keeping no room for status bar or soft keyboard, unlike Android; code
        /// that compares this frame with the screen to detect the keyboard sees no change.
        /// </summary>
        public void GetWindowVisibleDisplayFrame(Rect outRect) { var m = Resources.DisplayMetrics; outRect.Set(0, 0, m.WidthPixels, m.HeightPixels); }
        public bool GetGlobalVisibleRect(Rect r) { var l = new int[2]; GetLocationOnScreen(l); r.Set(l[0], l[1], l[0] + Width, l[1] + Height); return IsShown; }
        public void GetHitRect(Rect outRect) => outRect.Set(Left, Top, Right, Bottom);
        public void GetDrawingRect(Rect outRect) => outRect.Set(ScrollX, ScrollY, ScrollX + Width, ScrollY + Height);
        public void BuildDrawingCache() { }
        public void BuildDrawingCache(bool autoScale) { }
        public void DestroyDrawingCache() { }
        /// <summary>
        /// A new blank bitmap at least 1×1 on every read; the view's content is never drawn into
        /// it, unlike Android.
        /// </summary>
        public Bitmap DrawingCache => Bitmap.CreateBitmap(Math.Max(1, Width), Math.Max(1, Height), Bitmap.Config.Argb8888);
        public Bitmap GetDrawingCache(bool autoScale) => DrawingCache;
        public virtual void ScrollTo(int x, int y) { int ox = ScrollX, oy = ScrollY; ScrollX = x; ScrollY = y; if (ox != x || oy != y) OnScrollChanged(x, y, ox, oy); }
        public virtual void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);
        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }
        public bool CanScrollVertically(int direction) => false;
        public void BringToFront() { }
        public void PerformHapticFeedback(FeedbackConstants feedbackConstant) { }

        public bool Post(Action action) { DeviceHost.Post(action, 0); return true; }
        public bool Post(Java.Lang.IRunnable action) => Post(action.Run);
        public bool PostDelayed(Action action, long delayMillis) { DeviceHost.Post(action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) => PostDelayed(action.Run, delayMillis);
        public bool RemoveCallbacks(Action action) { DeviceHost.RemovePosted(action); return true; }
        /// <summary>
        /// Removes nothing: the runnable was posted as a fresh delegate from action.Run, and this
        /// only returns true; Android removes the pending runnable.
        /// </summary>
        public bool RemoveCallbacks(Java.Lang.IRunnable action) => true;

        ViewPropertyAnimator animator;
        public ViewPropertyAnimator Animate() => animator ??= new ViewPropertyAnimator(this);
        public void StartAnimation(Android.Views.Animations.Animation animation) { this.animation = animation; animation?.RunOn(this); }
        public void SetAnimation(Android.Views.Animations.Animation animation) => this.animation = animation;
        public void ClearAnimation() { animation?.Cancel(); animation = null; }

        /// <summary>
        /// Attach and detach callbacks fire on being added to or removed from any parent, and only
        /// for this view; Android sends them when the tree joins or leaves a window, to every view
        /// in it.
        /// </summary>
        internal void AttachTo(IViewParent parent) { Parent = parent; OnAttachedToWindow(); ViewAttachedToWindow?.Invoke(this, EventArgs.Empty); }
        internal void Detach() { Parent = null; OnDetachedFromWindow(); ViewDetachedFromWindow?.Invoke(this, EventArgs.Empty); }
        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);
        public override string ToString() => GetType().Name + "{id=" + Id + "}";

        public interface IOnClickListener : IJavaObject { void OnClick(View v); }
        public interface IOnLongClickListener : IJavaObject { bool OnLongClick(View v); }
        public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }
        public interface IOnKeyListener : IJavaObject { bool OnKey(View v, [GeneratedEnum] Keycode keyCode, KeyEvent e); }
        public interface IOnFocusChangeListener : IJavaObject { void OnFocusChange(View v, bool hasFocus); }
        public interface IOnLayoutChangeListener : IJavaObject { void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom); }
        public interface IOnScrollChangeListener : IJavaObject { void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY); }

        public class LongClickEventArgs : EventArgs { public LongClickEventArgs(bool handled) { Handled = handled; } public bool Handled { get; set; } }
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
        public class FocusChangeEventArgs : EventArgs { public FocusChangeEventArgs(bool handled, bool hasFocus) { HasFocus = hasFocus; } public bool HasFocus { get; } }
        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }
        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
            { Left = left; Top = top; Right = right; Bottom = bottom; OldLeft = oldLeft; OldTop = oldTop; OldRight = oldRight; OldBottom = oldBottom; }
            public int Left { get; } public int Top { get; } public int Right { get; } public int Bottom { get; }
            public int OldLeft { get; } public int OldTop { get; } public int OldRight { get; } public int OldBottom { get; }
        }

        public static class MeasureSpec
        {
            const int ModeMask = 0x3 << 30;
            public static int MakeMeasureSpec(int size, [GeneratedEnum] MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
        }
    }
    public enum FeedbackConstants { LongPress = 0, VirtualKey = 1, KeyboardTap = 3 }

    public class ViewGroup : View, IViewParent, IViewManager
    {
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        readonly List<View> children = new List<View>();
        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public int IndexOfChild(View child) => children.IndexOf(child);
        public bool ClipChildren { get; set; } = true;
        public bool ClipToPadding { get; set; } = true;
        public DescendantFocusability DescendantFocusability { get; set; }
        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;
        public event EventHandler<ChildViewRemovedEventArgs> ChildViewRemoved;

        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public virtual void AddView(View child, int width, int height) { var p = GenerateDefaultLayoutParams(); p.Width = width; p.Height = height; AddView(child, -1, p); }
        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null) throw new Java.Lang.IllegalArgumentException("Cannot add a null child view to a ViewGroup");
            if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = @params;
            // An index past the end appends the child; Android throws IndexOutOfBoundsException
            // for an index greater than the child count.
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
            child.AttachTo(this);
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
            RequestLayout();
        }
        public void UpdateViewLayout(View view, LayoutParams @params) => view.LayoutParameters = @params;
        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => GenerateDefaultLayoutParams();
        public virtual void RemoveView(View view) { int i = children.IndexOf(view); if (i >= 0) RemoveViewAt(i); }
        public virtual void RemoveViewAt(int index)
        {
            var v = children[index];
            children.RemoveAt(index);
            v.Detach();
            ChildViewRemoved?.Invoke(this, new ChildViewRemovedEventArgs(this, v));
        }
        public virtual void RemoveAllViews() { while (children.Count > 0) RemoveViewAt(children.Count - 1); }
        public void RemoveAllViewsInLayout() => RemoveAllViews();
        public void RemoveViews(int start, int count) { for (int i = 0; i < count; i++) RemoveViewAt(start); }
        protected internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var c in children.ToArray()) { var v = c.FindViewTraversal(id); if (v != null) return v; }
            return null;
        }
        protected internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            if (tag != null && tag.Equals(Tag)) return this;
            foreach (var c in children.ToArray()) { var v = c.FindViewWithTagTraversal(tag); if (v != null) return v; }
            return null;
        }
        public override View FindFocus()
        {
            if (IsFocused) return this;
            foreach (var c in children) { var f = c.FindFocus(); if (f != null) return f; }
            return null;
        }
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { }
        public virtual void RequestChildFocus(View child, View focused) { }
        /// <summary>
        /// ViewGroup doesn't override DispatchTouchEvent, so this is never asked and touches never
        /// reach children, unlike Android.
        /// </summary>
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;
        protected override void OnLayout(bool changed, int l, int t, int r, int b) { }
        /// <summary>
        /// Passes the parent's specs to every child, Gone ones included, without padding or child
        /// layout params; Android's MeasureChildren skips Gone children and builds each spec with
        /// GetChildMeasureSpec.
        /// </summary>
        protected virtual void MeasureChildren(int widthMeasureSpec, int heightMeasureSpec) { foreach (var c in children) c.Measure(widthMeasureSpec, heightMeasureSpec); }
        protected virtual void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec) => child.Measure(parentWidthMeasureSpec, parentHeightMeasureSpec);
        /// <summary>
        /// Padding is ignored and MatchParent or WrapContent get the parent spec unchanged.
        /// Example: WrapContent under Exactly 500 with padding 20 stays Exactly 500 here, where
        /// Android gives AtMost 480.
        /// </summary>
        public static int GetChildMeasureSpec(int spec, int padding, int childDimension) => childDimension >= 0 ? MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly) : spec;
        public void SetClipChildren(bool clipChildren) => ClipChildren = clipChildren;
        public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;

        public class ChildViewAddedEventArgs : EventArgs { public ChildViewAddedEventArgs(View parent, View child) { Parent = parent; Child = child; } public View Parent { get; } public View Child { get; } }
        public class ChildViewRemovedEventArgs : EventArgs { public ChildViewRemovedEventArgs(View parent, View child) { Parent = parent; Child = child; } public View Parent { get; } public View Child { get; } }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
            /// <summary>
            /// layout_width and layout_height are not read: both become WrapContent, while Android
            /// takes them from attrs.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) { Width = WrapContent; Height = WrapContent; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m) { LeftMargin = m.LeftMargin; TopMargin = m.TopMargin; RightMargin = m.RightMargin; BottomMargin = m.BottomMargin; }
            }
            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public int MarginStart { get => LeftMargin; set => LeftMargin = value; }
            public int MarginEnd { get => RightMargin; set => RightMargin = value; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(Context @base, int themeResId) : base(@base) { ThemeResId = themeResId; }
        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int ThemeResId { get; private set; }
        public override void SetTheme(int resid) => ThemeResId = resid;
    }

    // Inflates layouts through the Inflater hook, which the device replaces with the real layout reader.
    public class LayoutInflater : Java.Lang.Object
    {
        public static Func<Context, int, ViewGroup, View> Inflater = (context, layoutResId, root) => new LinearLayout(context);
        readonly Context context;
        protected LayoutInflater(Context context) { this.context = context; }
        public Context Context => context;
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext);
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Inflater(context, resource, root);
            // A child of root that has no params gets MatchParent width and WrapContent height,
            // instead of Android's params read from the layout's own layout_ attributes.
            if (root != null && view.LayoutParameters == null) view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }
        /// <summary>
        /// Factory is never consulted by Inflate here, unlike Android, where it can create views
        /// during inflation.
        /// </summary>
        public IFactory Factory { get; set; }
        public interface IFactory : IJavaObject { View OnCreateView(string name, Context context, IAttributeSet attrs); }
    }

    public class MenuInflater : Java.Lang.Object
    {
        // the device may fill a menu from res/menu
        public static Action<Context, int, IMenu> Filler = (context, menuRes, menu) => { };
        readonly Context context;
        public MenuInflater(Context context) { this.context = context; }
        public void Inflate(int menuRes, IMenu menu) => Filler(context, menuRes, menu);
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
        void Clear();
        void RemoveItem(int id);
        bool HasVisibleItems { get; }
    }
    public interface ISubMenu : IMenu { }
    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsChecked { get; }
        View ActionView { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int title);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Drawable icon);
        IMenuItem SetActionView(View view);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
        Drawable Icon { get; }
    }
    // A plain menu that keeps its items (what the device shows as the options menu).
    public class MenuImpl : Java.Lang.Object, IMenu
    {
        readonly List<Item> items = new List<Item>();
        public IReadOnlyList<IMenuItem> Items => items;
        public IMenuItem Add(string title) => Add(0, 0, 0, title);
        public IMenuItem Add(int groupId, int itemId, int order, string title) { var i = new Item(groupId, itemId, order, title); items.Add(i); return i; }
        public IMenuItem FindItem(int id) => items.Find(i => i.ItemId == id);
        public IMenuItem GetItem(int index) => items[index];
        public int Size() => items.Count;
        public void Clear() => items.Clear();
        public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);
        public bool HasVisibleItems => items.Exists(i => i.IsVisible);
        sealed class Item : Java.Lang.Object, IMenuItem
        {
            public Item(int groupId, int itemId, int order, string title) { GroupId = groupId; ItemId = itemId; Order = order; Title = title; }
            public int ItemId { get; } public int GroupId { get; } public int Order { get; }
            public string Title { get; private set; }
            public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(Title ?? "");
            public bool IsVisible { get; private set; } = true;
            public bool IsEnabled { get; private set; } = true;
            public bool IsChecked { get; private set; }
            public View ActionView { get; private set; }
            public Drawable Icon { get; private set; }
            public IMenuItem SetTitle(string title) { Title = title; return this; }
            public IMenuItem SetTitle(int title) { Title = Android.Content.Res.Resources.System.GetString(title); return this; }
            public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
            public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
            public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
            /// <summary>
            /// The resource icon is ignored and Icon is left as it was; Android loads the drawable.
            /// SetShowAsAction below is likewise ignored.
            /// </summary>
            public IMenuItem SetIcon(int iconRes) => this;
            public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }
            public IMenuItem SetActionView(View view) { ActionView = view; return this; }
            public IMenuItem SetShowAsAction(ShowAsAction actionEnum) => this;
            public override string ToString() => Title;
        }
    }

    public class Window : Java.Lang.Object
    {
        public Window(Context context) { Context = context; }
        public Context Context { get; }
        View decor;
        /// <summary>
        /// The decor itself carries the content id, whereas on Android the content FrameLayout is a
        /// descendant of the decor view.
        /// </summary>
        public View DecorView => decor ??= new FrameLayout(Context) { Id = Android.Resource.Id.Content };
        public View CurrentFocus => decor?.FindFocus();
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public WindowManagerFlags Flags { get; private set; }
        public SoftInput SoftInputMode { get; private set; }
        public Color StatusBarColor { get; private set; }
        public Drawable BackgroundDrawable { get; private set; }
        /// <summary>
        /// A view that already has a parent is moved over and keeps its own or default WrapContent
        /// params; Android would throw for it and lays content out MatchParent both ways.
        /// </summary>
        public void SetContentView(View view) { var d = (ViewGroup)DecorView; d.RemoveAllViews(); if (view != null) { (view.Parent as ViewGroup)?.RemoveView(view); d.AddView(view); } }
        public View FindViewById(int id) => decor?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;
        public void SetBackgroundDrawableResource(int resId) { }
        public void SetLayout(int width, int height) { Attributes.Width = width; Attributes.Height = height; }
        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
        /// <summary>
        /// These flags, like SoftInputMode, live on the Window and not in Attributes, so
        /// Attributes.Flags stays unchanged; Android keeps them in the window's attributes.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
        public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;
        public void SetWindowAnimations(int resId) => Attributes.WindowAnimations = resId;
        public void RequestFeature(WindowFeatures featureId) { }
        public void SetDimAmount(float amount) => Attributes.DimAmount = amount;
        public ViewGroup.LayoutParams GetAttributes() => Attributes;
    }
    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public int WindowAnimations { get; set; }
        public GravityFlags Gravity { get; set; }
        public WindowManagerFlags Flags { get; set; }
        public float DimAmount { get; set; }
        public float Alpha { get; set; } = 1f;
        public int X { get; set; }
        public int Y { get; set; }
        public SoftInput SoftInputMode { get; set; }
    }
    public class WindowManagerBadTokenException : Android.Util.AndroidRuntimeException
    {
        public WindowManagerBadTokenException() { }
        public WindowManagerBadTokenException(string message) : base(message) { }
    }
    public interface IWindowManager : IViewManager { Display DefaultDisplay { get; } }
    internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
        /// <summary>
        /// Adds, removes and updates nothing, so windows added through the window manager never
        /// appear, unlike Android.
        /// </summary>
        public void AddView(View view, ViewGroup.LayoutParams @params) { }
        public void RemoveView(View view) { }
        public void UpdateViewLayout(View view, ViewGroup.LayoutParams @params) { }
    }
    public class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.SetTo(Android.Content.Res.Resources.System.DisplayMetrics);
        public void GetRealMetrics(DisplayMetrics outMetrics) => GetMetrics(outMetrics);
        public void GetSize(Point outSize) { var m = Android.Content.Res.Resources.System.DisplayMetrics; outSize.X = m.WidthPixels; outSize.Y = m.HeightPixels; }
        public void GetRealSize(Point outSize) => GetSize(outSize);
        public int Width => Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels;
        public int Height => Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels;
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
    }
    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
        public int RepeatCount => 0;
        public bool IsShiftPressed => false;
        /// <summary>
        /// Only digit keys map to a char, '0' plus the offset from Num0 (Num5 gives 53, '5'); every
        /// other key, Space included, gives 0, unlike Android. RepeatCount and IsShiftPressed above
        /// are fixed at 0 and false.
        /// </summary>
        public int UnicodeChar => KeyCode >= Keycode.Num0 && KeyCode <= Keycode.Num9 ? '0' + (KeyCode - Keycode.Num0) : 0;
    }
    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float x, float y) { Action = action; RawX = X = x; RawY = Y = y; }
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, x, y);
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked => Action;
        public float X { get; }
        public float Y { get; }
        public float RawX { get; }
        public float RawY { get; }
        public float GetX() => X;
        public float GetY() => Y;
        public int PointerCount => 1;
        public void Recycle() { }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public bool IsAlive => true;
        public event EventHandler GlobalLayout;
        public event EventHandler<PreDrawEventArgs> PreDraw;
        public event EventHandler ScrollChanged;
        public event EventHandler<GlobalFocusChangeEventArgs> GlobalFocusChange;
        readonly List<IOnGlobalLayoutListener> layoutListeners = new List<IOnGlobalLayoutListener>();
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener l) => layoutListeners.Add(l);
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener l) => layoutListeners.Remove(l);
        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener l) => layoutListeners.Remove(l);
        // the device calls these after it lays a screen out
        public void DispatchOnGlobalLayout() { foreach (var l in layoutListeners.ToArray()) l.OnGlobalLayout(); GlobalLayout?.Invoke(this, EventArgs.Empty); }
        public bool DispatchOnPreDraw() { var a = new PreDrawEventArgs(true); PreDraw?.Invoke(this, a); return a.Handled; }
        public void DispatchOnScrollChanged() => ScrollChanged?.Invoke(this, EventArgs.Empty);
        public class PreDrawEventArgs : EventArgs { public PreDrawEventArgs(bool handled) { Handled = handled; } public bool Handled { get; set; } }
        public class GlobalFocusChangeEventArgs : EventArgs { public GlobalFocusChangeEventArgs(View oldFocus, View newFocus) { OldFocus = oldFocus; NewFocus = newFocus; } public View OldFocus { get; } public View NewFocus { get; } }
        public interface IOnGlobalLayoutListener : IJavaObject { void OnGlobalLayout(); }
        public interface IOnPreDrawListener : IJavaObject { bool OnPreDraw(); }
    }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        readonly List<Action> steps = new List<Action>();
        Action endAction, startAction;
        internal ViewPropertyAnimator(View view) { this.view = view; }
        ViewPropertyAnimator Set(Action a) { steps.Add(a); view.Post(Run); return this; }
        // animations run at once: the end values are set when the posted start runs
        void Run()
        {
            if (steps.Count == 0) return;
            startAction?.Invoke();
            foreach (var s in steps.ToArray()) s();
            steps.Clear();
            var e = endAction; endAction = null; startAction = null; e?.Invoke();
        }
        public ViewPropertyAnimator X(float value) => Set(() => view.SetX(value));
        public ViewPropertyAnimator Y(float value) => Set(() => view.SetY(value));
        public ViewPropertyAnimator TranslationX(float value) => Set(() => view.TranslationX = value);
        public ViewPropertyAnimator TranslationY(float value) => Set(() => view.TranslationY = value);
        public ViewPropertyAnimator TranslationYBy(float value) => Set(() => view.TranslationY += value);
        public ViewPropertyAnimator Alpha(float value) => Set(() => view.Alpha = value);
        public ViewPropertyAnimator ScaleX(float value) => Set(() => view.ScaleX = value);
        public ViewPropertyAnimator ScaleY(float value) => Set(() => view.ScaleY = value);
        public ViewPropertyAnimator Rotation(float value) => Set(() => view.Rotation = value);
        public ViewPropertyAnimator SetDuration(long duration) => this;
        public ViewPropertyAnimator SetStartDelay(long delay) => this;
        public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) => this;
        /// <summary>
        /// Only OnAnimationEnd is ever called, with a null animator; start, cancel and repeat
        /// callbacks never come, unlike Android.
        /// </summary>
        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener listener) { endAction = () => listener?.OnAnimationEnd(null); return this; }
        public ViewPropertyAnimator WithEndAction(Action action) { endAction = action; return this; }
        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable action) { endAction = action.Run; return this; }
        public ViewPropertyAnimator WithStartAction(Action action) { startAction = action; return this; }
        public void Start() => Run();
        /// <summary>
        /// Cancelling fires no callback and keeps any start action, while Android calls the
        /// listener's OnAnimationCancel.
        /// </summary>
        public void Cancel() { steps.Clear(); endAction = null; }
    }

    public abstract class ActionMode : Java.Lang.Object { public abstract void Finish(); }
}
