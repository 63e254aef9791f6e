// Stand-in for the Android Support Library v7 appcompat (Android.Support.V7.App, Android.Support.V7.View): AppCompatActivity, its action bar, AlertDialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        ActionBar supportActionBar;

        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ActionBar SupportActionBar => supportActionBar ??= new ActionBar(this, null);

        // The toolbar becomes the action bar: it shows the title, and its navigation button is the Home item.
        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            supportActionBar = toolbar == null ? null : new ActionBar(this, toolbar);
            if (toolbar != null && Title != null && toolbar.Title == null) toolbar.Title = Title;
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        readonly Android.App.Activity activity;
        readonly Android.Support.V7.Widget.Toolbar toolbar;
        string title;

        internal ActionBar(Android.App.Activity activity, Android.Support.V7.Widget.Toolbar toolbar)
        {
            this.activity = activity;
            this.toolbar = toolbar;
            toolbar?.SetNavigationOnClickListener(new HomeClick(this));
        }

        public bool IsShowing { get; private set; } = true;
        public bool DisplayHomeAsUp { get; private set; }
        public Context ThemedContext => activity;
        public string Title
        {
            get => toolbar != null ? toolbar.Title : title;
            set { if (toolbar != null) toolbar.Title = value; else title = value; }
        }

        public void SetTitle(string value) => Title = value;
        public void SetTitle(int resId) => Title = activity.Resources.GetString(resId);
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;
        /// <summary>
        /// Ignored here, as are both SetIcon overloads, so the toolbar shows no logo.
        /// </summary>
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetHomeAsUpIndicator(int resId) { if (toolbar != null) toolbar.NavigationIcon = activity.Resources.GetDrawable(resId); }
        public void SetHomeAsUpIndicator(Drawable indicator) { if (toolbar != null) toolbar.NavigationIcon = indicator; }
        public void SetIcon(int resId) { }
        public void SetIcon(Drawable icon) { }
        public void Hide() { IsShowing = false; if (toolbar != null) toolbar.Visibility = ViewStates.Gone; }
        public void Show() { IsShowing = true; if (toolbar != null) toolbar.Visibility = ViewStates.Visible; }

        // the Up button: the activity gets the Home item, as from its options menu
        sealed class HomeClick : Java.Lang.Object, Android.Views.View.IOnClickListener
        {
            readonly ActionBar bar;
            public HomeClick(ActionBar bar) { this.bar = bar; }
            public void OnClick(Android.Views.View v)
            {
                if (bar.DisplayHomeAsUp) bar.activity.OnOptionsItemSelected(new MenuImpl().Add(0, Android.Resource.Id.Home, 0, bar.Title));
            }
        }
    }

    public static class AppCompatDelegate
    {
        /// <summary>
        /// Only stored; in this stub, setting it changes nothing about how drawables are loaded.
        /// </summary>
        public static bool CompatVectorFromResourcesEnabled { get; set; }
    }

    // The app's dialogs: built as the framework AlertDialog is, so the device shows both the same way.
    public class AlertDialog : Android.App.AlertDialog
    {
        protected internal AlertDialog(Context context) : base(context) { }
        protected internal AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        public new class Builder
        {
            readonly int theme;
            string title, message;
            Android.Views.View view, customTitle;
            bool cancelable = true;
            string[] items; int checkedItem = -1; EventHandler<DialogClickEventArgs> itemHandler;
            readonly List<Tuple<Android.App.DialogButtonType, string, EventHandler<DialogClickEventArgs>>> buttons = new List<Tuple<Android.App.DialogButtonType, string, EventHandler<DialogClickEventArgs>>>();

            public Builder(Context context) : this(context, 0) { }
            public Builder(Context context, int themeResId) { Context = context; theme = themeResId; }

            public Context Context { get; }
            public Builder SetTitle(string value) { title = value; return this; }
            public Builder SetTitle(int resId) { title = Context.Resources.GetString(resId); return this; }
            public Builder SetCustomTitle(Android.Views.View customTitleView) { customTitle = customTitleView; return this; }
            public Builder SetMessage(string value) { message = value; return this; }
            public Builder SetMessage(int resId) { message = Context.Resources.GetString(resId); return this; }
            public Builder SetView(Android.Views.View value) { view = value; return this; }
            public Builder SetView(int layoutResId) { view = LayoutInflater.From(Context).Inflate(layoutResId, null); return this; }
            public Builder SetCancelable(bool value) { cancelable = value; return this; }
            public Builder SetSingleChoiceItems(string[] values, int checkedIndex, EventHandler<DialogClickEventArgs> handler) { items = values; checkedItem = checkedIndex; itemHandler = handler; return this; }
            Builder Button(Android.App.DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add(Tuple.Create(which, text, handler)); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(Android.App.DialogButtonType.Positive, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(Android.App.DialogButtonType.Negative, text, handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(Android.App.DialogButtonType.Neutral, text, handler);
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => SetPositiveButton(text, Handler(listener));
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => SetNegativeButton(text, Handler(listener));
            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => SetNeutralButton(text, Handler(listener));
            static EventHandler<DialogClickEventArgs> Handler(IDialogInterfaceOnClickListener listener) => listener == null ? null : (s, e) => listener.OnClick((IDialogInterface)s, e.Which);

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(Context, theme);
                dialog.SetTitle(title);
                dialog.SetMessage(message);
                dialog.SetCancelable(cancelable);
                foreach (var b in buttons) dialog.SetButton((int)b.Item1, b.Item2, b.Item3);
                if (customTitle == null && items == null) { dialog.SetView(view); return dialog; }
                // a custom title and a single-choice list are shown above the dialog's own view
                var content = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                if (customTitle != null) content.AddView(customTitle);
                if (items != null)
                {
                    var group = new RadioGroup(Context) { Orientation = Orientation.Vertical };
                    for (int i = 0; i < items.Length; i++)
                    {
                        int which = i;
                        var radio = new RadioButton(Context) { Text = items[i], Id = i + 1 };
                        group.AddView(radio);
                        if (i == checkedItem) radio.Checked = true;
                        radio.Click += (s, e) => itemHandler?.Invoke(dialog, new DialogClickEventArgs(which));
                    }
                    content.AddView(group);
                }
                if (view != null) content.AddView(view);
                dialog.SetView(content);
                return dialog;
            }
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }
}

namespace Android.Support.V7.View
{
    public class ContextThemeWrapper : Android.Views.ContextThemeWrapper
    {
        public ContextThemeWrapper(Context context, int themeResId) : base(context, themeResId) { }
    }
}
