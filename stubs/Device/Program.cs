// The text device's entry point: `dotnet run --project stubs/Device [--server URL] [--data-dir DIR] [--no-launch] [SCRIPT]`.
using System;
using System.IO;

namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            string server = null, dataDir = null, script = null;
            bool prompt = false, launch = true;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
                else if (args[i] == "--data-dir" && i + 1 < args.Length) dataDir = args[++i];
                else if (args[i] == "--prompt") prompt = true;
                else if (args[i] == "--no-launch") launch = false;
                else script = args[i];
            }
            using (var phone = new Phone(dataDir))
            {
                Console.Write(phone.Start(server, launch));
                if (prompt) Console.WriteLine(RemotePhone.Ready);
                using (var input = script != null ? File.OpenText(script) : Console.In)
                {
                    string line;
                    while (!phone.Quit && (line = input.ReadLine()) != null)
                    {
                        if (!prompt && (script != null || Console.IsInputRedirected)) Console.WriteLine("> " + line);
                        Console.Write(phone.Run(line));
                        if (prompt) Console.WriteLine(RemotePhone.Ready);
                    }
                }
            }
            // the app's worker threads are not background threads: end the process
            Environment.Exit(0);
            return 0;
        }
    }
}
