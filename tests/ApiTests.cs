using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ZenTree.Tests
{
    [Collection(GalleryServer.Collection)]
    public class ApiTests
    {
        static string Line(string output, string start)
        {
            return output.Split('\n').First(l => l.StartsWith(start));
        }

        [Fact]
        public void GameManagerKeysUploadListGetSetTopAndListTop()
        {
            Start start = GalleryServer.NewStart();
            Directory.CreateDirectory(start.PathOf("D:"));
            File.WriteAllText(start.PathOf("D:/MyTree.3zen"), "<tree/>");
            File.WriteAllBytes(start.PathOf("D:/tu.jpg"), GalleryServer.Png);
            // Keys 4 and 5 name items 4 and 5: after this and key 2's upload both exist.
            while (GalleryServer.Upload("A1", 1) < 4) { }

            string output = start.Run("api", "key Alpha2\nwait 1\nkey Alpha3\nwait 1\nkey Alpha4\nwait 1\nkey Alpha5\nwait 1\nkey Alpha6\nwait 1\n");

            Assert.Contains("上传新的制作成功:  {\"Code\":0", output);
            Assert.Contains("最新的列表成功:  {\"Code\":0", output);
            Assert.Contains("获取单个信息成功:  {\"Code\":0,\"Message\":\"success\",\"Data\":{\"id\":4,", output);
            Assert.Contains("设置精品成功:  {\"Code\":0", output);
            Assert.Contains("{\"id\":5,", Line(output, "精品列表成功:"));
        }

        [Fact]
        public void ProbeScriptsReachEveryEndpoint()
        {
            Start start = GalleryServer.NewStart();
            string title = "A2 tree " + Guid.NewGuid().ToString("N");
            int id = GalleryServer.Upload(title, 2);
            start.Write("Assets/StreamingAssets/Xmls/default.3zen", "<tree/>");

            string output = start.Run("api", "wait 1\n"
                + "click Canvas/GetAllItemList/UpButton\nwait 0.5\n"
                + "click Canvas/GetOneItem/UpButton\nshow Canvas/GetOneItem/PointText\n"
                + "type Canvas/GetOneItem/InputField " + id + "\nclick Canvas/GetOneItem/UpButton\nwait 0.5\n"
                + "click Canvas/GetTopItemList/UpButton\nwait 0.5\nshow Canvas\n");

            // InterfaceTest searches "tree" at start; ZenWebIOTTest uploads its picture and shows it
            // from the answered URL; IOTUploadTreeTest uploads the tree file.
            Assert.Contains(title, Line(output, "搜索成功："));
            Assert.Contains("加载图片成功", output);
            Assert.Contains("  Image pos=(0.0, 0.0, 0.0) texture=8x8", output);
            Assert.Contains(output.Split('\n'), l => l.StartsWith("成功:  {\"Code\":0,\"Message\":\"success\",\"Data\":{\"id\":"));
            Assert.Contains("text=\"最新的列表成功 \"", output);
            Assert.Contains("text=\"请输入id\"", output);
            Assert.Contains("xml_name:" + title + "\n", output);
            Assert.Contains("text=\"精品列表成功\"", output);
        }
    }
}
