// Part of the stand-in of the gallery web server: the items (uploaded trees with their covers), their
// lists, search, view counts and flags, and picture uploads. Every answer is {"Code","Message","Data"}:
// Code 0 is success, 1 a missing or unknown parameter, 2 a sign that does not match.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace StandInServer
{
    /// <summary>
    /// One uploaded work. open: 2 shown, 1 waiting for review. top: 1 top, anything else not.
    /// </summary>
    public class Item
    {
        public int id;
        public string name;
        public int open;
        public int top;
        public int viewCount;
        public string treeFile;
        public string coverFile;
    }

    /// <summary>
    /// An item as the clients parse it (AllItemController.OneItemInnerJson and the probe scripts' copies).
    /// </summary>
    public class ItemInfo
    {
        public int id;
        public string xml_name;
        public string xml_url;
        public string xml_jpg;
        public string xml_cover;
        public int open;
        public int top;
        public int view_count;
    }

    /// <summary>
    /// The upload answer's Data (the client's NewResultInfo).
    /// </summary>
    public class NewResult
    {
        public int id;
        public string title;
    }

    /// <summary>
    /// The picture upload answer's Data.
    /// </summary>
    public class PictureResult
    {
        public string url;
    }

    public class Answer
    {
        public int Code;
        public string Message;
        public object Data;
    }

    public class Gallery
    {
        // The secret the clients put into the signed string.
        private const string Secret = "YOUR_SECRET";

        public static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        private readonly string files;
        private readonly List<Item> items = new List<Item>();
        private readonly object gate = new object();
        private int pictureCount;

        public Gallery(string files)
        {
            this.files = files;
        }

        /// <summary>
        /// GET /last/list?page&limit&admin: newest first, page counted from 1. admin=1 lists every item,
        /// otherwise only open ones.
        /// </summary>
        public Reply List(Dictionary<string, string> query, string baseUrl)
        {
            bool admin = Int(query, "admin", 0) == 1;
            lock (gate)
            {
                return Page(items.Where(i => admin || i.open == 2), query, baseUrl);
            }
        }

        /// <summary>
        /// GET /last/top?page&limit: the open items set as top, newest first.
        /// </summary>
        public Reply Top(Dictionary<string, string> query, string baseUrl)
        {
            lock (gate)
            {
                return Page(items.Where(i => i.open == 2 && i.top == 1), query, baseUrl);
            }
        }

        private Reply Page(IEnumerable<Item> chosen, Dictionary<string, string> query, string baseUrl)
        {
            int page = Math.Max(1, Int(query, "page", 1));
            int limit = Math.Max(0, Int(query, "limit", 10));
            ItemInfo[] data = chosen.OrderByDescending(i => i.id).Skip((page - 1) * limit).Take(limit)
                .Select(i => Info(i, baseUrl)).ToArray();
            return Json(0, "success", data);
        }

        /// <summary>
        /// GET /search?search: the open items whose name holds the text, newest first, not paged.
        /// </summary>
        public Reply Search(Dictionary<string, string> query, string baseUrl)
        {
            string text;
            query.TryGetValue("search", out text);
            text = text ?? "";
            lock (gate)
            {
                ItemInfo[] data = items.Where(i => i.open == 2 && i.name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderByDescending(i => i.id).Select(i => Info(i, baseUrl)).ToArray();
                return Json(0, "success", data);
            }
        }

        /// <summary>
        /// GET /get/info?id: one item.
        /// </summary>
        public Reply Info(Dictionary<string, string> query, string baseUrl)
        {
            lock (gate)
            {
                Item item = Find(Int(query, "id", 0));
                if (item == null)
                {
                    return Json(1, "no item with this id", new object());
                }
                return Json(0, "success", Info(item, baseUrl));
            }
        }

        /// <summary>
        /// GET /view/count?id: counts one view; Data is the new count.
        /// </summary>
        public Reply ViewCount(Dictionary<string, string> query)
        {
            lock (gate)
            {
                Item item = Find(Int(query, "id", 0));
                if (item == null)
                {
                    return Json(1, "no item with this id", "");
                }
                item.viewCount++;
                return Json(0, "success", item.viewCount.ToString());
            }
        }

        /// <summary>
        /// POST /do/upload (xml file, cover file, open, sign, random, title). The sign is the MD5 of
        /// "day=yyyyMMdd&open=OPEN&random=RANDOM&secret=SECRET".
        /// </summary>
        public Reply Upload(Form form, string baseUrl)
        {
            string open = form.Field("open") ?? "";
            string random = form.Field("random") ?? "";
            lock (gate)
            {
                if (!TakeSign(form.Field("sign"), "day=" + Today() + "&open=" + open + "&random=" + random + "&secret=" + Secret))
                {
                    return Json(2, "sign error", new object());
                }
                FilePart tree = form.File("xml");
                FilePart cover = form.File("cover");
                int openValue;
                if (tree == null || cover == null || !int.TryParse(open, out openValue))
                {
                    return Json(1, "xml, cover and open are needed", new object());
                }

                var item = new Item();
                item.id = items.Count + 1;
                item.name = form.Field("title") ?? "";
                item.open = openValue;
                item.treeFile = "item" + item.id + ".3zen";
                item.coverFile = "item" + item.id + ".jpg";
                File.WriteAllBytes(Path.Combine(files, item.treeFile), tree.data);
                File.WriteAllBytes(Path.Combine(files, item.coverFile), cover.data);
                items.Add(item);
                return Json(0, "success", new NewResult { id = item.id, title = item.name });
            }
        }

        /// <summary>
        /// POST /do/update (id, top, open, sign, random). The sign is the MD5 of
        /// "day=yyyyMMdd&random=RANDOM&secret=SECRET".
        /// </summary>
        public Reply Update(Form form)
        {
            string random = form.Field("random") ?? "";
            lock (gate)
            {
                if (!TakeSign(form.Field("sign"), "day=" + Today() + "&random=" + random + "&secret=" + Secret))
                {
                    return Json(2, "sign error", "");
                }
                int id;
                int top;
                int open;
                if (!int.TryParse(form.Field("id"), out id) || !int.TryParse(form.Field("top"), out top)
                    || !int.TryParse(form.Field("open"), out open))
                {
                    return Json(1, "id, top and open are needed", "");
                }
                Item item = Find(id);
                if (item == null)
                {
                    return Json(1, "no item with this id", "");
                }
                item.top = top;
                item.open = open;
                return Json(0, "success", "");
            }
        }

        /// <summary>
        /// POST /do/uploadImg (pic file; width, height and cn as the picture uploader sends them): keeps
        /// the picture in the files folder and answers the URL this server serves it at.
        /// </summary>
        public Reply UploadImage(Form form, string baseUrl)
        {
            FilePart picture = form.File("pic");
            if (picture == null)
            {
                return Json(1, "pic is needed", new object());
            }
            string extension = picture.fileName.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? ".png" : ".jpg";
            string name;
            lock (gate)
            {
                pictureCount++;
                name = "img" + pictureCount + extension;
            }
            File.WriteAllBytes(Path.Combine(files, name), picture.data);
            return Json(0, "success", new PictureResult { url = baseUrl + "/" + name });
        }

        /// <summary>
        /// The sign must be the MD5 (32 lower-case hex digits, as the clients write it) of the signed
        /// string.
        /// </summary>
        private static bool TakeSign(string sign, string signed)
        {
            return sign == Md5(signed);
        }

        private static string Md5(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        private static string Today()
        {
            return DateTime.Now.ToString("yyyyMMdd");
        }

        private Item Find(int id)
        {
            return items.FirstOrDefault(i => i.id == id);
        }

        private static ItemInfo Info(Item item, string baseUrl)
        {
            return new ItemInfo
            {
                id = item.id,
                xml_name = item.name,
                xml_url = baseUrl + "/" + item.treeFile,
                xml_jpg = baseUrl + "/" + item.coverFile,
                xml_cover = baseUrl + "/" + item.coverFile,
                open = item.open,
                top = item.top,
                view_count = item.viewCount
            };
        }

        private static int Int(Dictionary<string, string> query, string name, int fallback)
        {
            string text;
            int value;
            if (query.TryGetValue(name, out text) && int.TryParse(text, out value))
            {
                return value;
            }
            return fallback;
        }

        public static Reply Json(int code, string message, object data)
        {
            var answer = new Answer { Code = code, Message = message, Data = data };
            return JsonReply(200, answer);
        }

        public static Reply JsonReply(int status, object body)
        {
            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(body, body.GetType(), JsonOptions);
            return new Reply(status, "application/json; charset=utf-8", bytes);
        }
    }
}
