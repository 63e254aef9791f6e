// Stand-in for the Android host (the system's activity manager and window manager): creates the app, keeps its activity stack, dialogs and toasts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Device
{
    public sealed partial class Phone : IDisposable
    {
        enum Life { Created, Started, Resumed, Paused, Stopped, Destroyed }
        sealed class Record { public Activity Activity; public Activity Caller; public int RequestCode; public Life State; public MenuImpl Menu; }

        readonly List<Record> stack = new List<Record>();
        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly List<string> toasts = new List<string>(), notes = new List<string>();
        readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
        readonly string dataDir;
        readonly bool ownDataDir;
        readonly UiQueue ui = new UiQueue();
        LpServer.Server server;

        public Assembly App { get; private set; }
        public Application Application { get; private set; }
        public ResourceTable Resources { get; private set; }
        public LayoutReader Layouts { get; private set; }
        public string ServerUrl { get; private set; }
        string ServerStateFile => Path.Combine(dataDir, "server-state.json");
        public LpServer.Server Server => server;
        public UiQueue Ui => ui;
        public bool Quit { get; private set; }
        public Activity Current => ui.Invoke(() => stack.LastOrDefault()?.Activity);

        public Phone(string dataDir = null)
        {
            ownDataDir = dataDir == null;
            this.dataDir = Path.GetFullPath(dataDir ?? Path.Combine(Path.GetTempPath(), "lorsatra-device-" + Guid.NewGuid().ToString("N")));
            ui.OnError = e => { Console.Error.WriteLine(e); Note("error on the UI thread: " + Describe(e)); };
        }

        // Starts the server stand-in (unless a URL is given), the app and its launcher (unless told not to: the app is then closed); returns the first screen.
        public string Start(string serverUrl = null, bool launch = true)
        {
            string bin = AppContext.BaseDirectory;
            if (serverUrl == null)
            {
                // a kept device folder gets its server again on the port of its first run (the app keeps the server URL that it saved then), with its clients
                string portFile = Path.Combine(dataDir, "server-port");
                server = new LpServer.Server(Path.Combine(bin, "lp-data.xml"), !ownDataDir && File.Exists(portFile) ? int.Parse(File.ReadAllText(portFile)) : 0);
                if (!ownDataDir && File.Exists(ServerStateFile)) Newtonsoft.Json.JsonConvert.PopulateObject(File.ReadAllText(ServerStateFile), server.State);
                if (!ownDataDir) { Directory.CreateDirectory(dataDir); File.WriteAllText(portFile, new Uri(server.Url).Port.ToString()); }
            }
            ServerUrl = serverUrl ?? server.Url;
            App = Assembly.Load("LorsaTra");
            System.Environment.SetEnvironmentVariable(TorriDor.Configuration.Configuration.ServerUrlSetting, ServerUrl);
            // the app's files go to the device's files folder, as on Android
            System.Environment.SetEnvironmentVariable(BackendLibrary.CacheFolder.Cache.DataFolderSetting, Path.Combine(dataDir, "files", "lp_cache"));
            BackendLibrary.CacheFolder.Cache.BaseFolder = null; // read the setting again: a phone before this one in the process had its own folder
            InstallHost(Path.Combine(bin, "Resources"));
            var appType = App.GetTypes().Single(t => t.IsDefined(typeof(ApplicationAttribute), false));
            var launcher = App.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            try
            {
                ui.Invoke(() =>
                {
                    Application = (Application)Activator.CreateInstance(appType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                        new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer }, null);
                    Application.OnCreate();
                    if (!launch) return;
                    var intent = new Intent(Application, launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask);
                    StartActivity(Application, intent, -1);
                });
            }
            catch (InvalidOperationException e) when (e.InnerException != null) { Console.Error.WriteLine(e.InnerException); Note("error starting the app: " + Describe(e.InnerException)); }
            ui.WaitIdle(700, 30000);
            return Screen();
        }

        // Puts the device's behaviour into the stand-in's hooks.
        public void InstallHost(string resources)
        {
            Directory.CreateDirectory(dataDir);
            Context.DataRoot = dataDir;
            Preferences.Install(Path.Combine(dataDir, "shared_prefs"));
            Resources = new ResourceTable(Path.Combine(resources, "resource-ids.txt"));
            Layouts = new LayoutReader(Path.Combine(resources, "layout"), Resources, App);
            LayoutInflater.Inflater = (context, id, root) => Layouts.Inflate(context, id, root);
            MenuInflater.Filler = (context, id, menu) => Layouts.FillMenu(context, id, menu);
            // a picture of Resources/drawable (beside the layouts) is a bitmap of its size; the other drawables stay transparent colours
            Android.Content.Res.Resources.DrawableLookup = id => Resources.Name("Drawable", id) is string name && Android.Graphics.BitmapFactory.DecodeFile(Path.Combine(resources, "drawable", name + ".png")) is Android.Graphics.Bitmap bitmap
                ? new Android.Graphics.Drawables.BitmapDrawable(bitmap) : new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent);
            DeviceHost.InvalidateOptionsMenu = a => ui.Post(() => { if (RecordOf(a) is Record r) OptionsMenu(r); }, 0);
            DeviceHost.StartActivity = (from, intent, code) => ui.Post(() => StartActivity(from, intent, code), 0);
            DeviceHost.Finish = a => ui.Post(() => Finish(a), 0);
            DeviceHost.RunOnUiThread = ui.Run;
            DeviceHost.Post = ui.Post;
            DeviceHost.RemovePosted = ui.Remove;
            DeviceHost.ShowDialog = d => { lock (dialogs) { dialogs.Remove(d); dialogs.Add(d); } };
            DeviceHost.DismissDialog = d => { lock (dialogs) dialogs.Remove(d); };
            DeviceHost.ShowToast = t => Note(toasts, t.Text);
            DeviceHost.ShowNotification = n => Note("notification \"" + (string.IsNullOrEmpty(n.Title) ? "" : n.Title + ": ") + n.Text + "\"");
            DeviceHost.RequestPermissions = (a, perms, code) => ui.Post(() => a.PerformRequestPermissionsResult(code, perms, perms.Select(p => Permission.Granted).ToArray()), 0);
            DeviceHost.StartService = (from, intent) => StartService(intent);
            DeviceHost.RegisterReceiver = (r, f) => { lock (receivers) receivers.Add((r, f)); return null; };
            DeviceHost.UnregisterReceiver = r => { lock (receivers) receivers.RemoveAll(x => x.Receiver == r); };
            DeviceHost.SendBroadcast = (from, intent) =>
            {
                lock (receivers) foreach (var x in receivers.Where(x => x.Filter?.HasAction(intent.Action) == true).ToList()) ui.Post(() => x.Receiver.OnReceive(Application, intent), 0);
            };
        }

        void Note(List<string> list, string text) { lock (list) list.Add(text); }
        void Note(string text) => Note(notes, text);
        static string Describe(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var frame = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => !l.StartsWith("at Android.") && !l.StartsWith("at Java.") && !l.StartsWith("at System."));
            return e.GetType().Name + ": " + e.Message + (frame != null ? " (" + frame + ")" : "");
        }

        Type ActivityType(Intent intent)
        {
            var c = intent.Component;
            if (c == null) return null;
            var t = c.ComponentType ?? App.GetType(c.ClassName) ?? typeof(Activity).Assembly.GetType(c.ClassName);
            return t != null && typeof(Activity).IsAssignableFrom(t) ? t : null;
        }

        Record RecordOf(Activity a) => stack.Find(r => r.Activity == a);
        Record Top => stack.LastOrDefault();

        // startActivity: the intent's activity is created on top (or an existing one is brought back, as the flags and launch mode say)
        void StartActivity(Context from, Intent intent, int requestCode)
        {
            var caller = from as Activity;
            var type = ActivityType(intent);
            if (type == null)
            {
                Note("intent to another app: " + intent);
                if (requestCode >= 0 && caller != null) caller.PerformActivityResult(requestCode, Result.Canceled, null);
                return;
            }
            var flags = intent.Flags;
            var mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? LaunchMode.Multiple;
            // the activities that the start clears (top first): as on Android, the old top is paused first and they are stopped and destroyed last
            var cleared = new List<Record>();
            if (flags.HasFlag(ActivityFlags.ClearTask) && flags.HasFlag(ActivityFlags.NewTask))
                cleared.AddRange(Enumerable.Reverse(stack));
            else if (flags.HasFlag(ActivityFlags.ClearTop) || mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance)
            {
                var existing = stack.FindLast(r => r.Activity.GetType() == type);
                if (existing != null)
                {
                    cleared.AddRange(stack.Skip(stack.IndexOf(existing) + 1).Reverse());
                    if (mode != LaunchMode.Multiple || flags.HasFlag(ActivityFlags.SingleTop)) { Clear(cleared); Bring(existing, intent); cleared.ForEach(Destroy); return; }
                    cleared.Add(existing);
                }
            }
            else if ((flags.HasFlag(ActivityFlags.SingleTop) || mode == LaunchMode.SingleTop) && Top?.Activity.GetType() == type) { Bring(Top, intent); return; }
            Clear(cleared);

            var below = Top;
            if (below != null)
            {
                // a start that is not the user's own (NoUserAction) does not tell the activity that the user leaves it
                if (below.State == Life.Resumed && !flags.HasFlag(ActivityFlags.NoUserAction)) below.Activity.PerformUserLeaveHint();
                Pause(below);
            }
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            var rec = new Record { Activity = activity, Caller = caller, RequestCode = requestCode };
            stack.Add(rec);
            activity.IsTaskRoot = stack.Count == 1;
            activity.PerformCreate(null);
            if (!activity.IsFinishing) Resume(rec);
            if (below != null && below != Top) Stop(below);
            cleared.ForEach(Destroy);
        }

        // the cleared activities leave the stack; the top one among them is paused (a finishing activity gets no user leave hint)
        void Clear(List<Record> cleared)
        {
            if (cleared.Contains(Top)) Pause(Top);
            stack.RemoveAll(cleared.Contains);
        }

        void Bring(Record r, Intent intent)
        {
            Pause(r);
            r.Activity.PerformNewIntent(intent);
            Resume(r);
        }

        // finish: the activity leaves the stack, the one below comes back (with the result it asked for)
        void Finish(Activity a)
        {
            var r = RecordOf(a);
            if (r == null) return;
            bool top = r == Top;
            Pause(r);
            stack.Remove(r);
            var caller = r.RequestCode >= 0 && r.Caller != null ? RecordOf(r.Caller) : null;
            var below = top ? Top : null;
            if (below != null) Restart(below);
            caller?.Activity.PerformActivityResult(r.RequestCode, a.ResultCode, a.ResultData);
            if (below != null) Resume(below);
            Destroy(r);
        }

        // a stopped activity is restarted, a created one started
        void Restart(Record r)
        {
            if (r.State == Life.Stopped) { r.Activity.PerformRestart(); r.State = Life.Created; }
            if (r.State == Life.Created) { r.Activity.PerformStart(); r.State = Life.Started; }
        }
        void Resume(Record r)
        {
            Restart(r);
            if (r.State != Life.Resumed) { r.Activity.PerformResume(); r.State = Life.Resumed; }
            ui.Post(() => { if (r.Menu == null) OptionsMenu(r); }, 0);
            ui.Post(() => GlobalLayout(r.Activity.Window.DecorView), 0);
        }

        // the options menu: built once the activity shows, and again when it invalidates it; none when onCreate/onPrepareOptionsMenu say no
        void OptionsMenu(Record r)
        {
            if (r.State == Life.Destroyed) return;
            r.Menu = new MenuImpl();
            if (!r.Activity.PerformCreateOptionsMenu(r.Menu)) r.Menu.Clear();
        }
        void Pause(Record r) { if (r.State == Life.Resumed) { r.Activity.PerformPause(); r.State = Life.Paused; } }
        void Stop(Record r)
        {
            Pause(r);
            if (r.State == Life.Paused || r.State == Life.Started) { r.Activity.PerformStop(); r.State = Life.Stopped; }
        }
        void Destroy(Record r)
        {
            if (r.State == Life.Destroyed) return;
            Stop(r);
            r.Activity.PerformDestroy();
            r.State = Life.Destroyed;
            lock (dialogs) dialogs.RemoveAll(d => d.Context == r.Activity || d.OwnerActivity == r.Activity);
        }

        // the views are laid out: their global layout listeners hear of it
        static void GlobalLayout(View v)
        {
            v.ViewTreeObserver.DispatchOnGlobalLayout();
            if (v is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) GlobalLayout(g.GetChildAt(i));
        }

        // services run at once: an IntentService on a worker thread, others on the UI thread
        void StartService(Intent intent)
        {
            var c = intent.Component;
            var t = c?.ComponentType ?? (c != null ? App.GetType(c.ClassName) : null);
            if (t == null || !typeof(Service).IsAssignableFrom(t)) { Note("service not found: " + intent); return; }
            Action run = () =>
            {
                try { var s = (Service)Activator.CreateInstance(t, true); s.OnCreate(); s.OnStartCommand(intent, 0, 1); }
                catch (Exception e) { Note("error in service " + t.Name + ": " + Describe(e)); }
            };
            if (typeof(IntentService).IsAssignableFrom(t)) ThreadPool.QueueUserWorkItem(_ => run()); else ui.Post(run, 0);
        }

        // as Google's push service: the message's fields go as extras to the service that the app declares for RECEIVE
        string Push(IEnumerable<KeyValuePair<string, string>> fields)
        {
            var t = App.GetTypes().FirstOrDefault(x => typeof(Service).IsAssignableFrom(x) && x.IsDefined(typeof(ServiceAttribute), false)
                && x.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(Android.Gms.Gcm.GcmListenerService.ActionReceive)));
            if (t == null) return "the app declares no push listener service";
            var intent = new Intent(Application, t).SetAction(Android.Gms.Gcm.GcmListenerService.ActionReceive);
            foreach (var f in fields) intent.PutExtra(f.Key, f.Value);
            StartService(intent);
            return null;
        }

        public void Dispose()
        {
            ui.Dispose();
            if (server != null && !ownDataDir) lock (server.State) File.WriteAllText(ServerStateFile, Newtonsoft.Json.JsonConvert.SerializeObject(server.State));
            server?.Dispose();
            if (ownDataDir) try { Directory.Delete(dataDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
