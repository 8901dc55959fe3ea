/*
 * Drives the upload screen through one scripted run against the shared gallery server, then checks
 * what the server stored. The script clicks upload before any file is chosen, then picks a tree
 * file and cover, types a unique title, uploads, flips the open toggle and uploads again.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ZenTree.Tests
{
    [Collection(GalleryServer.Collection)]
    public class UploadTests
    {
        [Fact]
        public void UploadsTheChosenTreeAndCover()
        {
            Start start = GalleryServer.NewStart();
            // The random suffix keeps the title unique on the shared server, so the regexes below
            // match only this run's items.
            string title = "U1 " + Guid.NewGuid().ToString("N");
            File.WriteAllText(start.PathOf("MyTree.3zen"), "<tree name=\"u1\"/>");
            File.WriteAllBytes(start.PathOf("cover.jpg"), GalleryServer.Png);

            string output = start.Run("upload", "click Canvas/UploadButton\n"
                + "click Canvas/FileButton\n" + start.PathOf("MyTree.3zen") + "\n"
                + "click Canvas/PicButton\n" + start.PathOf("cover.jpg") + "\n"
                + "type Canvas/TitleInputField " + title + "\nclick Canvas/UploadButton\nwait 2\nshow Canvas/JsonText\n"
                + "click Canvas/OpenToggle\nclick Canvas/UploadButton\nwait 2\n");

            // Without the files nothing is sent; with them the answer's id and title are shown.
            Assert.Contains("有内容是空", output);
            Match id = Regex.Match(output, " id:(\\d+)\n title:" + title + "\"");
            Assert.True(id.Success, output);
            Assert.Equal("<tree name=\"u1\"/>", GalleryServer.Get("/item" + id.Groups[1].Value + ".3zen"));
            // The open toggle, off then on, is sent as open 1 then 2.
            var open = Regex.Matches(GalleryServer.Get("/last/list?page=1&limit=100000&admin=1"), "\"xml_name\":\"" + title + "\"[^}]*\"open\":(\\d)");
            Assert.Equal(new[] { "1", "2" }, open.Select(m => m.Groups[1].Value));
        }
    }
}
