// The text device in a process of its own, driven by a test: as on Android, each start of the app is a new process
// (the app keeps its state in statics), while the server stand-in stays in the test's process where its state can be read.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Device
{
    public sealed class RemotePhone : IDisposable
    {
        public const string Ready = "<<ready>>";
        readonly Process process;
        readonly bool ownServer;

        public LpServer.Server Server { get; }

        // settings: environment variables of the device's process (the app's settings, e.g. LP_BUILD_MODE); dataDir: a device folder kept between starts
        public RemotePhone(LpServer.Server server = null, IDictionary<string, string> settings = null, string dataDir = null)
        {
            ownServer = server == null;
            Server = server ?? new LpServer.Server(Path.Combine(AppContext.BaseDirectory, "lp-data.xml"));
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
                UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8, WorkingDirectory = AppContext.BaseDirectory,
            };
            foreach (string arg in new[] { typeof(Phone).Assembly.Location, "--server", Server.Url, "--prompt" })
                start.ArgumentList.Add(arg);
            if (dataDir != null) { start.ArgumentList.Add("--data-dir"); start.ArgumentList.Add(dataDir); }
            foreach (var setting in settings ?? new Dictionary<string, string>())
                start.Environment[setting.Key] = setting.Value;
            process = Process.Start(start);
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
        }

        // the first screen, once the app has loaded
        public string Start() => ReadScreen();

        // the screen printed after the command
        public string Run(string command)
        {
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
            return ReadScreen();
        }

        string ReadScreen()
        {
            var screen = new StringBuilder();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != Ready)
                screen.AppendLine(line);
            return screen.ToString();
        }

        public void Dispose()
        {
            try
            {
                process.StandardInput.WriteLine("quit");
                if (!process.WaitForExit(5000)) process.Kill(true);
            }
            catch (InvalidOperationException) { }
            catch (IOException) { }
            process.Dispose();
            if (ownServer) Server.Dispose();
        }
    }
}
