// Stand-in LP server: starts on 127.0.0.1 (a port given with --port, else a free one) and serves until killed.
using System;
using System.IO;
using System.Threading;

namespace LpServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 0;
            string data = Path.Combine(AppContext.BaseDirectory, "lp-data.xml");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--data") data = args[i + 1];
            }
            using (var server = new Server(data, port))
            {
                Console.WriteLine("LpServer listening on " + server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
