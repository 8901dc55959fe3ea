using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Xunit;

namespace ZenTree.Tests
{
    /// <summary>
    /// The stand-in gallery server (stubs/server) the gallery, upload and api tests talk to: started
    /// once for their collection on a free 127.0.0.1 port with its own files folder, and stopped when
    /// the collection is done. The tests of the collection run one after another, so no test changes
    /// the server's items under another.
    /// </summary>
    [CollectionDefinition(Collection)]
    public sealed class GalleryServer : ICollectionFixture<GalleryServer>, IDisposable
    {
        public const string Collection = "gallery server";
        public static string Address { get; private set; }
        public static string Hosts { get; private set; }

        readonly Process process;
        readonly string files = Path.Combine(Path.GetTempPath(), "zentree-server-" + Guid.NewGuid().ToString("N"));

        public GalleryServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string server = Path.Combine(Start.RepoRoot, "stubs", "server", "bin", "Debug", "net10.0", "Server.dll");
            var info = new ProcessStartInfo("dotnet", "\"" + server + "\" --port " + port + " --files \"" + files + "\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            process = Process.Start(info);
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("listening on")) { }
            if (line == null) throw new InvalidOperationException("the stand-in server did not start");
            Address = "http://127.0.0.1:" + port;
            Hosts = "http://203.0.113.10:8090=" + Address + ",http://203.0.113.10=" + Address
                + ",https://noembed.com=" + Address + ",https://api.embedly.com=" + Address;
        }

        public void Dispose()
        {
            process.Kill(true);
            process.WaitForExit();
            if (Directory.Exists(files)) Directory.Delete(files, true);
        }

        /// <summary>A 1x1 PNG picture.</summary>
        public static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

        /// <summary>A start whose code's fixed addresses reach the stand-in server.</summary>
        public static Start NewStart()
        {
            var start = new Start();
            start.Environment["UNITY_HOSTS"] = Hosts;
            return start;
        }

        public static string Get(string path)
        {
            return client.GetStringAsync(Address + path).Result;
        }

        /// <summary>Uploads a tree with a cover, signed as the clients sign it; returns the new id.</summary>
        public static int Upload(string title, int open)
        {
            string random = new Random().Next(10000, 100000).ToString();
            string signed = "day=" + DateTime.Now.ToString("yyyyMMdd") + "&open=" + open + "&random=" + random + "&secret=YOUR_SECRET";
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("<tree/>")), "xml", "tree.3zen");
            form.Add(new ByteArrayContent(Png), "cover", "cover.jpg");
            form.Add(new StringContent(open.ToString()), "open");
            form.Add(new StringContent(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(signed))).ToLowerInvariant()), "sign");
            form.Add(new StringContent(random), "random");
            form.Add(new StringContent(title), "title");
            string answer = client.PostAsync(Address + "/do/upload", form).Result.Content.ReadAsStringAsync().Result;
            return JsonDocument.Parse(answer).RootElement.GetProperty("Data").GetProperty("id").GetInt32();
        }

        /// <summary>How many items the server holds, open or not.</summary>
        public static int ItemCount()
        {
            return JsonDocument.Parse(Get("/last/list?page=1&limit=100000&admin=1")).RootElement.GetProperty("Data").GetArrayLength();
        }
    }
}
