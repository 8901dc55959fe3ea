// Stand-in of the outside web services the program calls, served on loopback only: the gallery web
// server (item lists, search, view counts, tree uploads, flag updates, picture uploads, and the files it
// serves by name, such as the version XML) and the two oEmbed services, noembed and embedly, that give a
// web page's title and picture. Items are kept in memory; uploaded files are kept in the files folder.
// Start: --port N (default 8085) --files DIR (default ./files).
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace StandInServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8085;
            string files = "files";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--files")
                {
                    files = args[i + 1];
                }
            }

            files = Path.GetFullPath(files);
            Directory.CreateDirectory(files);

            var server = new Server(port, files);
            server.Run().GetAwaiter().GetResult();
            return 0;
        }
    }

    /// <summary>
    /// One answer: status code, content type and body.
    /// </summary>
    public class Reply
    {
        public int status;
        public string contentType;
        public byte[] body;

        public Reply(int status, string contentType, byte[] body)
        {
            this.status = status;
            this.contentType = contentType;
            this.body = body;
        }
    }

    /// <summary>
    /// Listens on 127.0.0.1 (and the name localhost) and hands each request to its service by path.
    /// </summary>
    public class Server
    {
        private readonly int port;
        private readonly string files;
        private readonly Gallery gallery;
        private readonly OEmbed oEmbed;

        public Server(int port, string files)
        {
            this.port = port;
            this.files = files;
            gallery = new Gallery(files);
            oEmbed = new OEmbed();
        }

        public async Task Run()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + port + "/ files in " + files);
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                _ = Task.Run(() => Handle(context));
            }
        }

        private async Task Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string raw = request.RawUrl;
            int mark = raw.IndexOf('?');
            string path = mark < 0 ? raw : raw.Substring(0, mark);
            string query = mark < 0 ? "" : raw.Substring(mark + 1);
            // Answered URLs point back at this server under the address the request came to.
            string baseUrl = request.Url.GetLeftPart(UriPartial.Authority);

            Reply reply;
            try
            {
                reply = await Route(request, request.HttpMethod, path, query, baseUrl);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                reply = Text(500, "Internal Server Error");
            }

            Console.WriteLine(request.HttpMethod + " " + raw + " " + reply.status);
            HttpListenerResponse response = context.Response;
            response.StatusCode = reply.status;
            response.ContentType = reply.contentType;
            response.ContentLength64 = reply.body.Length;
            await response.OutputStream.WriteAsync(reply.body, 0, reply.body.Length);
            response.Close();
        }

        private async Task<Reply> Route(HttpListenerRequest request, string method, string path, string query, string baseUrl)
        {
            if (method == "GET")
            {
                switch (path)
                {
                    case "/last/list":
                        return gallery.List(Form.ParseQuery(query), baseUrl);
                    case "/last/top":
                        return gallery.Top(Form.ParseQuery(query), baseUrl);
                    case "/get/info":
                        return gallery.Info(Form.ParseQuery(query), baseUrl);
                    case "/search":
                        return gallery.Search(Form.ParseQuery(query), baseUrl);
                    case "/view/count":
                        return gallery.ViewCount(Form.ParseQuery(query));
                    case "/embed":
                        return await oEmbed.Noembed(query);
                    case "/1/oembed":
                        return await oEmbed.Embedly(query);
                }
                return ServeFile(path);
            }
            if (method == "POST")
            {
                switch (path)
                {
                    case "/do/upload":
                        return gallery.Upload(await Form.Read(request), baseUrl);
                    case "/do/update":
                        return gallery.Update(await Form.Read(request));
                    case "/do/uploadImg":
                        return gallery.UploadImage(await Form.Read(request), baseUrl);
                }
            }
            return Text(404, "Not Found");
        }

        /// <summary>
        /// Any file in the files folder (or below it) by its name.
        /// </summary>
        private Reply ServeFile(string path)
        {
            string name = Uri.UnescapeDataString(path).TrimStart('/');
            string full = Path.GetFullPath(Path.Combine(files, name));
            if (name == "" || !full.StartsWith(files + Path.DirectorySeparatorChar) || !File.Exists(full))
            {
                return Text(404, "Not Found");
            }
            return new Reply(200, ContentType(full), File.ReadAllBytes(full));
        }

        private static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".html":
                case ".htm":
                    return "text/html; charset=utf-8";
                case ".xml":
                    return "text/xml; charset=utf-8";
                case ".txt":
                    return "text/plain; charset=utf-8";
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                case ".png":
                    return "image/png";
                default:
                    return "application/octet-stream";
            }
        }

        public static Reply Text(int status, string text)
        {
            return new Reply(status, "text/plain; charset=utf-8", System.Text.Encoding.UTF8.GetBytes(text));
        }
    }
}
