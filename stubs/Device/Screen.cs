// Stand-in for the phone's screen and touch input: prints what the app shows and raises taps, typing and the back key.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Device
{
    public sealed partial class Phone
    {
        // Runs one command line; returns the screen printed after it (null for a blank line or a comment).
        public string Run(string line)
        {
            var words = (line ?? "").Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return null;
            string result = null;
            switch (words[0])
            {
                case "screen": break;
                case "quit": Quit = true; return "";
                case "wait":
                    if (words.Length < 2 || !int.TryParse(words[1], out int ms)) return "? wait MS\n";
                    Thread.Sleep(ms);
                    break;
                case "back": result = Do(Back); break;
                case "tap":
                    if (words.Length < 2) return "? tap ID [N]\n";
                    // a view without an id by the text it shows: tap "TEXT"
                    if (words[1].StartsWith("\"")) { result = Do(() => Tap(line.Trim().Substring(3).Trim(), -1)); break; }
                    int n = -1;
                    if (words.Length > 2 && !int.TryParse(words[2], out n)) return "? tap ID [N]\n";
                    result = Do(() => Tap(words[1], n));
                    break;
                case "type":
                    if (words.Length < 3) return "? type ID[#N] TEXT\n";
                    result = Do(() => Type(words[1], words[2]));
                    break;
                case "page":
                    // the open web view's page finished loading with this HTML
                    if (words.Length < 2) return "? page HTML\n";
                    result = Do(() =>
                    {
                        var web = Shown().OfType<WebView>().FirstOrDefault(w => w.Url != null);
                        if (web == null) return "no open web page";
                        web.PageFinished(line.Trim().Substring(4).Trim());
                        return null;
                    });
                    break;
                case "push":
                    // FIELD=VALUE ...: a value runs on to the next FIELD=
                    var fields = new List<KeyValuePair<string, string>>();
                    foreach (var w in line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1))
                        if (w.Contains('=')) fields.Add(new KeyValuePair<string, string>(w.Substring(0, w.IndexOf('=')), w.Substring(w.IndexOf('=') + 1)));
                        else if (fields.Count > 0) fields[fields.Count - 1] = new KeyValuePair<string, string>(fields[^1].Key, fields[^1].Value + " " + w);
                    if (fields.Count == 0) return "? push FIELD=VALUE ...\n";
                    result = Do(() => Push(fields));
                    break;
                case "geofence":
                    if (words.Length < 2) return "? geofence ZONE\n";
                    result = Do(() => Android.Gms.Location.LocationServices.GetGeofencingClient(Application)
                        .Transition(words[1], Android.Gms.Location.Geofence.GeofenceTransitionEnter) ? null : "no zone " + words[1] + " is registered");
                    break;
                default: return "? commands: screen, tap ID [N], type ID[#N] TEXT, back, page HTML, push FIELD=VALUE ..., geofence ZONE, wait MS, quit\n";
            }
            if (result != null) return "? " + result + "\n";
            if (words[0] != "screen" && words[0] != "wait") ui.WaitIdle(300, 10000);
            return Screen();
        }

        // app code that throws on a tap is noted (the screen shows it), as the UI queue does for what it runs
        string Do(Func<string> input)
        {
            // On Android an exception thrown by a click handler ends the app's process; here it is
            // only printed and noted, and the app goes on running.
            try { return ui.Invoke(input); }
            catch (InvalidOperationException e) when (e.InnerException != null) { Console.Error.WriteLine(e.InnerException); Note("error: " + Describe(e.InnerException)); return null; }
        }

        // the screen as text: the current activity, its visible views, lists with their items, dialogs, toasts and notes
        public string Screen() => ui.Invoke(() =>
        {
            var s = new StringBuilder();
            try { PrintScreen(s); }
            catch (Exception e) { Console.Error.WriteLine(e); s.Append("-- error while showing the screen: ").AppendLine(Describe(e)); }
            return s.ToString();
        });

        void PrintScreen(StringBuilder s)
        {
            var top = stack.LastOrDefault()?.Activity;
            if (top == null) s.AppendLine("== (no activity: the app has closed)");
            else
            {
                s.Append("== ").Append(top.GetType().FullName);
                if (!string.IsNullOrEmpty(top.Title)) s.Append(" \"").Append(top.Title).Append('"');
                s.AppendLine();
                Print(s, top.Window.DecorView, 1);
                PrintMenu(s, MenuItems());
            }
            foreach (var d in ShowingDialogs())
            {
                s.Append("-- dialog ").Append(d.GetType().Name);
                if (!string.IsNullOrEmpty(d.Title)) s.Append(" \"").Append(d.Title).Append('"');
                if (d is AlertDialog a && !string.IsNullOrEmpty(a.Message)) s.Append(": \"").Append(a.Message).Append('"');
                s.AppendLine();
                if (d is AlertDialog ad && ad.View != null) Print(s, ad.View, 1);
                Print(s, d.Window.DecorView, 1);
                if (d is AlertDialog b)
                    foreach (var (name, which) in Buttons)
                        if (b.GetButton((int)which) is Button button && button.Visibility == ViewStates.Visible) s.Append("  ").Append(name).Append(" Button \"").Append(button.Text).AppendLine(button.Enabled ? "\"" : "\" (disabled)");
            }
            foreach (var t in Take(toasts)) s.Append("-- toast \"").Append(t).AppendLine("\"");
            foreach (var n in Take(notes)) s.Append("-- ").AppendLine(n);
            foreach (var n in Take(Layouts.Notes)) s.Append("-- ").AppendLine(n);
        }

        // the current activity's visible options menu items (an action view stands in its item's place)
        List<IMenuItem> MenuItems() => stack.LastOrDefault()?.Menu?.Items.Where(i => i.IsVisible).ToList() ?? new List<IMenuItem>();
        void PrintMenu(StringBuilder s, List<IMenuItem> items)
        {
            if (items.Count > 0) s.AppendLine("-- menu");
            foreach (var i in items)
            {
                s.Append("  ").Append(Resources.IdName(i.ItemId) ?? "-").Append(" MenuItem");
                if (i.TitleFormatted?.ToString() is string t && t != "") s.Append(' ').Append(Q(t));
                if (i.ActionView == null) s.Append(i.IsEnabled ? " [tap]" : " (disabled)");
                s.AppendLine();
                if (i.ActionView != null) Print(s, i.ActionView, 2);
            }
        }

        static readonly (string, DialogButtonType)[] Buttons = { ("positive", DialogButtonType.Positive), ("negative", DialogButtonType.Negative), ("neutral", DialogButtonType.Neutral) };
        // the dialogs on screen: one of an activity below the top one is hidden behind the top one
        List<Dialog> ShowingDialogs() { lock (dialogs) return dialogs.Where(d => d.IsShowing && !stack.Take(stack.Count - 1).Any(r => d.Context == r.Activity || d.OwnerActivity == r.Activity)).ToList(); }
        static List<string> Take(List<string> list) { lock (list) { var all = list.ToList(); list.Clear(); return all; } }

        // one line for each visible view with a text, a list, a field or a click listener; a list's items follow it as [N]
        void Print(StringBuilder s, View v, int depth)
        {
            if (v == null || v.Visibility != ViewStates.Visible) return;
            string id = Resources.IdName(v.Id), text = Text(v) ?? Image(v);
            var items = Items(v);
            bool line = text != null || items != null || v.HasOnClickListeners || v is EditText;
            if (line)
            {
                s.Append(' ', depth * 2).Append(id ?? "-").Append(' ').Append(v.GetType().Name);
                if (text != null) s.Append(' ').Append(text);
                if (v.HasOnClickListeners || Links(v).Any()) s.Append(" [tap]");
                if (!v.Enabled) s.Append(" (disabled)");
                s.AppendLine();
            }
            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var flat = new List<string>();
                    if (Flat(items[i], flat)) s.Append(' ', depth * 2 + 2).Append('[').Append(i).Append("] ").AppendLine(flat.Count > 0 ? string.Join(", ", flat) : "(" + items[i].GetType().Name + ", no text)");
                    else { s.Append(' ', depth * 2 + 2).Append('[').Append(i).AppendLine("]"); Print(s, items[i], depth + 2); }
                }
                return;
            }
            foreach (var c in Children(v)) Print(s, c, line ? depth + 1 : depth);
        }

        // an item without lists inside prints on one line: its ids and texts
        bool Flat(View v, List<string> parts)
        {
            if (v.Visibility != ViewStates.Visible) return true;
            if (Items(v) != null) return false;
            string t = Text(v);
            if (t != null) parts.Add((Resources.IdName(v.Id) ?? v.GetType().Name) + " " + t);
            foreach (var c in Children(v)) if (!Flat(c, parts)) return false;
            return true;
        }

        // the children on screen: a closed drawer's views are not
        static IEnumerable<View> Children(View v)
        {
            if (!(v is ViewGroup g)) yield break;
            // Every child after the first is taken for the drawer, while Android tells drawers
            // from the content by their layout gravity; only the start drawer's state is checked.
            int n = g is DrawerLayout d && !d.IsDrawerOpen((int)GravityFlags.Start) ? Math.Min(1, g.ChildCount) : g.ChildCount;
            for (int i = 0; i < n; i++) yield return g.GetChildAt(i);
        }

        // the text a page loaded as data shows: without its tags, styles and scripts
        static string PageText(string html) =>
            System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<(style|script)[^>]*>.*?</\1>|<[^>]*>", " ", RegexOptions.Singleline), @"\s+", " ")).Trim();
        // a picture the app drew or decoded (not one from the resources): the text of a QR code, as a scanner reads it, else its size
        static string Image(View v)
        {
            if (!(v is ImageView iv && iv.Drawable is Android.Graphics.Drawables.BitmapDrawable d && d.Bitmap is Android.Graphics.Bitmap b)) return null;
            var gray = new byte[b.Width * b.Height];
            for (int i = 0; i < gray.Length; i++) { int p = b.GetPixel(i % b.Width, i / b.Width); gray[i] = (byte)(((p >> 16 & 0xff) + (p >> 8 & 0xff) + (p & 0xff)) / 3); }
            var qr = new ZXing.QrCode.QRCodeReader().decode(new ZXing.BinaryBitmap(new ZXing.Common.HybridBinarizer(
                new ZXing.RGBLuminanceSource(gray, b.Width, b.Height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8))));
            return qr != null ? "qr " + Q(qr.Text) : "image " + b.Width + "x" + b.Height;
        }
        static string Q(string t) => "\"" + t.Replace("\n", "\\n") + "\"";
        static string Text(View v) => v switch
        {
            CompoundButton c => (c.Checked ? "[x] " : "[ ] ") + Q(c.Text),
            EditText e => Q(e.Text) + (string.IsNullOrEmpty(e.Text) && !string.IsNullOrEmpty(e.Hint) ? " hint " + Q(e.Hint) : ""),
            SearchView sv => Q(sv.Query) + (sv.Query == "" && !string.IsNullOrEmpty(sv.QueryHint) ? " hint " + Q(sv.QueryHint) : ""),
            TextView t => string.IsNullOrEmpty(t.Text) ? null : Q(t.Text),
            Android.Widget.Toolbar tb => string.IsNullOrEmpty(tb.Title) ? null : Q(tb.Title),
            WebView w => w.Url != null ? "url " + Q(w.Url) + (w.Data != null ? " text " + Q(PageText(w.Data)) : "") : null,
            ViewPager p => p.Adapter == null ? null : "page " + p.CurrentItem + " of " + p.Adapter.Count + (p.Adapter.GetPageTitle(p.CurrentItem) is string pt ? " " + Q(pt) : ""),
            ProgressBar pb => pb.Indeterminate ? "busy" : "progress " + pb.Progress + " of " + pb.Max,
            Spinner sp => sp.Count == 0 ? null : "selected " + sp.SelectedItemPosition + " " + Q(sp.SelectedItem?.ToString() ?? ""),
            _ => null
        };

        // the item views of a list (bound now if the list has not shown them yet)
        static List<View> Items(View v)
        {
            switch (v)
            {
                case RecyclerView rv when rv.GetAdapter() != null:
                    // A RecyclerView on Android has children only for the rows that fit on screen;
                    // here the list is expected to hold one child per adapter item, so [N] counts
                    // from the adapter's first item.
                    if (rv.ChildCount != rv.GetAdapter().ItemCount) rv.Populate();
                    break;
                case AdapterView av when !(av is Spinner) && av.RawAdapter != null:
                    av.Populate();
                    break;
                default: return null;
            }
            var g = (ViewGroup)v;
            return Enumerable.Range(0, g.ChildCount).Select(g.GetChildAt).ToList();
        }

        // the views that take input: the top dialog's, else the current activity's
        IEnumerable<View> Roots()
        {
            var d = ShowingDialogs().LastOrDefault();
            if (d != null)
            {
                if (d is AlertDialog a && a.View != null) yield return a.View;
                yield return d.Window.DecorView;
                yield break;
            }
            var top = stack.LastOrDefault()?.Activity;
            if (top != null) yield return top.Window.DecorView;
            foreach (var i in MenuItems()) if (i.ActionView != null) yield return i.ActionView;
        }

        // the visible views with this id name (or #N: the id without a name), in screen order
        List<View> Find(string name)
        {
            int? id = name.StartsWith("#") && int.TryParse(name.Substring(1), out int n) ? n : Resources.Value("Id", name);
            if (id == null && !name.StartsWith("\"")) return new List<View>();
            return Shown().Where(v => v.Id == id || (name.StartsWith("\"") && Text(v) == name)).ToList();
        }

        // the clickable spans (links) in a text view's text, each with the text it covers
        static IEnumerable<(ClickableSpan Span, string Text)> Links(View v) => v is TextView t && t.TextFormatted is ISpanned text
            ? text.GetSpans(0, text.Length(), null).OfType<ClickableSpan>().Select(c => (c, text.ToString()[text.GetSpanStart(c)..text.GetSpanEnd(c)]))
            : Enumerable.Empty<(ClickableSpan, string)>();
        // the visible views that take input, in screen order
        IEnumerable<View> Shown()
        {
            IEnumerable<View> Walk(View v) => v == null || v.Visibility != ViewStates.Visible ? Enumerable.Empty<View>() : Children(v).SelectMany(Walk).Prepend(v);
            return Roots().SelectMany(Walk);
        }
        // the visible link that shows this text, and its text view
        (ClickableSpan, View) Link(string name) => Shown().SelectMany(v => Links(v).Where(l => Q(l.Text) == name).Select(l => (l.Span, v))).FirstOrDefault();

        string Tap(string name, int n)
        {
            if (ShowingDialogs().LastOrDefault() is AlertDialog a && Buttons.FirstOrDefault(b => b.Item1 == name) is var (bn, which) && bn != null)
            {
                if (a.GetButton((int)which) is Button button && button.Visibility == ViewStates.Visible) return button.PerformClick() ? null : name + " is not enabled";
                return "the dialog has no " + name + " button";
            }
            // a clickable span (a link inside a text) by its text
            if (name.StartsWith("\"") && Link(name) is var (span, widget) && span != null) { span.OnClick(widget); return null; }
            var views = Find(name);
            // an options menu item: its action view takes the tap, else the activity hears of the item
            if (views.Count == 0 && ShowingDialogs().Count == 0 && MenuItems().FirstOrDefault(i => i.ItemId == Resources.Value("Id", name)) is IMenuItem item)
            {
                if (item.ActionView != null) return Click(item.ActionView) ? null : name + " takes no tap";
                if (!item.IsEnabled) return name + " is not enabled";
                // Only the activity's OnOptionsItemSelected runs here; on Android the item's own
                // click listener is asked first and the activity hears of the item only if that
                // listener does not handle it.
                stack.Last().Activity.OnOptionsItemSelected(item);
                return null;
            }
            if (views.Count == 0) return "no visible view " + name + (ShowingDialogs().Count > 0 ? " in the open dialog" : "");
            var v = views[0];
            if (n >= 0)
            {
                switch (v)
                {
                    case RecyclerView rv:
                        var items = Items(rv);
                        if (n >= items.Count) return name + " has " + items.Count + " items";
                        return Click(items[n]) ? null : "item " + n + " of " + name + " takes no tap";
                    case Spinner sp:
                        if (n >= sp.Count) return name + " has " + sp.Count + " items";
                        sp.SetSelection(n); return null;
                    case AdapterView av:
                        var rows = Items(av);
                        if (n >= rows.Count) return name + " has " + rows.Count + " items";
                        av.PerformItemClick(rows[n], n, av.GetItemIdAtPosition(n)); return null;
                    case ViewPager p:
                        if (p.Adapter == null || n >= p.Adapter.Count) return name + " has " + (p.Adapter?.Count ?? 0) + " pages";
                        p.SetCurrentItem(n, true); return null;
                }
                if (n >= views.Count) return "there are " + views.Count + " views " + name;
                v = views[n];
            }
            return Click(v) ? null : name + " takes no tap";
        }

        // a tap on a toolbar is one on its navigation (Up) button; a tap goes to the view, or to the nearest view around it (or inside an item) that listens for clicks
        static bool Click(View v)
        {
            if (v is Android.Widget.Toolbar bar) { bar.PerformNavigationClick(); return true; }
            for (var p = v; p != null; p = p.Parent as View)
                if (p.HasOnClickListeners || p is CompoundButton) return p.Enabled && (p.PerformClick() || p is CompoundButton);
            var inner = Clickable(v);
            return inner != null && inner.PerformClick();
        }
        static View Clickable(View v)
        {
            if (v.Visibility != ViewStates.Visible) return null;
            if (v.HasOnClickListeners) return v;
            return Children(v).Select(Clickable).FirstOrDefault(c => c != null);
        }

        // ID#N: the N-th (from 0) field with that id; a search view (also a menu item's) takes the text as its query
        string Type(string name, string text)
        {
            int at = name.LastIndexOf('#'), n = 0;
            if (at > 0 && int.TryParse(name.Substring(at + 1), out n)) name = name.Substring(0, at); else n = 0;
            var v = Find(name).Where(f => f is TextView || f is SearchView).Skip(n).FirstOrDefault()
                ?? (n == 0 && ShowingDialogs().Count == 0 ? MenuItems().FirstOrDefault(i => i.ItemId == Resources.Value("Id", name))?.ActionView as SearchView : null);
            if (v == null) return "no visible text field " + name + (n > 0 ? " #" + n : "");
            v.RequestFocus();
            if (v is SearchView sv) sv.SetQuery(text, false); else ((TextView)v).Text = text;
            return null;
        }

        // back: the top dialog takes it, else the current activity
        string Back()
        {
            var d = ShowingDialogs().LastOrDefault();
            if (d != null) { d.OnBackPressed(); return null; }
            var top = stack.LastOrDefault()?.Activity;
            if (top == null) return "no activity";
            top.OnBackPressed();
            return null;
        }
    }
}
