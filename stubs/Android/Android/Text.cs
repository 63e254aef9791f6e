// Stand-in for Mono.Android's Android.Text, Android.Text.Method, Android.Text.Style, Android.Text.Util.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        TextFlagCapCharacters = 4096, TextFlagCapWords = 8192, TextFlagCapSentences = 16384, TextFlagAutoCorrect = 32768, TextFlagAutoComplete = 65536,
        TextFlagMultiLine = 131072, TextFlagImeMultiLine = 262144, TextFlagNoSuggestions = 524288,
        TextVariationUri = 16, TextVariationEmailAddress = 32, TextVariationEmailSubject = 48, TextVariationShortMessage = 64, TextVariationLongMessage = 80,
        TextVariationPersonName = 96, TextVariationPostalAddress = 112, TextVariationPassword = 128, TextVariationVisiblePassword = 144,
        TextVariationWebEditText = 160, TextVariationFilter = 176, TextVariationPhonetic = 192, TextVariationWebEmailAddress = 208, TextVariationWebPassword = 224,
        NumberFlagSigned = 4096, NumberFlagDecimal = 8192, NumberVariationNormal = 0, NumberVariationPassword = 16,
        DatetimeVariationNormal = 0, DatetimeVariationDate = 16, DatetimeVariationTime = 32, MaskClass = 15, MaskVariation = 4080, MaskFlags = 16773120
    }
    [Flags]
    public enum SpanTypes
    {
        MarkMark = 17, MarkPoint = 18, PointMark = 33, PointPoint = 34, ExclusiveExclusive = 33, ExclusiveInclusive = 34, InclusiveExclusive = 17,
        InclusiveInclusive = 18, Paragraph = 51, Composing = 256, Intermediate = 512, PriorityShift = 16, Priority = 16711680, UserShift = 24, User = -16777216
    }
    [Flags] public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63, SeparatorLineBreakParagraph = 1, SeparatorLineBreakHeading = 2, SeparatorLineBreakListItem = 4, SeparatorLineBreakList = 8, SeparatorLineBreakDiv = 16, SeparatorLineBreakBlockquote = 32, OptionUseCssColors = 256 }
    public enum ToHtmlOptions { ParagraphLinesConsecutive = 0, ParagraphLinesIndividual = 1 }

    public interface ISpanned : ICharSequence
    {
        int GetSpanStart(Java.Lang.Object tag);
        int GetSpanEnd(Java.Lang.Object tag);
        SpanTypes GetSpanFlags(Java.Lang.Object tag);
        Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type);
    }
    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }
    public interface IEditable : ISpannable
    {
        IEditable Append(ICharSequence text);
        IEditable Append(string text);
        void Clear();
        IEditable Delete(int st, int en);
        IEditable Insert(int where, ICharSequence text);
        IEditable Replace(int st, int en, ICharSequence text);
    }

    // Text with spans: the characters, and each span with its range and flags.
    public class SpannableStringInternal : Java.Lang.Object, ISpannable
    {
        protected System.Text.StringBuilder text;
        protected readonly List<(Java.Lang.Object what, int start, int end, SpanTypes flags)> spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();
        protected SpannableStringInternal(ICharSequence source)
        {
            text = new System.Text.StringBuilder(source?.ToString() ?? "");
            if (source is SpannableStringInternal s) spans.AddRange(s.spans);
        }
        public char CharAt(int index) => text[index];
        public int Length() => text.Length;
        /// <summary>
        /// Returns a plain string, so spans are dropped; Android's SpannableString.subSequence
        /// keeps the spans that fall in the range.
        /// </summary>
        public ICharSequence SubSequenceFormatted(int start, int end) => new Java.Lang.String(text.ToString(start, end - start));
        public override string ToString() => text.ToString();
        public IEnumerator<char> GetEnumerator() => text.ToString().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end) throw new IndexOutOfBoundsException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            RemoveSpan(what); spans.Add((what, start, end, flags));
        }
        public void RemoveSpan(Java.Lang.Object what) => spans.RemoveAll(s => ReferenceEquals(s.what, what));
        public int GetSpanStart(Java.Lang.Object tag) => spans.Find(s => ReferenceEquals(s.what, tag)).what == null ? -1 : spans.Find(s => ReferenceEquals(s.what, tag)).start;
        public int GetSpanEnd(Java.Lang.Object tag) => spans.Find(s => ReferenceEquals(s.what, tag)).what == null ? -1 : spans.Find(s => ReferenceEquals(s.what, tag)).end;
        public SpanTypes GetSpanFlags(Java.Lang.Object tag) => spans.Find(s => ReferenceEquals(s.what, tag)).flags;
        public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type)
            => spans.FindAll(s => s.start < end && s.end > start && (type == null || type.Type.IsInstanceOfType(s.what))).ConvertAll(s => s.what).ToArray();
        public T[] GetSpans<T>(int start, int end) where T : Java.Lang.Object => Array.ConvertAll(GetSpans(start, end, Java.Lang.Class.FromType(typeof(T))), o => (T)o);
    }
    public class SpannableString : SpannableStringInternal
    {
        public SpannableString(ICharSequence source) : base(source) { }
        public SpannableString(string source) : base(new Java.Lang.String(source)) { }
        public static SpannableString ValueOf(ICharSequence source) => new SpannableString(source);
    }
    public class SpannedString : SpannableStringInternal
    {
        public SpannedString(ICharSequence source) : base(source) { }
        public SpannedString(string source) : base(new Java.Lang.String(source)) { }
    }
    public class SpannableStringBuilder : SpannableStringInternal, IEditable
    {
        public SpannableStringBuilder() : base(null) { }
        public SpannableStringBuilder(ICharSequence text) : base(text) { }
        public SpannableStringBuilder(string text) : base(new Java.Lang.String(text)) { }
        public IEditable Append(ICharSequence t) => Insert(text.Length, t);
        public IEditable Append(string t) => Insert(text.Length, new Java.Lang.String(t));
        public SpannableStringBuilder Append(char c) => (SpannableStringBuilder)Append(c.ToString());
        public IEditable Append(ICharSequence t, Java.Lang.Object what, SpanTypes flags) { int s = text.Length; Append(t); SetSpan(what, s, text.Length, flags); return this; }
        public void Clear() { text.Clear(); spans.Clear(); }
        public IEditable Delete(int st, int en) => Replace(st, en, new Java.Lang.String(""));
        public IEditable Insert(int where, ICharSequence t) => Replace(where, where, t);
        public IEditable Insert(int where, string t) => Replace(where, where, new Java.Lang.String(t));
        public IEditable Replace(int st, int en, ICharSequence t)
        {
            string ins = t?.ToString() ?? "";
            text.Remove(st, en - st).Insert(st, ins);
            int delta = ins.Length - (en - st);
            for (int i = spans.Count - 1; i >= 0; i--)
            {
                var s = spans[i];
                // Span flags are never read: a span ending exactly at st grows to take in inserted
                // text and one starting at en moves after it, whatever its flags, while Android
                // lets the point and mark flags decide.
                int ns = s.start >= en ? s.start + delta : s.start > st ? st : s.start;
                int ne = s.end >= en ? s.end + delta : s.end > st ? st + ins.Length : s.end;
                spans[i] = (s.what, ns, ne, s.flags);
            }
            if (t is SpannableStringInternal src) foreach (var sp in src.GetSpans(0, src.Length(), null)) SetSpan(sp, st + src.GetSpanStart(sp), st + src.GetSpanEnd(sp), src.GetSpanFlags(sp));
            return this;
        }
    }

    public interface IInputFilter : IJavaObject
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; }
        /// <summary>
        /// Counts chars, not code points, so this can end the kept text on a high surrogate, unlike
        /// Android's LengthFilter, which steps back one char in that case.
        /// </summary>
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = Max - (dest.Length() - (dend - dstart));
            if (keep <= 0) return new Java.Lang.String("");
            if (keep >= end - start) return null;
            return source.SubSequenceFormatted(start, start + keep);
        }
    }
    public class InputFilterAllCaps : Java.Lang.Object, IInputFilter
    {
        /// <summary>
        /// Always returns a new plain uppercased copy, dropping spans; Android's AllCaps returns
        /// null when there is nothing to change and keeps spans.
        /// </summary>
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend) => new Java.Lang.String(source.ToString().Substring(start, end - start).ToUpperInvariant());
    }

    public interface ITextWatcher : IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(ICharSequence text, int start, int beforeCount, int afterCount) { Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    public static class Html
    {
        // Reads the text of HTML: tags dropped, <br>/<p>/<div>/<li> as line breaks, entities decoded.
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => FromHtml(source, flags, null, null);
        public static ISpanned FromHtml(string source, IImageGetter imageGetter, ITagHandler tagHandler) => FromHtml(source, FromHtmlOptions.ModeLegacy, imageGetter, tagHandler);
        /// <summary>
        /// Builds no spans: bold, italics, links, fonts and images come out as plain text, and
        /// imageGetter is never called, unlike Android, which attaches StyleSpan, URLSpan,
        /// ImageSpan and the like.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags, IImageGetter imageGetter, ITagHandler tagHandler)
        {
            var output = new SpannableStringBuilder();
            string s = Regex.Replace(source ?? "", @"\s+", " ");
            foreach (Match m in Regex.Matches(s, @"<(/?)([a-zA-Z0-9]+)[^>]*?(/?)>|[^<]+|<"))
            {
                if (!m.Groups[2].Success) { output.Append(System.Net.WebUtility.HtmlDecode(m.Value)); continue; }
                bool opening = m.Groups[1].Value.Length == 0;
                string tag = m.Groups[2].Value.ToLowerInvariant();
                switch (tag)
                {
                    case "br": output.Append("\n"); break;
                    case "p": case "div": case "h1": case "h2": case "h3": case "h4": case "h5": case "h6": case "blockquote": output.Append(opening && output.Length() == 0 ? "" : "\n\n"); break;
                    case "b": case "strong": case "i": case "em": case "u": case "a": case "font": case "span": case "small": case "big": case "sub": case "sup": case "tt": case "img": case "html": case "body": case "head": break;
                    case "li" when (flags & FromHtmlOptions.SeparatorLineBreakListItem) != 0 || tagHandler == null: if (opening) output.Append("\n• "); break;
                    case "ul" or "ol" when (flags & FromHtmlOptions.SeparatorLineBreakListItem) != 0 || tagHandler == null: output.Append("\n"); break;
                    default: tagHandler?.HandleTag(opening, tag, output, null); break;
                }
            }
            string text = Regex.Replace(output.ToString(), "\n{3,}", "\n\n").Trim(' ', '\n');
            return new SpannedString(text);
        }
        /// <summary>
        /// Only HTML-encodes the plain text; Android's ToHtml wraps paragraphs in p elements and
        /// writes spans back as tags.
        /// </summary>
        public static string ToHtml(ISpanned text) => System.Net.WebUtility.HtmlEncode(text?.ToString() ?? "");
        public static string EscapeHtml(ICharSequence text) => System.Net.WebUtility.HtmlEncode(text?.ToString() ?? "");
        public interface IImageGetter : IJavaObject { Android.Graphics.Drawables.Drawable GetDrawable(string source); }
        public interface ITagHandler : IJavaObject { void HandleTag(bool opening, string tag, IEditable output, Org.Xml.Sax.IXMLReader xmlReader); }
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
        public static bool IsEmpty(ICharSequence str) => str == null || str.Length() == 0;
        public static string Join(string delimiter, IEnumerable tokens) { var l = new List<string>(); foreach (var t in tokens) l.Add(t?.ToString()); return string.Join(delimiter, l); }
        public static bool IsDigitsOnly(string str) => str != null && Regex.IsMatch(str, @"^\d*$");
        public static bool Equals(string a, string b) => a == b;
        public static string HtmlEncode(string s) => System.Net.WebUtility.HtmlEncode(s);
        public enum TruncateAt { Start = 0, Middle = 1, End = 2, Marquee = 3 }
    }

    public abstract class LoginFilter : Java.Lang.Object { }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : IJavaObject { }
    public interface ITransformationMethod : IJavaObject { }
    public interface IKeyListener : IJavaObject { InputTypes InputType { get; } }
    public class BaseMovementMethod : Java.Lang.Object, IMovementMethod { }
    public class ScrollingMovementMethod : BaseMovementMethod
    {
        public static IMovementMethod Instance { get; } = new ScrollingMovementMethod();
    }
    /// <summary>
    /// Both movement methods are empty markers here, so links in a TextView don't respond to taps,
    /// unlike Android's LinkMovementMethod, which runs ClickableSpan.OnClick.
    /// </summary>
    public class LinkMovementMethod : ScrollingMovementMethod
    {
        public static new IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }
    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
    }
    public class SingleLineTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static SingleLineTransformationMethod Instance { get; } = new SingleLineTransformationMethod();
    }
    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        public string Accepted { get; private set; }
        public InputTypes InputType { get; private set; } = InputTypes.ClassNumber;
        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener { Accepted = accepted };
        public static DigitsKeyListener GetInstance(bool sign, bool @decimal) => new DigitsKeyListener { Accepted = "0123456789" + (sign ? "-+" : "") + (@decimal ? "." : ""), InputType = InputTypes.ClassNumber | (sign ? InputTypes.NumberFlagSigned : 0) | (@decimal ? InputTypes.NumberFlagDecimal : 0) };
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object { public virtual void UpdateDrawState(TextPaint tp) { } }
    public abstract class MetricAffectingSpan : CharacterStyle { public virtual void UpdateMeasureState(TextPaint textPaint) { } }
    public abstract class ClickableSpan : CharacterStyle
    {
        protected ClickableSpan() { }
        protected ClickableSpan(IntPtr javaReference, JniHandleOwnership transfer) { }
        public abstract void OnClick(View widget);
    }
    public class URLSpan : ClickableSpan
    {
        public URLSpan(string url) { URL = url; }
        public string URL { get; }
        public override void OnClick(View widget) => widget.Context.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(URL)));
    }
    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color; }
        public ForegroundColorSpan(int color) { ForegroundColor = new Color(color); }
        public Color ForegroundColor { get; }
    }
    public class BackgroundColorSpan : CharacterStyle { public BackgroundColorSpan(Color color) { BackgroundColor = color; } public Color BackgroundColor { get; } }
    public class StyleSpan : MetricAffectingSpan { public StyleSpan(TypefaceStyle style) { Style = style; } public TypefaceStyle Style { get; } }
    public class UnderlineSpan : CharacterStyle { }
    public class StrikethroughSpan : CharacterStyle { }
    public class RelativeSizeSpan : MetricAffectingSpan { public RelativeSizeSpan(float proportion) { SizeChange = proportion; } public float SizeChange { get; } }
    /// <summary>
    /// The dip argument is ignored, so Size reads as pixels; Android keeps it and scales by
    /// density.
    /// </summary>
    public class AbsoluteSizeSpan : MetricAffectingSpan { public AbsoluteSizeSpan(int size) { Size = size; } public AbsoluteSizeSpan(int size, bool dip) { Size = size; } public int Size { get; } }
    public class TypefaceSpan : MetricAffectingSpan { public TypefaceSpan(string family) { Family = family; } public string Family { get; } }
    /// <summary>
    /// Both constructors drop their drawable or resource, so nothing is drawn; Android's ImageSpan
    /// keeps it.
    /// </summary>
    public class ImageSpan : CharacterStyle { public ImageSpan(Android.Graphics.Drawables.Drawable d) { } public ImageSpan(Android.Content.Context context, int resourceId) { } }
}

