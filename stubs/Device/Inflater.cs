// Stand-in for Android's resource table and LayoutInflater: reads Resources/layout/<name>.xml from the app's output and builds its views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Device
{
    // Resources/resource-ids.txt: one "Kind name value" line per resource of the app
    public sealed class ResourceTable
    {
        readonly Dictionary<string, Dictionary<string, int>> byKind = new Dictionary<string, Dictionary<string, int>>();
        readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();

        public ResourceTable(string file)
        {
            foreach (var line in File.ReadLines(file))
            {
                var p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (p.Length != 3 || !int.TryParse(p[2], out int value)) continue;
                Add(p[0], p[1], value);
            }
            // the framework's own ids (android:id/...)
            foreach (var f in typeof(Android.Resource.Id).GetFields()) Add("Id", "android:" + char.ToLowerInvariant(f.Name[0]) + f.Name.Substring(1), (int)f.GetValue(null));
        }
        void Add(string kind, string name, int value)
        {
            if (!byKind.TryGetValue(kind, out var m)) { byKind[kind] = m = new Dictionary<string, int>(); names[kind] = new Dictionary<int, string>(); }
            m[name] = value;
            names[kind].TryAdd(value, name);
        }
        public int? Value(string kind, string name) => byKind.TryGetValue(kind, out var m) && m.TryGetValue(name, out int v) ? v : (int?)null;
        public string Name(string kind, int value) => names.TryGetValue(kind, out var m) && m.TryGetValue(value, out var n) ? n : null;
        public string IdName(int id) => id == View.NoId ? null : Name("Id", id) ?? "#" + id;
    }

    public sealed class LayoutReader
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly string[] WidgetNamespaces = { "Android.Widget.", "Android.Views.", "Android.Webkit.", "Android.Support.V7.Widget.", "Android.Support.V4.Widget.", "Android.Support.V4.View.", "Android.Support.Design.Widget." };
        readonly string folder;
        readonly ResourceTable res;
        readonly Assembly app, framework = typeof(View).Assembly;
        readonly Dictionary<string, XElement> layouts = new Dictionary<string, XElement>();
        readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        public readonly List<string> Notes = new List<string>();

        public LayoutReader(string folder, ResourceTable res, Assembly app) { this.folder = folder; this.res = res; this.app = app; }

        public View Inflate(Context context, int layoutId, ViewGroup root)
        {
            var framework = FrameworkLayout(context, layoutId);
            if (framework != null) return framework;
            string name = res.Name("Layout", layoutId) ?? throw new InvalidOperationException("no layout has the id " + layoutId);
            if (!layouts.TryGetValue(name, out var xml)) layouts[name] = xml = XDocument.Load(Path.Combine(folder, name + ".xml")).Root;
            var view = Create(xml, context, name);
            // Unlike LayoutInflater.Inflate(resource, root), which adds the new view to root and
            // returns root, this only gives the view root's layout params and returns the view
            // itself, not attached to anything.
            if (root != null) view.LayoutParameters = Params(root, xml);
            return view;
        }

        // MenuInflater: the items of Resources/menu/<name>.xml (beside the layouts), with their action views
        public void FillMenu(Context context, int menuId, IMenu menu)
        {
            string name = res.Name("Menu", menuId) ?? throw new InvalidOperationException("no menu has the id " + menuId);
            var root = XDocument.Load(Path.Combine(folder, "..", "menu", name + ".xml")).Root;
            // Only items at the top level or directly inside a group are read. A submenu nested in
            // an item is not built, and attributes such as icon and showAsAction are ignored,
            // unlike MenuInflater.
            foreach (var el in root.Elements().SelectMany(e => e.Name.LocalName == "group" ? e.Elements() : new[] { e }).Where(e => e.Name.LocalName == "item"))
            {
                string Attr(string a) => el.Attributes().FirstOrDefault(x => x.Name.LocalName == a)?.Value;
                int? Ref(string kind, string value) => value == null ? null : res.Value(kind, value.Substring(value.IndexOf('/') + 1));
                string title = Attr("title"), cls = Attr("actionViewClass");
                var item = menu.Add(Ref("Id", el.Parent.Name.LocalName == "group" ? (string)el.Parent.Attributes().FirstOrDefault(x => x.Name.LocalName == "id") : null) ?? 0,
                    Ref("Id", Attr("id")) ?? 0, int.TryParse(Attr("orderInCategory"), out int order) ? order : 0, title == null ? "" : Str(title, context));
                if (Attr("visible") == "false") item.SetVisible(false);
                if (Attr("enabled") == "false") item.SetEnabled(false);
                if (cls != null) item.SetActionView((View)Activator.CreateInstance(TypeFor(cls, "menu " + name), context));
                else if (Ref("Layout", Attr("actionLayout")) is int layout) item.SetActionView(Inflate(context, layout, null));
            }
        }

        // the parent's layout params for a child element (the framework's and support containers all take margins)
        static ViewGroup.LayoutParams Params(ViewGroup parent, XElement child)
        {
            var p = parent.GenerateLayoutParams(new Attributes(child));
            return p is ViewGroup.MarginLayoutParams ? p : new ViewGroup.MarginLayoutParams(p);
        }

        // android.R.layout.*: a text line (two for simple_list_item_2)
        static View FrameworkLayout(Context context, int id)
        {
            switch (id)
            {
                case Android.Resource.Layout.SimpleListItem2:
                    var two = new LinearLayout(context) { Orientation = Orientation.Vertical };
                    two.AddView(new TextView(context) { Id = Android.Resource.Id.Text1 });
                    two.AddView(new TextView(context) { Id = Android.Resource.Id.Text2 });
                    return two;
                // The single-choice and checked list items give a plain TextView here, whereas the
                // platform's layouts use a CheckedTextView, so no check state exists on these
                // rows.
                case Android.Resource.Layout.SimpleListItem1: case Android.Resource.Layout.SimpleSpinnerItem: case Android.Resource.Layout.SimpleSpinnerDropDownItem:
                case Android.Resource.Layout.SimpleListItemSingleChoice: case Android.Resource.Layout.SimpleListItemChecked:
                case Android.Resource.Layout.SelectDialogItem: case Android.Resource.Layout.SelectDialogSingleChoice:
                    return new TextView(context) { Id = Android.Resource.Id.Text1 };
            }
            return null;
        }

        View Create(XElement el, Context context, string layout)
        {
            string tag = el.Name.LocalName == "view" ? (string)el.Attribute("class") : el.Name.LocalName;
            var attrs = new Attributes(el);
            var type = TypeFor(tag, layout);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
            View view;
            try { view = (View)(ctor != null ? ctor.Invoke(new object[] { context, attrs }) : Activator.CreateInstance(type, context)); }
            catch (TargetInvocationException e) { throw new InvalidOperationException("layout " + layout + ": cannot create <" + tag + ">: " + e.InnerException?.Message, e.InnerException); }
            Apply(view, attrs, context);
            foreach (var child in el.Elements())
            {
                var c = Create(child, context, layout);
                // A child under a view that is not a ViewGroup is only noted and dropped, where
                // platform inflation fails.
                if (view is ViewGroup g) g.AddView(c, Params(g, child));
                else Notes.Add("layout " + layout + ": <" + tag + "> is no view group, child <" + child.Name.LocalName + "> left out");
            }
            view.PerformFinishInflate();
            return view;
        }

        void Apply(View view, Attributes attrs, Context context)
        {
            string id = attrs.Android("id"), text = attrs.Android("text"), hint = attrs.Android("hint"), visibility = attrs.Android("visibility"), orientation = attrs.Android("orientation");
            if (id != null)
            {
                string name = id.Substring(id.IndexOf('/') + 1);
                int? value = res.Value("Id", id.StartsWith("@android:") ? "android:" + name : name);
                if (value != null) view.Id = value.Value; else Notes.Add("no id " + id);
            }
            if (view is TextView tv)
            {
                if (text != null) tv.Text = Str(text, context);
                if (hint != null) tv.Hint = Str(hint, context);
            }
            if (visibility != null) view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (orientation != null && view is LinearLayout ll) ll.Orientation = orientation == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        string Str(string value, Context context)
        {
            // Only @string/ references are looked up. Any other reference, such as @dimen/, and
            // any string name missing from the table is kept as its literal text.
            if (!value.StartsWith("@string/")) return value;
            int? id = res.Value("String", value.Substring(8));
            return id != null ? context.Resources.GetString(id.Value) : value;
        }

        // app classes by full name; stand-in widgets by simple name or by their Java name (android.support.v7.widget.X -> Android.Support.V7.Widget.X)
        Type TypeFor(string tag, string layout)
        {
            if (types.TryGetValue(tag, out var t)) return t;
            if (tag.Contains('.'))
                t = app?.GetType(tag) ?? framework.GetType(tag) ?? framework.GetType(string.Join(".", tag.Split('.').Select(s => char.ToUpperInvariant(s[0]) + s.Substring(1))));
            else
                t = WidgetNamespaces.Select(ns => framework.GetType(ns + tag)).FirstOrDefault(x => x != null);
            // An unknown tag becomes a FrameLayout with a note, where the platform's inflater
            // throws InflateException. Tags that the platform treats specially, such as include,
            // merge and requestFocus, also end up here, because nothing in this file handles them.
            if (t == null || !typeof(View).IsAssignableFrom(t))
            {
                Notes.Add("layout " + layout + ": no view class for <" + tag + ">, a FrameLayout stands for it");
                t = typeof(FrameLayout);
            }
            return types[tag] = t;
        }

        // the attributes of one element, as the view's constructor reads them
        sealed class Attributes : Java.Lang.Object, IAttributeSet
        {
            readonly List<XAttribute> list;
            public Attributes(XElement el) { list = el.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList(); }
            public string Android(string name) => GetAttributeValue(AndroidNs, name);
            public int AttributeCount => list.Count;
            public string GetAttributeName(int index) => list[index].Name.LocalName;
            public string GetAttributeValue(int index) => list[index].Value;
            public string GetAttributeValue(string namespace_, string name) => list.FirstOrDefault(a => a.Name.LocalName == name && (namespace_ == null || a.Name.NamespaceName == namespace_))?.Value;
        }
    }
}
