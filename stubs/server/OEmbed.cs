// Stand-in of the oEmbed services noembed (GET /embed?url=) and embedly (GET /1/oembed?key=&url=): each
// fetches the page at url and answers its <title> as title and its og:image as thumbnail_url, with url,
// the fields DownloadHub reads. Only pages on this machine (loopback) can be fetched. Errors keep each
// service's own shape: noembed answers 200 with {"error"}, embedly an HTTP error with
// {"type":"error","error_code","error_message"}.
using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace StandInServer
{
    public class OEmbedAnswer
    {
        public string type = "link";
        public string version = "1.0";
        public string url;
        public string title;
        public string thumbnail_url;
    }

    public class NoembedError
    {
        public string url;
        public string error;
    }

    public class EmbedlyError
    {
        public string type = "error";
        public int error_code;
        public string error_message;
    }

    public class OEmbed
    {
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false })
        {
            Timeout = TimeSpan.FromSeconds(10)
        };

        private class Page
        {
            public string title;
            public string image;
            public string error;
            public int status;
        }

        public async Task<Reply> Noembed(string query)
        {
            string url = UrlParameter(query);
            Page page = await Fetch(url);
            if (page.error != null)
            {
                return Gallery.JsonReply(200, new NoembedError { url = url, error = page.error });
            }
            return Gallery.JsonReply(200, new OEmbedAnswer { url = url, title = page.title, thumbnail_url = page.image });
        }

        public async Task<Reply> Embedly(string query)
        {
            string key;
            Form.ParseQuery(query).TryGetValue("key", out key);
            if (string.IsNullOrEmpty(key))
            {
                return Gallery.JsonReply(401, new EmbedlyError { error_code = 401, error_message = "key is needed" });
            }
            string url = UrlParameter(query);
            Page page = await Fetch(url);
            if (page.error != null)
            {
                return Gallery.JsonReply(page.status, new EmbedlyError { error_code = page.status, error_message = page.error });
            }
            return Gallery.JsonReply(200, new OEmbedAnswer { url = url, title = page.title, thumbnail_url = page.image });
        }

        /// <summary>
        /// The url parameter, read from the query as the services read it: the clients escape the
        /// page URL, so its own query stays in it.
        /// </summary>
        private static string UrlParameter(string query)
        {
            string url;
            return Form.ParseQuery(query).TryGetValue("url", out url) ? url : "";
        }

        private async Task<Page> Fetch(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                return new Page { status = 400, error = "invalid url" };
            }
            if (!uri.IsLoopback)
            {
                // This machine reaches no other network.
                return new Page { status = 404, error = "could not fetch the page" };
            }

            string html;
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(uri))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        return new Page { status = 404, error = "the page answered " + (int)response.StatusCode };
                    }
                    html = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                return new Page { status = 404, error = "could not fetch the page: " + e.Message };
            }

            var page = new Page();
            Match title = Regex.Match(html, "<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (title.Success)
            {
                page.title = WebUtility.HtmlDecode(title.Groups[1].Value).Trim();
            }
            foreach (Match meta in Regex.Matches(html, "<meta\\s[^>]*>", RegexOptions.IgnoreCase))
            {
                string property = Attribute(meta.Value, "property") ?? Attribute(meta.Value, "name");
                string content = Attribute(meta.Value, "content");
                if (property == "og:image" && content != null)
                {
                    page.image = new Uri(uri, WebUtility.HtmlDecode(content)).AbsoluteUri;
                    break;
                }
            }
            return page;
        }

        private static string Attribute(string tag, string name)
        {
            Match match = Regex.Match(tag, "\\s" + name + "\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return null;
            }
            return match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value;
        }
    }
}
