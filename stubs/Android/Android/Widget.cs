// Stand-in for Mono.Android's Android.Widget (text, buttons, layouts, lists, toasts).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Widgets keep their state in properties and raise text, check, rating and time events
    /// synchronously from the methods that change them. Scrolling and switching views take effect
    /// at once, and several setters that only affect appearance do nothing.
    /// </summary>
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ToastLength { Short = 0, Long = 1 }
    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2, MultipleModal = 3 }
    public enum LayoutRules
    {
        LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8,
        AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14,
        CenterVertical = 15, StartOf = 16, EndOf = 17, AlignStart = 18, AlignEnd = 19, AlignParentStart = 20, AlignParentEnd = 21
    }
    public enum ScrollbarPosition { Default = 0, Left = 1, Right = 2 }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        Java.Lang.ICharSequence text = new Java.Lang.String("");
        public event EventHandler<TextChangedEventArgs> BeforeTextChanged, TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        public virtual Java.Lang.ICharSequence TextFormatted { get => text; set => SetText(value, BufferType.Normal); }
        public string Text { get => text.ToString(); set => SetText(value); }
        public void SetText(string value) => SetText(new Java.Lang.String(value ?? ""), BufferType.Normal);
        public void SetText(string value, BufferType type) => SetText(new Java.Lang.String(value ?? ""), type);
        public void SetText(int resid) => SetText(Resources.GetString(resid));
        public virtual void SetText(Java.Lang.ICharSequence value, BufferType type)
        {
            value ??= new Java.Lang.String("");
            var old = text;
            foreach (var f in Filters) { var r = f.FilterFormatted(value, 0, value.Length(), new SpannedString(old), 0, old.Length()); if (r != null) value = r; }
            int before = old.Length(), after = value.Length();
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, before, after));
            foreach (var w in watchers.ToArray()) w.BeforeTextChanged(old, 0, before, after);
            text = value;
            OnTextChanged(value, 0, before, after);
            TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, before, after));
            foreach (var w in watchers.ToArray()) w.OnTextChanged(value, 0, before, after);
            // Listeners get a fresh copy of the text, so editing it in AfterTextChanged does not
            // change the view; in an Android EditText the Editable is the live buffer.
            var editable = new SpannableStringBuilder(value);
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
            foreach (var w in watchers.ToArray()) w.AfterTextChanged(editable);
        }
        protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }
        public void Append(string value) => Append(new Java.Lang.String(value ?? ""));
        // the text keeps its spans, and the appended text's
        public void Append(Java.Lang.ICharSequence value) => SetText(new SpannableStringBuilder(text).Append(value), BufferType.Normal);
        public int Length() => text.Length();
        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);
        // the device raises an editor action (IME "done"/"next") through this
        public bool OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
        {
            var a = new EditorActionEventArgs(false, actionCode, null);
            EditorAction?.Invoke(this, a);
            return a.Handled;
        }

        public string Hint { get => HintFormatted?.ToString(); set => HintFormatted = value == null ? null : new Java.Lang.String(value); }
        public Java.Lang.ICharSequence HintFormatted { get; set; }
        public string Error { get; set; }
        public void SetError(string error, Drawable icon) => Error = error;
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public Android.Content.Res.ColorStateList TextColors => Android.Content.Res.ColorStateList.ValueOf(CurrentTextColor);
        public void SetTextColor(Color color) => CurrentTextColor = color;
        public void SetTextColor(Android.Content.Res.ColorStateList colors) => CurrentTextColor = new Color(colors?.DefaultColor ?? 0);
        public void SetHintTextColor(Color color) { }
        public void SetHintTextColor(Android.Content.Res.ColorStateList colors) { }
        public void SetLinkTextColor(Color color) { }
        public void SetLinkTextColor(Android.Content.Res.ColorStateList colors) { }
        public float TextSize { get; set; } = 14f;
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);
        public Typeface Typeface { get; set; } = Typeface.Default;
        /// <summary>
        /// The style argument is dropped; Android derives a bold or italic typeface from it when
        /// the given typeface lacks that style.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
        public void SetTypeface(Typeface tf) => Typeface = tf;
        public GravityFlags Gravity { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public Android.Text.Method.IKeyListener KeyListener { get; set; }
        public bool LinksClickable { get; set; } = true;
        public Android.Text.Util.MatchOptions AutoLinkMask { get; set; }
        public virtual InputTypes InputType { get; set; }
        public void SetRawInputType(InputTypes type) => InputType = type;
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public int MaxLines { get; private set; } = int.MaxValue;
        public int MinLines { get; private set; }
        /// <summary>
        /// Counts newline-separated lines with no wrapping, so two lines joined by one newline give
        /// 2 at any width; Android counts laid-out lines and gives 0 before layout.
        /// </summary>
        public int LineCount => Math.Max(1, Text.Split('\n').Length);
        public void SetLines(int lines) { MaxLines = MinLines = lines; }
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public void SetMinLines(int minLines) => MinLines = minLines;
        public void SetSingleLine() => SetSingleLine(true);
        /// <summary>
        /// Passing false leaves the line limits unchanged, unlike Android, which restores
        /// multi-line text.
        /// </summary>
        public void SetSingleLine(bool singleLine) { if (singleLine) SetLines(1); }
        public void SetMaxEms(int maxems) { }
        public void SetEms(int ems) { }
        public void SetHorizontallyScrolling(bool whether) { }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public void SetAllCaps(bool allCaps) => AllCaps = allCaps;
        public bool AllCaps { get; private set; }
        public void SetCursorVisible(bool visible) { }
        public void SetTextIsSelectable(bool selectable) { }
        public void SetLineSpacing(float add, float mult) { }
        public void SetShadowLayer(float radius, float dx, float dy, Color color) { }
        public void SetTextAppearance(Context context, int resId) { }
        public void SetTextAppearance(int resId) { }
        public void SetIncludeFontPadding(bool includepad) { }
        public Paint Paint { get; } = new Paint();
        public IInputFilter[] Filters { get; private set; } = new IInputFilter[0];
        public void SetFilters(IInputFilter[] filters) => Filters = filters ?? new IInputFilter[0];
        public IInputFilter[] GetFilters() => Filters;
        readonly Drawable[] compound = new Drawable[4];
        public Drawable[] GetCompoundDrawables() => (Drawable[])compound.Clone();
        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) { compound[0] = left; compound[1] = top; compound[2] = right; compound[3] = bottom; }
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) => SetCompoundDrawables(left, top, right, bottom);
        /// <summary>
        /// No bounds are set on the drawables, unlike Android, which sets each to its intrinsic
        /// size.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) => SetCompoundDrawables(D(left), D(top), D(right), D(bottom));
        /// <summary>
        /// Start and end always map to left and right here; Android swaps them in right-to-left
        /// layouts.
        /// </summary>
        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom) => SetCompoundDrawables(start, top, end, bottom);
        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(int start, int top, int end, int bottom) => SetCompoundDrawablesWithIntrinsicBounds(start, top, end, bottom);
        Drawable D(int id) => id == 0 ? null : Resources.GetDrawable(id);
        public int CompoundDrawablePadding { get; set; }
        public int SelectionStart { get; protected set; }
        public int SelectionEnd { get; protected set; }
        public override string ToString() => GetType().Name + "{id=" + Id + ", text=" + Text + "}";

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
        public interface IOnEditorActionListener : IJavaObject { bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e); }
        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = FocusableInTouchMode = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = FocusableInTouchMode = true; }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Each read returns a new copy, so edits to it never reach the field; Android returns the
        /// live Editable.
        /// </summary>
        public IEditable EditableText => new SpannableStringBuilder(TextFormatted);
        public override void SetText(Java.Lang.ICharSequence value, BufferType type) { base.SetText(value, type); SelectionStart = SelectionEnd = Length(); }
        public void SetSelection(int index) { SelectionStart = SelectionEnd = Math.Max(0, Math.Min(index, Length())); }
        /// <summary>
        /// Values are stored unchecked; Android throws IndexOutOfBoundsException when either lies
        /// outside the text.
        /// </summary>
        public void SetSelection(int start, int stop) { SelectionStart = start; SelectionEnd = stop; }
        public void SelectAll() { SelectionStart = 0; SelectionEnd = Length(); }
    }
    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public IListAdapter Adapter { get; set; }
        public int Threshold { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Clickable = true; }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public interface ICheckable : IJavaObject { bool Checked { get; set; } void Toggle(); }

    public abstract class CompoundButton : Button, ICheckable
    {
        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        bool isChecked;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        IOnCheckedChangeListener listener;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => listener = l;
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                listener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(this, value));
            }
        }
        public virtual void Toggle() => Checked = !Checked;
        public override bool PerformClick() { Toggle(); return base.PerformClick(); }
        public void SetButtonDrawable(Drawable drawable) => ButtonDrawable = drawable;
        /// <summary>
        /// The resource is ignored and ButtonDrawable keeps its value; Android loads and shows that
        /// drawable.
        /// </summary>
        public void SetButtonDrawable(int resId) { }
        public Drawable ButtonDrawable { get; private set; }
        public Android.Content.Res.ColorStateList ButtonTintList { get; set; }
        public interface IOnCheckedChangeListener : IJavaObject { void OnCheckedChanged(CompoundButton buttonView, bool isChecked); }
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(CompoundButton buttonView, bool isChecked) { ButtonView = buttonView; IsChecked = isChecked; }
            public CompoundButton ButtonView { get; }
            public bool IsChecked { get; }
        }
    }
    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public override void Toggle() { if (!Checked) Checked = true; }
    }
    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public string TextOn { get; set; }
        public string TextOff { get; set; }
    }
    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Drawable Drawable { get; private set; }
        public int ImageResource { get; private set; }
        public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageResource = 0; }
        public virtual void SetImageBitmap(Bitmap bm) => SetImageDrawable(bm == null ? null : new BitmapDrawable(Resources, bm));
        public virtual void SetImageResource(int resId) { SetImageDrawable(resId == 0 ? null : Resources.GetDrawable(resId)); ImageResource = resId; }
        /// <summary>
        /// Nothing is loaded and Drawable keeps its previous value, unlike Android, which decodes
        /// the image at the URI.
        /// </summary>
        public void SetImageURI(Android.Net.Uri uri) { }
        public ScaleType GetScaleType() => scaleType;
        ScaleType scaleType = ScaleType.FitCenter;
        public void SetScaleType(ScaleType type) => scaleType = type;
        public bool AdjustViewBounds { get; set; }
        public void SetAdjustViewBounds(bool adjust) => AdjustViewBounds = adjust;
        public ColorFilter ColorFilter { get; private set; }
        public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;
        public void SetColorFilter(Color color) => ColorFilter = new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop);
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
        public void ClearColorFilter() => ColorFilter = null;
        public int ImageAlpha { get; set; } = 255;
        public void SetImageAlpha(int alpha) => ImageAlpha = alpha;
        public Android.Content.Res.ColorStateList ImageTintList { get; set; }
        public sealed class ScaleType : Java.Lang.Object
        {
            readonly string name;
            ScaleType(string name) { this.name = name; }
            public static readonly ScaleType Center = new ScaleType("CENTER"), CenterCrop = new ScaleType("CENTER_CROP"), CenterInside = new ScaleType("CENTER_INSIDE"),
                FitCenter = new ScaleType("FIT_CENTER"), FitEnd = new ScaleType("FIT_END"), FitStart = new ScaleType("FIT_START"), FitXy = new ScaleType("FIT_XY"), Matrix = new ScaleType("MATRIX");
            public override string ToString() => name;
        }
    }
    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Orientation Orientation { get; set; }
        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        public float WeightSum { get; set; }
        public bool BaselineAligned { get; set; }
        public Drawable DividerDrawable { get; set; }
        public ShowDividers ShowDividers { get; set; }
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => Orientation == Orientation.Horizontal ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }
    [Flags] public enum ShowDividers { None = 0, Beginning = 1, Middle = 2, End = 4 }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool MeasureAllChildren { get; set; }
        public void SetForegroundGravity(GravityFlags g) { }
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public const int True = -1;
        /// <summary>
        /// Ignored here; Android applies the gravity to its children.
        /// </summary>
        public void SetGravity(GravityFlags gravity) { }
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            readonly int[] rules = new int[22];
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public void AddRule(LayoutRules verb) => rules[(int)verb] = True;
            public void AddRule(LayoutRules verb, int subject) => rules[(int)verb] = subject;
            public void RemoveRule(LayoutRules verb) => rules[(int)verb] = 0;
            public int[] GetRules() => rules;
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool FillViewport { get; set; }
        public bool SmoothScrollingEnabled { get; set; } = true;
        /// <summary>
        /// Jumps at once, where Android animates the scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);
        /// <summary>
        /// Returns true without scrolling, unlike Android, which scrolls to the top or bottom and
        /// reports whether focus moved.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;
    }
    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Neither this setter nor IncrementProgressBy clamps, so 90 plus 30 gives 120 with Max
        /// 100, where Android stops at Max.
        /// </summary>
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        public Drawable IndeterminateDrawable { get; set; }
        public Drawable ProgressDrawable { get; set; }
        public void IncrementProgressBy(int diff) => Progress += diff;
    }
    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
    public class RatingBar : ProgressBar
    {
        public RatingBar(Context context) : base(context) { }
        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Setting Rating raises no RatingBarChange; Android calls its listener with fromUser
        /// false.
        /// </summary>
        public float Rating { get; set; }
        public int NumStars { get; set; } = 5;
        public float StepSize { get; set; } = 1f;
        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;
        public void SetRatingByUser(float rating) { Rating = rating; RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(this, rating, true)); }
        public class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBarChangeEventArgs(RatingBar ratingBar, float rating, bool fromUser) { RatingBar = ratingBar; Rating = rating; FromUser = fromUser; }
            public RatingBar RatingBar { get; } public float Rating { get; } public bool FromUser { get; }
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int CheckedRadioButtonId { get; private set; } = -1;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public void Check(int id)
        {
            for (int i = 0; i < ChildCount; i++) if (GetChildAt(i) is RadioButton r) r.Checked = r.Id == id;
            // Check(-1) on a group with nothing checked returns here without an event; Android's
            // check(-1) still notifies its listener.
            if (CheckedRadioButtonId == id) return;
            CheckedRadioButtonId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(this, id));
        }
        public void ClearCheck() => Check(-1);
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            if (child is RadioButton r) r.CheckedChange += (s, e) => { if (e.IsChecked && CheckedRadioButtonId != r.Id) Check(r.Id); };
        }
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(RadioGroup group, int checkedId) { Group = group; CheckedId = checkedId; }
            public RadioGroup Group { get; } public int CheckedId { get; }
        }
    }

    public class Toast : Java.Lang.Object
    {
        public Toast(Context context) { Context = context; }
        public Context Context { get; }
        public ToastLength Duration { get; set; }
        public string Text { get; private set; }
        public View View { get; set; }
        public GravityFlags Gravity { get; private set; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration };
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => MakeText(context, text?.ToString(), duration);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.Resources.GetString(resId), duration);
        public void SetText(string s) => Text = s;
        public void SetText(int resId) => Text = Context.Resources.GetString(resId);
        /// <summary>
        /// The offsets are dropped and only the gravity is kept.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) => Gravity = gravity;
        public void Show() => DeviceHost.ShowToast(this);
        public void Cancel() { }
    }

    public class ViewAnimator : FrameLayout
    {
        public ViewAnimator(Context context) : base(context) { }
        public ViewAnimator(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int DisplayedChild
        {
            get => displayed;
            // Out-of-range values wrap by modulo, so with 3 children 5 gives 2, while Android
            // resets any value past the end to 0.
            set { displayed = ChildCount == 0 ? 0 : ((value % ChildCount) + ChildCount) % ChildCount; for (int i = 0; i < ChildCount; i++) GetChildAt(i).Visibility = i == displayed ? ViewStates.Visible : ViewStates.Gone; }
        }
        int displayed;
        public View CurrentView => GetChildAt(displayed);
        public Android.Views.Animations.Animation InAnimation { get; set; }
        public Android.Views.Animations.Animation OutAnimation { get; set; }
        public void SetInAnimation(Context context, int resourceID) { }
        public void SetOutAnimation(Context context, int resourceID) { }
        public virtual void ShowNext() => DisplayedChild = displayed + 1;
        public virtual void ShowPrevious() => DisplayedChild = displayed - 1;
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            child.Visibility = ChildCount == 1 ? ViewStates.Visible : ViewStates.Gone;
        }
    }
    public class ViewSwitcher : ViewAnimator
    {
        public ViewSwitcher(Context context) : base(context) { }
        public ViewSwitcher(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public View NextView => GetChildAt(DisplayedChild == 0 ? 1 : 0);
        public void Reset() { }
    }
    public class ViewFlipper : ViewAnimator
    {
        public ViewFlipper(Context context) : base(context) { }
        public ViewFlipper(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Flipping never starts here; Android advances the children on a FlipInterval timer.
        /// </summary>
        public void StartFlipping() { }
        public void StopFlipping() { }
        public int FlipInterval { get; set; }
    }
    public class TextSwitcher : ViewSwitcher
    {
        public TextSwitcher(Context context) : base(context) { }
        public TextSwitcher(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void SetText(string text) { if (NextView is TextView t) t.Text = text; ShowNext(); }
        public void SetCurrentText(string text) { if (CurrentView is TextView t) t.Text = text; }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context) { }
        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Hour { get; set; }
        public int Minute { get; set; }
        public Java.Lang.Integer CurrentHour { get => new Java.Lang.Integer(Hour); set => Hour = value?.IntValue() ?? 0; }
        public Java.Lang.Integer CurrentMinute { get => new Java.Lang.Integer(Minute); set => Minute = value?.IntValue() ?? 0; }
        public bool Is24HourView { get; private set; }
        public void SetIs24HourView(Java.Lang.Boolean is24HourView) => Is24HourView = is24HourView?.BooleanValue() ?? false;
        public event EventHandler<TimeChangedEventArgs> TimeChanged;
        public void SetTime(int hour, int minute) { Hour = hour; Minute = minute; TimeChanged?.Invoke(this, new TimeChangedEventArgs(this, hour, minute)); }
        public class TimeChangedEventArgs : EventArgs
        {
            public TimeChangedEventArgs(TimePicker view, int hourOfDay, int minute) { View = view; HourOfDay = hourOfDay; Minute = minute; }
            public TimePicker View { get; } public int HourOfDay { get; } public int Minute { get; }
        }
    }
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Year { get; private set; } = DateTime.Now.Year;
        public int Month { get; private set; } = DateTime.Now.Month - 1;
        public int DayOfMonth { get; private set; } = DateTime.Now.Day;
        public long MinDate { get; set; }
        public bool CalendarViewShown { get; set; } = true;
        public bool SpinnersShown { get; set; } = true;
        public long MaxDate { get; set; }
        public DateTime DateTime { get => new DateTime(Year, Month + 1, DayOfMonth); set => UpdateDate(value.Year, value.Month - 1, value.Day); }
        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
    }
    public class NumberPicker : LinearLayout
    {
        public NumberPicker(Context context) : base(context) { }
        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Value is neither clamped to MinValue..MaxValue nor wrapped, as Android does.
        /// </summary>
        public int Value { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public bool WrapSelectorWheel { get; set; }
        public string[] GetDisplayedValues() => displayed;
        public void SetDisplayedValues(string[] values) => displayed = values;
        string[] displayed;
    }
    // Scrolls end at once: a fling goes as far as a quarter of a second at its start velocity.
    public class OverScroller : Java.Lang.Object
    {
        public OverScroller(Context context) { }
        public OverScroller(Context context, Android.Views.Animations.IInterpolator interpolator) { }
        public int CurrX { get; private set; }
        public int CurrY { get; private set; }
        public int StartX { get; private set; }
        public int StartY { get; private set; }
        public int FinalX { get; private set; }
        public int FinalY { get; private set; }
        public bool IsFinished { get; private set; } = true;
        public void Fling(int startX, int startY, int velocityX, int velocityY, int minX, int maxX, int minY, int maxY)
        {
            StartX = startX; StartY = startY;
            // A fling from 0 at 2000 px/s ends at 500, or at maxX if that is smaller.
            FinalX = Math.Max(minX, Math.Min(maxX, startX + velocityX / 4));
            FinalY = Math.Max(minY, Math.Min(maxY, startY + velocityY / 4));
            CurrX = FinalX; CurrY = FinalY; IsFinished = true;
        }
        public void StartScroll(int startX, int startY, int dx, int dy) => StartScroll(startX, startY, dx, dy, 250);
        public void StartScroll(int startX, int startY, int dx, int dy, int duration) { StartX = startX; StartY = startY; CurrX = FinalX = startX + dx; CurrY = FinalY = startY + dy; IsFinished = true; }
        /// <summary>
        /// Always false, so a computeScroll loop that copies CurrX only while this returns true
        /// never applies the final offset; Android returns true at least once for a scroll just
        /// started.
        /// </summary>
        public bool ComputeScrollOffset() => false;
        public void ForceFinished(bool finished) => IsFinished = finished;
        public void AbortAnimation() { CurrX = FinalX; CurrY = FinalY; IsFinished = true; }
        public float CurrVelocity => 0f;
    }
    public class Scroller : OverScroller { public Scroller(Context context) : base(context) { } }

    public class Space : View
    {
        public Space(Context context) : base(context) { }
        public Space(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
    public class VideoView : View
    {
        public VideoView(Context context) : base(context) { }
        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public Drawable NavigationIcon { get; set; }
        public event EventHandler<NavigationClickEventArgs> NavigationClick;
        IOnClickListener navListener;
        public void SetNavigationOnClickListener(IOnClickListener listener) => navListener = listener;
        public void SetNavigationIcon(int resId) => NavigationIcon = Resources.GetDrawable(resId);
        public void PerformNavigationClick() { navListener?.OnClick(this); NavigationClick?.Invoke(this, new NavigationClickEventArgs(this)); }
        public void SetTitleTextColor(Color color) { }
        public class NavigationClickEventArgs : EventArgs { public NavigationClickEventArgs(View v) { View = v; } public View View { get; } }
    }
}
