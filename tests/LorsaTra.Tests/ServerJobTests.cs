/*
 * Runs sync and promo-code tasks end to end against a loopback HTTP server that decrypts each
 * request and answers it from a function the test gives. Setup points the engine at that server,
 * marks it started, and gives the model 150 points and one pending use. It also saves that model
 * to the cache, so tests can later see whether the cached model survives. Each test runs one task
 * synchronously and then checks the recorded requests, the model, the engine state and the message
 * center.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.Backend.Utils;
using BackendLibrary.CacheFolder;
using Xunit;

namespace LorsaTra.Tests
{
    /// <summary>Whole jobs over HTTP on loopback (sync, promo code): the encrypted request, the answer applied, the failures.</summary>
    public class ServerJobTests : AppTest
    {
        /// <summary>Test helper: a loopback HTTP server that decrypts each request and answers from a function.</summary>
        sealed class LoopbackServer : IDisposable
        {
            readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// Filled from the listener thread and read by the test; the lock in the loop guards
            /// the writes.
            /// </summary>
            public readonly List<XElement> Requests = new List<XElement>();
            public string Url { get; }

            public LoopbackServer(Func<XElement, (int status, string body)> answer)
            {
                // Binding to port 0 makes the system pick a free port; the probe is stopped so the
                // HTTP listener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                _listener.Prefixes.Add(Url + "/");
                _listener.Start();
                // A background thread answers requests one at a time, so it does not keep the test
                // process alive.
                new Thread(() =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        // GetContext throws once Dispose closes the listener, which ends the
                        // thread.
                        try { context = _listener.GetContext(); } catch { return; }
                        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        // The body must be encrypted XML; anything else throws on this thread and
                        // ends the loop.
                        var request = XElement.Parse(body.LpDecryptString());
                        // The request is recorded before the answer is written, so by the time the
                        // task has its answer the list already holds it.
                        lock (Requests) Requests.Add(request);
                        var (status, text) = answer(request);
                        context.Response.StatusCode = status;
                        var bytes = Encoding.UTF8.GetBytes(text);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Closing the listener stops the loop on the thread.
            /// </summary>
            public void Dispose() => _listener.Close();
        }

        static Model Setup(LoopbackServer server)
        {
            var model = TestApp.Reset();
            // Config is made to report Wi-Fi on for the task.
            TestApp.Config.Returns["IsWiFiEnabled"] = true;
            Engine.Instance.PersistenceFields.ServerUrl = server.Url;
            // The engine is marked started so the tests can see it stop after a bad-server or wipe
            // answer.
            Engine._state = Engine.EngineState.Started;
            model.SetPointsAmount(150);
            model.Pendings.Add(Pending.CreatePresentPending(11, new ValidationInformation(601, 900, 7), 777, "QR-11"));
            // The cache is saved here, so LoadModel returning false later means the task removed
            // it.
            ModelCache.SaveModel();
            return model;
        }

        [Fact]
        public void SyncSendsTheUsesEncryptedAndAppliesTheAnswer()
        {
            using var server = new LoopbackServer(request => (200, SyncResponseTests.First));
            var model = Setup(server);

            // The task runs synchronously, so the checks below see its finished effects.
            new SyncTask(isNecessaryTask: true).DoTaskAndCatchExceptions();

            var sent = Assert.Single(server.Requests);
            Assert.Equal("sync", (string)sent.Attribute("type"));
            Assert.Equal("777", (string)sent.Element("uses").Element("use").Attribute("client-timestamp"));
            // The server answered the use with client timestamp 777, so the pending is removed.
            Assert.Empty(model.Pendings); // the server answered the use
            Assert.Equal(150, model.GetPointsAmount());
            Assert.Equal(new[] { 11, 20, 13 }, model.ShownCards.Select(c => c.Id));
            Assert.Equal(new[] { 2, 1, 3 }, model.SortedSections.Select(s => s.Id));
            Assert.True(model.LastSyncTimestamp > DateTime.MinValue);
            Assert.True(TestApp.Frontend.Called("UpdatePoints"));
        }

        [Fact]
        public void ServerErrorStatusDropsThePointsDeltaAndKeepsTheModel()
        {
            using var server = new LoopbackServer(request => (503, "busy"));
            var model = Setup(server);
            // A pending delta of -100 would be applied on a successful sync; after a 503 it is
            // reset to 0 instead.
            Engine.PointsSyncDelta = -100;

            new SyncTask(isNecessaryTask: true).DoTaskAndCatchExceptions();

            Assert.NotEmpty(server.Requests);
            Assert.Equal(0, Engine.PointsSyncDelta);
            Assert.Equal(150, model.GetPointsAmount());
            // With no usable answer, the pending use is kept for the next sync.
            Assert.Single(model.Pendings); // kept for the next sync
        }

        [Fact]
        public void BadServerAnswerMovesTheClientToTheNamedServer()
        {
            using var server = new LoopbackServer(request => (200, "<error error-type='bad-server'><server-root url='http://127.0.0.1:9/lp'/></error>"));
            Setup(server);

            new SyncTask().DoTaskAndCatchExceptions();

            Assert.Equal("http://127.0.0.1:9/lp", Engine.Instance.PersistenceFields.ServerUrl);
            Assert.False(Engine.IsRunning());
            // Besides moving to the named server URL, the client stops the engine and removes the
            // cached model.
            Assert.False(ModelCache.LoadModel());
        }
        [Fact]
        public void WipeInTheSyncAnswerDropsTheCachedModelAndAsksForARestart()
        {
            // A wipe of type wipe-model is put into an otherwise normal first answer.
            using var server = new LoopbackServer(request => (200, SyncResponseTests.First.Replace("<points ", "<wipe type='wipe-model'/><points ")));
            var model = Setup(server);

            new SyncTask().DoTaskAndCatchExceptions();

            Assert.False(ModelCache.LoadModel());
            Assert.False(Engine.IsRunning());
            // Nothing from the answer is applied, and one message is queued for the user.
            Assert.Empty(model.ShownCards); // nothing of the answer applied
            Assert.Single(Engine.Instance.MessageCenter.Messages);
        }

        /// <summary>
        /// accepted: stop asking and show no message; retry: keep asking and show the text;
        /// rejected: stop asking and show the text.
        /// </summary>
        [Theory]
        [InlineData("accepted", true, false)]
        [InlineData("retry", false, true)]
        [InlineData("rejected", true, true)]
        public void PromoCodeAnswerDecidesWhetherToAskAgain(string result, bool doNotAskAgain, bool told)
        {
            using var server = new LoopbackServer(request =>
                (200, $"<response type='check-promo-code' result='{result}'><result-text>Text {result}</result-text></response>"));
            var model = Setup(server);
            model.EnteredPromoCode = 4321;
            bool failed = false;

            // Only the last argument matters here: it is the continuation run when the check
            // fails.
            new CheckPromoCodeTask(false, null, null, () => failed = true).DoTaskAndCatchExceptions();

            Assert.Equal("4321", (string)Assert.Single(server.Requests).Attribute("promo-code"));
            Assert.False(failed);
            Assert.Equal(doNotAskAgain, model.DoNotAskUserAboutPromoCodeAnymore);
            Assert.Equal(told, Engine.Instance.MessageCenter.Messages.Any(m => m.Text == "Text " + result));
        }

        [Fact]
        public void PromoCodeCheckWithoutAnswerCallsTheFailContinuation()
        {
            // An empty body is not a readable answer, so the fail continuation must run and the
            // promo-code question stays on.
            using var server = new LoopbackServer(request => (200, ""));
            var model = Setup(server);
            model.EnteredPromoCode = 4321;
            bool failed = false;
            new CheckPromoCodeTask(false, null, null, () => failed = true).DoTaskAndCatchExceptions();
            Assert.True(failed);
            Assert.False(model.DoNotAskUserAboutPromoCodeAnymore);
        }
    }
}
