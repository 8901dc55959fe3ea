// Stand-in for Unity's engine (UnityWebRequest, download handlers, WWW, WWWForm): written from the project's callers, not Unity's code.
// http(s) goes through one shared HttpClient, asynchronously: the answer lands on a thread-pool
// thread as plain bytes and isDone turns true; textures are decoded later, on the main thread, when
// a script asks for them. A plain file path or a file:// URL reads the file.
// Before a request goes out, the setting UNITY_HOSTS (environment variable: `from=to` URL-prefix
// pairs separated by ',', the longest matching prefix wins) rewrites its URL. After that only
// loopback is reached: a host other than localhost, 127.x.x.x or [::1] fails as a network error
// without connecting, and the connection itself is only ever opened to a loopback address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>An HTTP or file request; SendWebRequest starts it and gives an operation a coroutine can wait on.</summary>
    public class UnityWebRequest : IDisposable
    {
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly string url;
        readonly string method;
        byte[] body;
        string contentType;
        bool sent;
        volatile bool done;
        bool networkError;
        string errorText;
        long code;
        DownloadHandler handler;

        UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public DownloadHandler downloadHandler { get { return handler; } set { handler = value; } }

        public bool isDone { get { return done; } }
        public bool isNetworkError { get { return done && networkError; } }
        public bool isHttpError { get { return done && !networkError && code >= 400; } }
        public long responseCode { get { return done ? code : 0; } }

        /// <summary>Null without an error; "HTTP/1.1 404 Not Found" for an HTTP error; the transport's message for a network error.</summary>
        public string error
        {
            get
            {
                if (!done) return null;
                if (networkError) return errorText;
                return code >= 400 ? errorText : null;
            }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { handler = new DownloadHandlerBuffer() };
        }

        /// <summary>Posts the form's data with its Content-Type (url-encoded, or multipart when it holds binary data).</summary>
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST")
            {
                handler = new DownloadHandlerBuffer(),
                body = formData.data,
                contentType = formData.headers["Content-Type"]
            };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            sent = true;
            var operation = new UnityWebRequestAsyncOperation(this);
            WebTransport.Send(url, method, body, contentType, cancel.Token, Complete);
            return operation;
        }

        /// <summary>Called once, on a thread-pool thread: plain data only, then done.</summary>
        void Complete(WebTransport.Result result)
        {
            networkError = result.networkError != null;
            code = result.code;
            errorText = networkError ? result.networkError : "HTTP/1.1 " + result.code + " " + result.reason;
            if (result.data != null && handler != null) handler.Receive(result.data);
            done = true;
        }

        /// <summary>UnityWebRequest.EscapeURL: UTF-8 bytes percent-encoded, a space as '+'.</summary>
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }

        /// <summary>Aborts a request still under way.</summary>
        public void Dispose()
        {
            if (!done) cancel.Cancel();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; private set; }
        public override bool isDone { get { return webRequest.isDone; } }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            UnityWebRequest request = UnityWebRequest.Get(uri);
            request.downloadHandler = new DownloadHandlerTexture();
            return request;
        }
    }

    /// <summary>Keeps the bytes a request received.</summary>
    public class DownloadHandler
    {
        volatile byte[] received;

        internal DownloadHandler() { }

        internal void Receive(byte[] data) { received = data; }

        /// <summary>The bytes received; null when nothing came.</summary>
        public byte[] data { get { return received; } }

        /// <summary>The bytes as UTF-8 text; "" when nothing came.</summary>
        public string text { get { return received == null || received.Length == 0 ? "" : Encoding.UTF8.GetString(received); } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>Decodes the received image (PNG, JPG, BMP) into a texture the first time it is asked for.</summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D decoded;

        public DownloadHandlerTexture() { }

        public Texture2D texture
        {
            get
            {
                if (decoded == null && data != null) decoded = ImageConversion.FromBytes(data);
                return decoded;
            }
        }
    }

    /// <summary>The transport behind UnityWebRequest and WWW.</summary>
    internal static class WebTransport
    {
        internal sealed class Result
        {
            public byte[] data;
            public long code;
            public string reason;
            public string networkError;
        }

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            UseProxy = false,
            ConnectCallback = ConnectToLoopback
        })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        internal static void Send(string url, string method, byte[] body, string contentType, CancellationToken cancel, Action<Result> complete)
        {
            string target = Rewrite(url ?? "");
            Task.Run(async () =>
            {
                Result result;
                try { result = await Fetch(target, method, body, contentType, cancel); }
                catch (OperationCanceledException) { result = new Result { networkError = "Request aborted" }; }
                catch (Exception) { result = new Result { networkError = "Unknown Error" }; }
                complete(result);
            });
        }

        /// <summary>UNITY_HOSTS: the longest matching `from` prefix is replaced by its `to`.</summary>
        internal static string Rewrite(string url)
        {
            string setting = Environment.GetEnvironmentVariable("UNITY_HOSTS");
            if (string.IsNullOrEmpty(setting)) return url;
            string bestFrom = null, bestTo = null;
            foreach (string pair in setting.Split(','))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0) continue;
                string from = pair.Substring(0, eq).Trim(), to = pair.Substring(eq + 1).Trim();
                if (from.Length == 0 || !url.StartsWith(from, StringComparison.OrdinalIgnoreCase)) continue;
                if (bestFrom == null || from.Length > bestFrom.Length) { bestFrom = from; bestTo = to; }
            }
            return bestFrom == null ? url : bestTo + url.Substring(bestFrom.Length);
        }

        static async Task<Result> Fetch(string url, string method, byte[] body, string contentType, CancellationToken cancel)
        {
            int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd < 0) return ReadFile(url);
            string scheme = url.Substring(0, schemeEnd).ToLowerInvariant();
            if (scheme == "file") return ReadFile(FilePath(url.Substring(schemeEnd + 3)));
            if (scheme != "http" && scheme != "https") return new Result { networkError = "Unsupported Protocol" };
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return new Result { networkError = "Malformed URL" };
            if (!IsLoopbackHost(uri.Host)) return new Result { networkError = "Cannot resolve destination host" };

            using (var request = new HttpRequestMessage(new HttpMethod(method), uri))
            {
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    if (contentType != null) request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
                }
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(request, cancel))
                    {
                        return new Result
                        {
                            code = (long)response.StatusCode,
                            reason = response.ReasonPhrase ?? "",
                            data = await response.Content.ReadAsByteArrayAsync(cancel)
                        };
                    }
                }
                catch (HttpRequestException e)
                {
                    return new Result { networkError = e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host" : "Cannot connect to destination host" };
                }
            }
        }

        /// <summary>
        /// The path of a file URL, its escapes decoded: "file:///C:/x" is "C:/x", "file:///tmp/x" is
        /// "/tmp/x". A file URL names an absolute path: "file:///./x" is "/./x", not "./x".
        /// </summary>
        static string FilePath(string rest)
        {
            rest = Uri.UnescapeDataString(rest);
            if (rest.StartsWith("/") && rest.Length > 2 && rest[2] == ':') return rest.Substring(1);
            return rest;
        }

        static Result ReadFile(string path)
        {
            try { return new Result { data = File.ReadAllBytes(path) }; }
            catch (Exception) { return new Result { networkError = "Cannot connect to destination host" }; }
        }

        static bool IsLoopbackHost(string host)
        {
            host = host.Trim('[', ']');
            if (host.Equals("localhost", StringComparison.OrdinalIgnoreCase)) return true;
            return IPAddress.TryParse(host, out IPAddress address) && IPAddress.IsLoopback(address);
        }

        /// <summary>Opens the connection, to loopback addresses only (no name lookup is ever made).</summary>
        static async ValueTask<Stream> ConnectToLoopback(SocketsHttpConnectionContext context, CancellationToken cancel)
        {
            string host = context.DnsEndPoint.Host.Trim('[', ']');
            IPAddress[] addresses = host.Equals("localhost", StringComparison.OrdinalIgnoreCase)
                ? new[] { IPAddress.Loopback, IPAddress.IPv6Loopback }
                : IPAddress.TryParse(host, out IPAddress literal) ? new[] { literal } : new IPAddress[0];
            foreach (IPAddress address in addresses.Where(IPAddress.IsLoopback))
            {
                var socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
                try
                {
                    await socket.ConnectAsync(new IPEndPoint(address, context.DnsEndPoint.Port), cancel);
                    return new NetworkStream(socket, true);
                }
                catch (SocketException)
                {
                    socket.Dispose();
                }
            }
            throw new HttpRequestException(HttpRequestError.ConnectionError, "Cannot connect to destination host");
        }
    }
}

