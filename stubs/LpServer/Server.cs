// Stand-in of the LP loyalty platform server (not the real platform): HTTP on 127.0.0.1, routes each
// request type that LorsaTra sends to an answer made from lp-data.xml and the server's own state.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace LpServer
{
    public class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;

        public State State { get; }
        public string Url { get; }

        public Server(string dataFile, int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port;
            State = new State(XDocument.Load(dataFile).Root, Url);
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            _thread = new Thread(Loop) { IsBackground = true, Name = "LpServer" };
            _thread.Start();
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            byte[] answer;
            string contentType = "text/xml; charset=utf-8";
            try
            {
                string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                string type = path.Substring(path.LastIndexOf('/') + 1);
                if (context.Request.HttpMethod == "GET")
                {
                    if (path.StartsWith("/img"))
                    {
                        answer = Images.Png(type);
                        contentType = "image/png";
                    }
                    else
                        answer = Encoding.UTF8.GetBytes("true");
                }
                else
                {
                    string body = ReadBody(context.Request);
                    string text;
                    lock (State)
                    {
                        if (path.Contains("/digitalordering/api/"))
                        {
                            text = new DoAnswers(State).Answer(type, body);
                            contentType = "application/json";
                        }
                        else if (path.Contains("/API/"))
                            text = new PaymentAnswers(State).Answer(type, body);
                        else if (path.StartsWith("/ei/"))
                            text = new ExternalAnswers(State).Answer(type, body);
                        else
                            text = new LpAnswers(State).Answer(type, body);
                    }
                    answer = Encoding.UTF8.GetBytes(text ?? "");
                    if (text == null)
                        context.Response.StatusCode = 404;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("LpServer: " + e);
                context.Response.StatusCode = 500;
                answer = Encoding.UTF8.GetBytes("internal error");
            }
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = answer.Length;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        private string ReadBody(HttpListenerRequest request)
        {
            var memory = new MemoryStream();
            request.InputStream.CopyTo(memory);
            byte[] bytes = memory.ToArray();
            if (bytes.Length > 1 && bytes[0] == 0x1f && bytes[1] == 0x8b)
            {
                var unzipped = new MemoryStream();
                using (var gzip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
                    gzip.CopyTo(unzipped);
                bytes = unzipped.ToArray();
            }
            string body = Encoding.UTF8.GetString(bytes);
            string trimmed = body.TrimStart();
            if (trimmed.Length == 0 || trimmed[0] == '<' || trimmed[0] == '{' || trimmed[0] == '[')
                return body;
            return BackendLibrary.Backend.Utils.Crypto.LpDecryptString(trimmed);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
