using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using static ZenTree.Tests.TreeTests;

namespace ZenTree.Tests
{
    /// <summary>
    /// The tree editor's jobs that talk to servers: the picture upload and the oEmbed services go to
    /// the stand-in server (GalleryServer starts it); the version XML and the web pages come from a page
    /// server of the test's own, reached through UNITY_HOSTS (the longest prefix wins, so the version
    /// XML's address goes there while the others go to the stand-in server).
    /// </summary>
    [Collection(GalleryServer.Collection)]
    public class TreeServerTests
    {
        const string OpenCreatePanel = "rclick Frame\nclick Icon_Add\n";

        // A page server of the test's own: the version XML (version 2.5, embedly key "t20key"), three pages
        // (one at a link that goes to noembed, one told apart by its query) with their picture.
        static LocalServer PageServer()
        {
            var pages = new Dictionary<string, byte[]>();
            var server = new LocalServer(pages);
            const string page = "<html><head><title>{0}</title><meta property=\"og:image\" content=\"/pic.png\"></head></html>";
            pages["/version.xml"] = Encoding.UTF8.GetBytes("<Config><VersionId>2.5</VersionId><VersionName>2.5</VersionName><DownloadLink><EN>"
                + server.Url + "/download/en</EN><SC>" + server.Url + "/download/sc</SC></DownloadLink><Desc><EN>Version 2.5 is out</EN>"
                + "<SC>2.5 版已发布</SC></Desc><EmbedlyAPI>t20key</EmbedlyAPI></Config>");
            pages["/page"] = Encoding.UTF8.GetBytes(string.Format(page, "Oak Page"));
            pages["/page?id=2&lang=en"] = Encoding.UTF8.GetBytes(string.Format(page, "Oak Second Page"));
            pages["/vimeo.com/1"] = Encoding.UTF8.GetBytes(string.Format(page, "Oak Clip"));
            pages["/pic.png"] = Png;
            return server;
        }

        // A start whose version XML comes from the page server; the other addresses reach the stand-in server.
        static Start NewStart(LocalServer pages)
        {
            Start start = GalleryServer.NewStart();
            start.Environment["UNITY_HOSTS"] += ",http://203.0.113.10/version.xml=" + pages.Url + "/version.xml";
            return start;
        }

        [Fact]
        public void T19_PickUploadAndRefuseNodePictures()
        {
            var start = GalleryServer.NewStart();
            File.WriteAllBytes(start.PathOf("pic.png"), Png);
            File.WriteAllBytes(start.PathOf("big.png"), Png.Concat(new byte[1 << 20]).ToArray());
            string output = start.Run("tree", Ready + OpenCreatePanel + "select NodeTypeDropdown 1\nclick ImageLoadButton\npic.png\nwait 0.5\nshow ImagePanel\n"
                + "click ImageUploadButton\npic.png\nwait 1\nshow ImagePanel\nclick ImageUploadButton\nbig.png\nwait 0.5\nshow NullValueTip\n"
                + "type ImagePath missing.png\nwait 0.5\nshow ImageLoading\n");
            Assert.Contains("ImagePath pos=(0.0, 0.0, 0.0) sprite=none color=RGBA(0.941, 0.941, 0.941, 1.000) input=\"pic.png\"", output);
            Assert.Equal(2, Start.CountOf(output, "ImagePicture pos=(0.0, 0.0, 0.0) texture=3x1 scale=(1.6, 0.5, 1.0)"));
            Assert.Matches("ImagePath pos=[^\n]* input=\"" + GalleryServer.Address + "/img\\d+\\.png\"", output);
            Assert.Contains("NullValueTip pos=(0.0, -180.0, 0.0) text=\"Image file should not more than 1M\"", output);
            // A picture that cannot be read: the spinner goes off.
            Assert.Contains("Error: show ImageLoading: no active object", output);

            // The picture server cannot be reached.
            start.Environment["UNITY_HOSTS"] = "http://203.0.113.10=http://127.0.0.1:9";
            output = start.Run("tree", Ready + OpenCreatePanel + "select NodeTypeDropdown 2\nclick WebpageUploadButton\npic.png\nwait 1\nshow NullValueTip\nshow WebpagePicture\n"
                + "click WebpageUploadButton\nbig.png\nwait 0.5\nshow NullValueTip\nclick WebpagePictureButton\npic.png\nwait 0.5\nshow WebpagePicture\n");
            Assert.Contains("NullValueTip pos=(0.0, -200.0, 0.0) text=\"Fail to upload\"", output);
            Assert.Contains("WebpagePicture pos=(0.0, 0.0, 0.0) sprite=none color=RGBA(0.941, 0.941, 0.941, 1.000) input=\"\"", output);
            // After each tip the next upload or pick is taken.
            Assert.Contains("NullValueTip pos=(0.0, -200.0, 0.0) text=\"Image file should not more than 1M\"", output);
            Assert.Contains("WebpagePicture pos=(0.0, 0.0, 0.0) sprite=none color=RGBA(0.941, 0.941, 0.941, 1.000) input=\"pic.png\"", output);
        }

