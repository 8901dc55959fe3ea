/*
 * Drives the built program's gallery scene in a child process through Start, typing click, type,
 * wait and show commands on its standard input and asserting on the printed text. Each test
 * uploads its items through GalleryServer under a name made unique by a fresh GUID, then pages,
 * searches or edits to reach them, so rows left by other tests do not disturb the checks. One test
 * replaces the gallery server with a LocalServer that answers fixed JSON, reached through the
 * UNITY_HOSTS environment entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace ZenTree.Tests
{
    /// <summary>
    /// Being in one xUnit collection, these tests run one after another rather than in parallel.
    /// </summary>
    [Collection(GalleryServer.Collection)]
    public class GalleryTests
    {
        /// <summary>
        /// The GUID is 32 hex digits with no dashes, so a name such as "G1 …" followed by it
        /// matches only this test's uploads when searched or asserted on.
        /// </summary>
        static string Tag(string job) { return job + " " + Guid.NewGuid().ToString("N"); }

        /// <summary>
        /// The one-second wait lets the search answer arrive before the next command, and the
        /// trailing newline lets callers append more commands.
        /// </summary>
        static string Search(string tag)
        {
            return "type Canvas/SearchInputField " + tag + "\nclick Canvas/SearchButton\nwait 1\n";
        }

        [Fact]
        public void ListsPagesAndStopsAtTheFirstAndLast()
        {
            string tag = Tag("G1");
            // The ten names end in " 0" to " 9"; the second argument comes back as the row's open
            // value (1 here, 2 in the later tests).
            for (int i = 0; i < 10; i++) GalleryServer.Upload(tag + " " + i, 1);
            var commands = new StringBuilder("click Canvas/UpButton\nwait 1\nshow Canvas/Content\nclick Canvas/PrePageButton\n");
            // Clicking next ItemCount()/10 + 2 times always overshoots the last page; with 35
            // items, four pages of ten, that is 5 clicks where 3 already reach page four.
            for (int i = GalleryServer.ItemCount() / 10 + 2; i > 0; i--) commands.Append("click Canvas/NextPageButton\nwait 0.5\n");
            commands.Append("click Canvas/PrePageButton\nwait 0.5\n");

            string output = GalleryServer.NewStart().Run("gallery", commands.ToString());

            // The admin list shows the newest ten, closed ones too, each with its cover.
            Assert.Contains("xml_name:" + tag + " 9    open:1    top:0    view_count: 0\"", output);
            // The trailing space ends the name, so only item 0's own row matches.
            Assert.Contains("xml_name:" + tag + " 0 ", output);
            Assert.Contains("RawImage pos=(0.0, 0.0, 0.0) texture=1x1", output);
            Assert.Contains("已经到达最前页", output);
            Assert.Contains("已经到达最后一页", output);
            // The one previous click after the overshoot must still show a page number.
            Assert.Matches("上一页,现在：[1-9]", output);
        }

        [Fact]
        public void EndsTheLoadingWhateverThePageHolds()
        {
            string tag = Tag("G1");
            GalleryServer.Upload(tag, 2);

            // Previous on the first page and next on the last one while the list loads, then a
            // search that finds nothing: each time the loading cover goes away.
            string output = GalleryServer.NewStart().Run("gallery", "click Canvas/UpButton\nclick Canvas/PrePageButton\nclick Canvas/NextPageButton\nwait 1\n"
                + "show Canvas\n" + Search(Tag("G1 none")) + "show Canvas\n");

            Assert.Contains("最新的列表成功", output);
            // A shown inactive object prints as "HideImage (inactive)", so exactly two matches
            // means both dumps found the loading cover hidden.
            Assert.Equal(2, Start.CountOf(output, "HideImage (inactive)"));
        }

        [Fact]
        public void KeepsTheRowsWhenTheServerAnswersAnError()
        {
            // LocalServer tries the path with its query first and then the bare path, so these two
            // keys answer whatever query the program adds.
            var pages = new Dictionary<string, byte[]>
            {
                { "/last/list", Encoding.UTF8.GetBytes("{\"Code\":0,\"Message\":\"success\",\"Data\":[{\"id\":7,\"xml_name\":\"kept\",\"xml_jpg\":\"\",\"open\":2,\"top\":0,\"view_count\":0}]}") },
                { "/search", Encoding.UTF8.GetBytes("{\"Code\":1,\"Message\":\"error\"}") },
            };
            using (var server = new LocalServer(pages))
            {
                var start = new Start();
                start.Environment["UNITY_HOSTS"] = "http://203.0.113.10=" + server.Url;

                // UpButton loads the one "kept" row from /last/list, and the search for "oak" then
                // receives the Code 1 answer.
                string output = start.Run("gallery", "click Canvas/UpButton\nwait 1\n" + Search("oak") + "show Canvas/Content\n");

                Assert.Contains("错误，Code不为0", output);
                Assert.Contains("text=\"id:7    xml_name:kept    open:2    top:0    view_count: 0\"", output);
            }
        }

        [Fact]
        public void SearchesByText()
        {
            string tag = Tag("G2");
            int id = GalleryServer.Upload(tag, 2);

            string output = GalleryServer.NewStart().Run("gallery", Search(tag) + "show Canvas/Content\n");

            Assert.Contains("text=\"id:" + id + "    xml_name:" + tag + "    open:2    top:0", output);
            // Rows are named 1, 2, … under Content, as in Canvas/Content/1, so no row named 2
            // means the search returned only this item.
            Assert.DoesNotContain("  2 pos=", output);
        }

        [Fact]
        public void SendsTheTopAndOpenFlags()
        {
            string tag = Tag("G3");
            int id = GalleryServer.Upload(tag, 2);

            // Unchanged, an open item is sent as open 2 and a not-top one as top 2; then both toggled.
            string output = GalleryServer.NewStart().Run("gallery", Search(tag) + "click Canvas/Content/1/UpdateButton\nwait 1\n" + Search(tag)
                + "show Canvas/Content\nclick Canvas/Content/1/TopToggle\nclick Canvas/Content/1/OpenToggle\nclick Canvas/Content/1/UpdateButton\nwait 1\nshow Canvas/PointText\n");

            Assert.Contains("xml_name:" + tag + "    open:2    top:2", output);
            Assert.Contains("更新成功{\"Code\":0", output);
            // The item is read back from the server after both toggles, which turned each flag
            // from 2 to 1.
            Assert.Contains("\"open\":1,\"top\":1,", GalleryServer.Get("/get/info?id=" + id));
        }

        [Fact]
        public void CountsViews()
        {
            string tag = Tag("G4");
            GalleryServer.Upload(tag, 2);

            string output = GalleryServer.NewStart().Run("gallery", Search(tag)
                + "click Canvas/Content/1/ViewButton\nwait 0.5\nclick Canvas/Content/1/ViewButton\nwait 0.5\nshow Canvas/PointText\n");

            // The item starts at zero views, so the second click's answer reads "2".
            Assert.Contains("{\"Code\":0,\"Message\":\"success\",\"Data\":\"2\"}", output);
            Assert.Contains("text=\"阅读成功：\"", output);
        }
    }
}
