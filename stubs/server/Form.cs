// Part of the stand-in of the gallery web server: reads query strings and posted forms, both
// multipart/form-data (a form with files) and application/x-www-form-urlencoded (a form of fields only).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace StandInServer
{
    /// <summary>
    /// One posted file: the file name the client gave and its bytes.
    /// </summary>
    public class FilePart
    {
        public string fileName;
        public byte[] data;
    }

    public class Form
    {
        public Dictionary<string, string> fields = new Dictionary<string, string>();
        public Dictionary<string, FilePart> files = new Dictionary<string, FilePart>();

        public string Field(string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : null;
        }

        public FilePart File(string name)
        {
            FilePart part;
            return files.TryGetValue(name, out part) ? part : null;
        }

        public static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (string pair in query.Split('&'))
            {
                if (pair == "")
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                result[key] = value;
            }
            return result;
        }

        public static async Task<Form> Read(HttpListenerRequest request)
        {
            var stream = new MemoryStream();
            await request.InputStream.CopyToAsync(stream);
            byte[] body = stream.ToArray();
            string contentType = request.ContentType ?? "";

            var form = new Form();
            Match boundary = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && boundary.Success)
            {
                form.ReadMultipart(body, boundary.Groups[1].Value);
            }
            else
            {
                form.fields = ParseQuery(Encoding.UTF8.GetString(body));
            }
            return form;
        }

        /// <summary>
        /// Parts are separated by "--boundary" lines; each part has its headers, a blank line, then its
        /// content up to the CRLF before the next separator. "--boundary--" ends the body.
        /// </summary>
        private void ReadMultipart(byte[] body, string boundary)
        {
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            byte[] nextDelimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
            byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");

            int at = IndexOf(body, delimiter, 0);
            while (at >= 0)
            {
                at += delimiter.Length;
                if (at + 1 < body.Length && body[at] == '-' && body[at + 1] == '-')
                {
                    break;
                }
                at += 2;
                int headersEnd = IndexOf(body, headerEnd, at);
                if (headersEnd < 0)
                {
                    break;
                }
                string headers = Encoding.UTF8.GetString(body, at, headersEnd - at);
                int start = headersEnd + headerEnd.Length;
                int end = IndexOf(body, nextDelimiter, start);
                if (end < 0)
                {
                    break;
                }

                string name = HeaderValue(headers, "name");
                string fileName = HeaderValue(headers, "filename");
                if (name != null)
                {
                    byte[] content = new byte[end - start];
                    Array.Copy(body, start, content, 0, content.Length);
                    if (fileName != null)
                    {
                        files[name] = new FilePart { fileName = fileName, data = content };
                    }
                    else
                    {
                        fields[name] = Encoding.UTF8.GetString(content);
                    }
                }
                at = end + 2;
            }
        }

        /// <summary>
        /// A parameter of the Content-Disposition header, quoted or not: name="pic" or name=pic.
        /// </summary>
        private static string HeaderValue(string headers, string parameter)
        {
            Match match = Regex.Match(headers, ";\\s*" + parameter + "=(?:\"([^\"]*)\"|([^;\\r\\n]*))", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return null;
            }
            return match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value.Trim();
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