namespace Android.Text
{
    public class TextPaint : Paint
    {
        public int LinkColor { get; set; }
        /// <summary>
        /// Does nothing; Android sets the underline flag on the paint.
        /// </summary>
        public void SetUnderlineText(bool underline) { }
    }
}

namespace Android.Text.Util
{
    [Flags] public enum MatchOptions { WebUrls = 1, EmailAddresses = 2, PhoneNumbers = 4, MapAddresses = 8, All = 15 }
    public static class Linkify
    {
        /// <summary>
        /// Adds no links and always returns true; Android's Linkify attaches URLSpans for matches
        /// and returns whether it found any.
        /// </summary>
        public static bool AddLinks(Android.Widget.TextView text, MatchOptions mask) => true;
        public static bool AddLinks(ISpannable text, MatchOptions mask) => true;
    }
}

namespace Android.Text.Format
{
    public class DateFormat : Java.Lang.Object
    {
        // the device's clock setting (the device may set it)
        public static bool Use24Hour { get; set; } = true;
        /// <summary>
        /// The context is ignored and the static Use24Hour is returned; Android reads the user's
        /// system setting.
        /// </summary>
        public static bool Is24HourFormat(Android.Content.Context context) => Use24Hour;
        public static string Format(string inFormat, long inTimeInMillis) => new Java.Text.SimpleDateFormat(inFormat).Format(new Java.Util.Date(inTimeInMillis));
    }
    public static class DateUtils
    {
        public const long SecondInMillis = 1000, MinuteInMillis = 60000, HourInMillis = 3600000, DayInMillis = 86400000, WeekInMillis = 604800000;
        public static bool IsToday(long when) => DateTimeOffset.FromUnixTimeMilliseconds(when).LocalDateTime.Date == DateTime.Today;
    }
}
