using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ZenTree.Tests
{
    /// <summary>
    /// A tiny web server on 127.0.0.1 (a free port) for one run: each given path (with its query, else
    /// without) answers its bytes, every other path 404. It keeps what each request sent.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public string Url { get; }

        /// <summary>The body of each request, as Latin-1 text.</summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        public LocalServer(string path, byte[] body) : this(new Dictionary<string, byte[]> { { path, body } }) { }

        public LocalServer(Dictionary<string, byte[]> pages)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    var asked = new MemoryStream();
                    context.Request.InputStream.CopyTo(asked);
                    Requests.Enqueue(Encoding.Latin1.GetString(asked.ToArray()));
                    bool found = pages.TryGetValue(context.Request.Url.PathAndQuery, out byte[] body) || pages.TryGetValue(context.Request.Url.AbsolutePath, out body);
                    byte[] answer = found ? body : Encoding.UTF8.GetBytes("not found");
                    context.Response.StatusCode = found ? 200 : 404;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose() { listener.Close(); }
    }
}
