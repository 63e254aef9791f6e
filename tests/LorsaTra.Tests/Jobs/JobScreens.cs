using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using LpServer;
using Xunit;

namespace LorsaTra.Tests.Jobs
{
    /// <summary>Reading the device's printed screens and waiting on the server stand-in, shared by the job tests.</summary>
    static class JobScreens
    {
        // the index of the list item that shows this text
        public static int Item(string screen, string text)
        {
            // Matches the first line holding a bracketed number and then exactly the quoted text.
            // For example, `[3] ... "Free coffee"` gives 3. A longer text that only contains this
            // one doesn't match, because the quotes must close right around it.
            Match m = Regex.Match(screen, @"\[(\d+)\] [^\n]*""" + Regex.Escape(text) + "\"");
            Assert.True(m.Success, "no item \"" + text + "\" on the screen:\n" + screen);
            return int.Parse(m.Groups[1].Value);
        }

        // the id name of the view that shows this text
        public static string View(string screen, string text)
        {
            // Takes the token two words before the quoted text and skips a "[x] " or "[ ] " mark.
            // For example, `switchMode SwitchCompat [ ] "BuildMode test"` gives switchMode.
            Match m = Regex.Match(screen, @"(\S+) \w+ (\[.\] )?""" + Regex.Escape(text) + "\"");
            Assert.True(m.Success, "no view \"" + text + "\" on the screen:\n" + screen);
            return m.Groups[1].Value;
        }

        /// <summary>
        /// Polls every 100 ms for up to ms milliseconds and returns false on timeout. done runs
        /// under a lock on state, the same object the tests lock before touching the server's data.
        /// </summary>
        public static bool Until(State state, Func<bool> done, int ms = 10000)
        {
            for (int waited = 0; waited < ms; waited += 100)
            {
                lock (state) if (done()) return true;
                Thread.Sleep(100);
            }
            // One last check, so a condition met during the final sleep still counts.
            lock (state) return done();
        }

        // a server stand-in on the default data, changed before the app starts
        public static Server ServerWith(Action<XElement> change)
        {
            var server = new Server(Path.Combine(AppContext.BaseDirectory, "lp-data.xml"));
            // The data is changed before any phone connects, so the app's first sync already sees
            // it.
            change(server.State.Data);
            return server;
        }

        // starts the app and answers "no" to the first launch's promo code question
        public static string Begin(Device.RemotePhone phone) => phone.Run(phone.Start().Contains("negative Button") ? "tap negative" : "screen");
    }
}