namespace UnityEngine
{
    /// <summary>A form to post: text fields and binary data, in the order added.</summary>
    public class WWWForm
    {
        class Part
        {
            public string name;
            public byte[] content;
            public string fileName;
            public string mimeType;
        }

        readonly List<Part> parts = new List<Part>();
        readonly string boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            parts.Add(new Part { name = fieldName, content = Encoding.UTF8.GetBytes(value ?? "") });
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        /// <summary>Without a file name the part is named after the field; without a MIME type it is image/png for PNG bytes, else application/octet-stream.</summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            if (mimeType == null)
                mimeType = contents.Length >= 8 && contents[0] == 0x89 && contents[1] == 'P' && contents[2] == 'N' && contents[3] == 'G' ? "image/png" : "application/octet-stream";
            parts.Add(new Part { name = fieldName, content = contents, fileName = fileName ?? fieldName + ".dat", mimeType = mimeType });
        }

        bool HasFiles { get { return parts.Exists(p => p.fileName != null); } }

        /// <summary>Content-Type: application/x-www-form-urlencoded, or multipart/form-data once binary data was added.</summary>
        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", HasFiles ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded" }
                };
            }
        }

        public byte[] data
        {
            get
            {
                if (!HasFiles)
                    return Encoding.ASCII.GetBytes(string.Join("&", parts.Select(p => Networking.UnityWebRequest.EscapeURL(p.name) + "=" + Networking.UnityWebRequest.EscapeURL(Encoding.UTF8.GetString(p.content)))));
                using (var stream = new MemoryStream())
                {
                    foreach (Part p in parts)
                    {
                        var head = new StringBuilder();
                        head.Append("--").Append(boundary).Append("\r\n");
                        if (p.fileName == null)
                        {
                            head.Append("Content-Type: text/plain; charset=\"utf-8\"\r\n");
                            head.Append("Content-Disposition: form-data; name=\"").Append(p.name).Append("\"\r\n\r\n");
                        }
                        else
                        {
                            head.Append("Content-Type: ").Append(p.mimeType).Append("\r\n");
                            head.Append("Content-Disposition: form-data; name=\"").Append(p.name).Append("\"; filename=\"").Append(p.fileName).Append("\"\r\n\r\n");
                        }
                        Write(stream, head.ToString());
                        stream.Write(p.content, 0, p.content.Length);
                        Write(stream, "\r\n");
                    }
                    Write(stream, "--" + boundary + "--\r\n");
                    return stream.ToArray();
                }
            }
        }

        static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>The older download class: starts a GET at once; yielding it waits until it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest request;

        public WWW(string url)
        {
            request = Networking.UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public override bool keepWaiting { get { return !request.isDone; } }

        public bool isDone { get { return request.isDone; } }

        /// <summary>Null without an error; "404 Not Found" for an HTTP error; the transport's message for a network error.</summary>
        public string error
        {
            get
            {
                if (!request.isDone) return null;
                if (request.isNetworkError) return request.error;
                if (request.isHttpError) return request.error.Substring("HTTP/1.1 ".Length);
                return null;
            }
        }

        public byte[] bytes { get { return request.downloadHandler.data ?? new byte[0]; } }

        public string text { get { return request.downloadHandler.text; } }

        /// <summary>A new texture from the bytes each time it is read.</summary>
        public Texture2D texture { get { return ImageConversion.FromBytes(bytes); } }

        public void Dispose() { request.Dispose(); }
    }
}