        [Fact]
        public void T20_ExtractTitleAndPictureOfAWebpage()
        {
            using (LocalServer pages = PageServer())
            {
                string output = NewStart(pages).Run("tree", Ready + OpenCreatePanel + "select NodeTypeDropdown 2\n"
                    + "type WebpageURL " + pages.Url + "/page\nclick ExtractButton\nwait 1\nshow WebpagePanel\n"
                    + "type WebpageURL " + pages.Url + "/page?id=2&lang=en\nclick ExtractButton\nwait 1\nshow WebpageTitle\n"
                    + "type WebpageURL " + pages.Url + "/vimeo.com/1\nclick ExtractButton\nwait 1\nshow WebpagePanel\n"
                    + "type WebpageURL " + pages.Url + "/gone\nclick ExtractButton\nwait 1\nshow WebpagePanel\n");
                Assert.Contains("https://api.embedly.com/1/oembed?key=t20key&url=" + Uri.EscapeDataString(pages.Url + "/page"), output);
                Assert.Contains("https://noembed.com/embed?url=" + Uri.EscapeDataString(pages.Url + "/vimeo.com/1"), output);
                Assert.Contains("WebpageTitle pos=(0.0, 0.0, 0.0) sprite=none color=RGBA(0.941, 0.941, 0.941, 1.000) input=\"Oak Page\"", output);
                Assert.Contains("WebpageTitle pos=(0.0, 0.0, 0.0) sprite=none color=RGBA(0.941, 0.941, 0.941, 1.000) input=\"Oak Clip\"", output);
                // A page URL with a query of several parameters: the page of that query.
                Assert.Contains("WebpageTitle pos=(0.0, 0.0, 0.0) sprite=none color=RGBA(0.941, 0.941, 0.941, 1.000) input=\"Oak Second Page\"", output);
                Assert.Equal(2, Start.CountOf(output, "input=\"" + pages.Url + "/pic.png\""));
                Assert.Equal(2, Start.CountOf(output, "WebpagePreview pos=(0.0, 0.0, 0.0) texture=3x1"));
                // The page that is gone: the loading ends with the fields left empty.
                Assert.Contains("Download Error:HTTP/1.1 404 Not Found", output);
                Assert.Equal(3, Start.CountOf(output, "WebpageLoading (inactive)"));
                Assert.Contains("WebpageTitle pos=(0.0, 0.0, 0.0) sprite=none color=RGBA(0.941, 0.941, 0.941, 1.000) input=\"\"", output);
            }
        }

        [Fact]
        public void T22_ANewerVersionShowsTheUpdateTip()
        {
            using (LocalServer pages = PageServer())
            {
                string output = NewStart(pages).Run("tree", "wait 0.5\nshow UpdateTip\nwait 1.5\nshow UpdateTip\nclick UpdateTip\n"
                    + "click LanguageButton\nshow UpdateTip\nclick UpdateTip\n");
                Assert.Contains("Error: show UpdateTip: no active object", output);
                Assert.Contains("  Label pos=(0.0, 0.0, 0.0) text=\"Version 2.5 is out\"", output);
                Assert.Contains("Application.OpenURL " + pages.Url + "/download/en", output);
                Assert.Contains("  Label pos=(0.0, 0.0, 0.0) text=\"2.5 版已发布\"", output);
                Assert.Contains("Application.OpenURL " + pages.Url + "/download/sc", output);
            }
        }
    }
}
