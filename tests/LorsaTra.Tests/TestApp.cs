/*
 * Gives each backend test a fresh, isolated environment. Reset stops the task dispatcher, saves
 * the data-directory and server-URL variables, and points them at a per-run temp folder and an
 * address with nothing listening. It then installs recording fakes as the configuration and
 * frontend and swaps the engine's shared objects and static fields for new values. Leave runs
 * through AppTest.Dispose after each test: it stops the dispatcher again, restores both variables
 * and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BackendLibrary;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.CacheFolder;
using BackendLibrary.Frontend;
using BackendLibrary.PlatformConfiguration;
using TorriDor;
using Xunit;

// The tests share Engine.Instance / LpBackend.Instance: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorsaTra.Tests
{
    /// <summary>Test helper: an interface answering every call with its plainest value and recording the calls.</summary>
    public class Fake : DispatchProxy
    {
        public readonly List<string> Calls = new List<string>();
        public readonly Dictionary<string, object> Returns = new Dictionary<string, object>();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // Property getters are recorded and looked up without the "get_" prefix, so
            // Returns["BuildVersion"] answers the BuildVersion property.
            var name = method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
            // Each call is logged as its name, or as name:arg1|arg2 when it has arguments. The
            // list is locked here and in Called.
            lock (Calls) Calls.Add(name + (args != null && args.Length > 0 ? ":" + string.Join("|", args) : ""));
            if (Returns.TryGetValue(name, out var value)) return value;
            var type = method.ReturnType;
            if (type == typeof(void)) return null;
            if (type == typeof(string)) return "";
            // Interfaces from the frontend's assembly get a new Fake, so chained calls get
            // defaults instead of null. That nested fake records into its own Calls, not this one.
            if (type.IsInterface && type.Assembly == typeof(IFrontend).Assembly) return Create(type, typeof(Fake));
            // Value types get their default, such as 0 or false. Other reference types get null.
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        public static Fake Of(object proxy) => (Fake)proxy;
        /// <summary>
        /// Matching is by prefix, so Called("Foo") is true for "Foo:1|2" and also for "FooBar".
        /// </summary>
        public bool Called(string prefix) { lock (Calls) return Calls.Any(c => c.StartsWith(prefix)); }
    }

    /// <summary>Test helper: each test of a class deriving from it leaves no files, settings or workers to other tests.</summary>
    public abstract class AppTest : IDisposable
    {
        public void Dispose() => TestApp.Leave();
    }

    /// <summary>Test helper: the backend with a fresh Model, a recording frontend, no task worker running.</summary>
    public static class TestApp
    {
        /// <summary>
        /// The GUID is drawn once, when the class is first used, so every test in a run shares this
        /// one folder.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "lorsatra-tests-" + Guid.NewGuid().ToString("N"));
        static string _oldDataDir, _oldServerUrl;

        public static Fake Frontend { get; private set; }
        public static Fake Config { get; private set; }

        public static Model Reset()
        {
            StopDispatcher();
            // Saved before being overwritten, so Leave can put them back.
            _oldDataDir = Environment.GetEnvironmentVariable("LP_DATA_DIR");
            _oldServerUrl = Environment.GetEnvironmentVariable("LP_SERVER_URL");
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("LP_DATA_DIR", Dir);
            Cache.BaseFolder = Dir;
            Environment.SetEnvironmentVariable("LP_SERVER_URL", "http://127.0.0.1:9"); // nothing listens: logs sent on failures go nowhere
            var config = DispatchProxy.Create<IPlatformConfiguration, Fake>();
            var frontend = DispatchProxy.Create<IFrontend, Fake>();
            Config = Fake.Of(config);
            Frontend = Fake.Of(frontend);
            // Preset so the backend sees these version values instead of the defaults 0 and "".
            Config.Returns["BuildVersion"] = 42;
            Config.Returns["ApplicationVersion"] = "1.2";
            LpBackend.Initialize(config, frontend);
            var engine = Engine.Instance;
            engine.Model = new Model();
            engine.MessageCenter = new MessageCenter();
            engine.Analytics = new Analytics();
            engine.PersistenceFields = new PersistenceFields();
            // Returns the engine's static state to Stopped with nothing pending, so no earlier
            // test's values carry over.
            Engine._state = Engine.EngineState.Stopped;
            Engine.CurrentImageServer = null;
            Engine.PointsSyncDelta = 0;
            Engine.IsOnValidationScreen = false;
            Engine.LastPending = null;
            return engine.Model;
        }

        public static void Leave()
        {
            StopDispatcher();
            Environment.SetEnvironmentVariable("LP_DATA_DIR", _oldDataDir);
            Environment.SetEnvironmentVariable("LP_SERVER_URL", _oldServerUrl);
            Cache.BaseFolder = null;
            // Deletion is best effort; Reset recreates the folder if it remains.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        static void StopDispatcher()
        {
            // Stop is called only when the dispatcher is not already stopped.
            if (TaskDispatcher.Instance().CurrentState != TaskDispatcher.State.Stopped) TaskDispatcher.Instance().Stop();
        }
    }
}
