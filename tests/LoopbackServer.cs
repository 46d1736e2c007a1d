/*
 * Runs an HttpListener on a loopback port and serves requests from a background loop. Each
 * request's method, path and body are added to Requests, then the answer callback gets the request
 * and its body and chooses the status and text written back. Dispose closes the listener, which
 * ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Velletra.HoloScript.Tests
{
    // A loopback HTTP server for the tests: records each request (method, path, body) and answers with what `answer` gives.
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public BlockingCollection<(string method, string path, string body)> Requests { get; } = new BlockingCollection<(string, string, string)>();
        public string Endpoint { get; }
        public string Url => Endpoint + "/";

        public LoopbackServer(Func<HttpListenerRequest, string, (int status, string body)> answer)
        {
            // FreePort binds port 0 so the OS picks an unused port, then releases it so the
            // HttpListener can take it.
            Endpoint = $"http://127.0.0.1:{FreePort()}";
            // HttpListener prefixes must end with a slash, which is why Url is used here rather
            // than Endpoint.
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext c;
                    // GetContextAsync throws once the listener is closed, and returning there ends
                    // the loop after Dispose.
                    try { c = await listener.GetContextAsync(); } catch { return; }
                    var body = await new StreamReader(c.Request.InputStream).ReadToEndAsync();
                    Requests.Add((c.Request.HttpMethod, c.Request.Url.AbsolutePath, body));
                    var (status, text) = answer(c.Request, body);
                    c.Response.StatusCode = status;
                    // A null answer body is sent as an empty response.
                    c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(text ?? ""));
                    c.Response.Close();
                }
            });
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose() => listener.Close();
    }
}
