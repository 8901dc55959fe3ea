/*
 * Checks the editor's rules inside the test process against the one scene that SceneFixture
 * builds. The checks are grouped by area: the event pool, tree file parsing and saving, node and
 * link editing, style and display state, and network calls. Every class belongs to
 * SceneCollection, so they share that scene and run one at a time. Trees come as XML from
 * TreeTests' Tree, Unit and Pos helpers or from the bundled default tree. Network checks aim the
 * project's services at a LocalServer, or at a TcpListener that never accepts, and put back every
 * setting they change in finally blocks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using AlriZo;
using CalreRexFramework;
using Pool;
using TMPro;
using UnityEngine;
using Xunit;
using static ZenTree.Tests.TreeTests;

namespace ZenTree.Tests
{
    /// <summary>
    /// The rules the jobs rest on, checked through the project's own classes in the tree editor
    /// scene built in the test process. Each test loads the tree it needs first.
    /// </summary>
    [Collection(SceneCollection.Name)]
    public class FrameworkRules
    {
        /// <summary>
        /// The one fixture xUnit hands to every class in the collection; state a test leaves in it
        /// carries over to the next test.
        /// </summary>
        readonly SceneFixture scene;
        public FrameworkRules(SceneFixture scene) { this.scene = scene; }

        [Fact]
        public void EventPoolRunsAHandlerOncePerOptInAndKeepsTypesApart()
        {
            int calls = 0;
            Action<int> handler = i => calls += i;
            Action<string> other = s => calls += 100;
            EventPool.OptIn("RULES", handler);
            EventPool.OptIn("RULES", handler);
            EventPool.OptIn("RULES", other);
            // Two opt-ins of the same handler make one int trigger run it twice, 1 + 1 = 2, and
            // the string handler is not called for an int argument.
            EventPool.Trigger("RULES", 1);
            Assert.Equal(2, calls);
            // One opt-out removes one of the two registrations, so the next trigger adds just 1,
            // giving 3.
            EventPool.OptOut("RULES", handler);
            EventPool.Trigger("RULES", 1);
            Assert.Equal(3, calls);
            // These two opt-outs go one beyond what is left. The following int trigger adds
            // nothing, and the string trigger runs only the other handler, so 3 + 100 = 103.
            EventPool.OptOut("RULES", handler);
            EventPool.OptOut("RULES", handler);
            EventPool.Trigger("RULES", 1);
            EventPool.Trigger("RULES", "");
            EventPool.OptOut("RULES", other);
            Assert.Equal(103, calls);
        }
    }

    [Collection(SceneCollection.Name)]
    public class TreeFileRules
    {
        readonly SceneFixture scene;
        public TreeFileRules(SceneFixture scene) { this.scene = scene; }

        [Fact]
        public void ParserDropsSelfLinksNonPositiveIdsPairsIntoTheRootAndStrayPositionsAndTheFirstParentWins()
        {
            // The pairs give a self link (2,2), ids of 0 and -1, a link into the root (2,1) and a
            // second parent for 3 (4,3); Pos(9, 1, 1) places a unit that does not exist.
            scene.Load(Tree(Unit(1, "ARTICLE", "R") + Unit(2, "ARTICLE", "A") + Unit(3, "ARTICLE", "B") + Unit(4, "ARTICLE", "C"),
                "<Pair>1,2</Pair><Pair>2,2</Pair><Pair>0,3</Pair><Pair>3,-1</Pair><Pair>2,1</Pair><Pair>2,3</Pair><Pair>1,4</Pair><Pair>4,3</Pair>",
                Pos(1, 0, 0) + Pos(2, 5, 0) + Pos(9, 1, 1)));
            // The pair 4,3 stays in the list even though 3 already has parent 2.
            Assert.Equal(new[] { "1,2", "2,3", "1,4", "4,3" }, scene.Pairs());
            Assert.Equal(-1, scene.Node(1).parent_id);
            // The parent comes from the first pair naming node 3 as child, so 4,3 does not change
            // it.
            Assert.Equal(2, scene.Node(3).parent_id);
        }

        [Fact]
        public void SaveThenLoadGivesTheSameTree()
        {
            // Each part is a fragment that must appear word for word in the saved file: CDATA
            // holding markup, an escaped ampersand in the URL, empty and missing fields, negative
            // and fractional coordinates, colours, camera and environment values.
            string[] parts =
            {
                "<Unit id=\"1\" type=\"ARTICLE\" date=\"d1\" viewable=\"1\"><Title><![CDATA[Root <b>&]]></Title><Content><![CDATA[x < y]]></Content><Image>i.png</Image><Url>u?a=1&amp;b=2</Url></Unit>",
                "<Unit id=\"7\" type=\"IMAGE\" date=\"\" viewable=\"0\">", "<RootId>1</RootId>", "<Pair>1,7</Pair>",
                "<Unit id=\"7\" x=\"-2.5\" y=\"3.25\" z=\"1\" />", "<LayerRange>9</LayerRange><LayerHeight>5</LayerHeight><LineRadius>0.3</LineRadius>"
                + "<LineColor>#11223344</LineColor><CurveType>near</CurveType><CurveNodeNum>25</CurveNodeNum>",
                "<WindowColor>#010203FF</WindowColor><FontColor>#040506FF</FontColor>",
                "<Distance>22</Distance><OffsetY>1.5</OffsetY><DegreeX>12</DegreeX><DegreeY>-7</DegreeY>", "<SkyboxId>3</SkyboxId><ThemeId>2</ThemeId>",
            };
            scene.Load("<Config><AllUnits>" + parts[0] + parts[1] + "<Title>P</Title><Content /><Image /><Url>p.png</Url></Unit></AllUnits>" + parts[2]
                + "<NodeRelations>" + parts[3] + "</NodeRelations><Positions><Unit id=\"1\" x=\"0\" y=\"0\" z=\"0\" />" + parts[4] + "</Positions><Members />"
                + "<TreeStyle>" + parts[5] + "</TreeStyle><TreeNodeStyle>" + parts[6] + "</TreeNodeStyle><CameraConfig>" + parts[7]
                + "</CameraConfig><VisualEnvironment>" + parts[8] + "</VisualEnvironment></Config>");
            // The tree is saved, replaced by the default tree, reloaded from the saved text and
            // saved again, so the second file is built only from what the first one held.
            string first = Path.Combine(scene.Dir, "first.evrivik"), second = Path.Combine(scene.Dir, "second.evrivik");
            scene.Core.treeSaveHub.Save(first);
            scene.LoadDefault();
            scene.Load(File.ReadAllText(first));
            scene.Core.treeSaveHub.Save(second);
            Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
            // Whitespace between tags is removed first, so the saver's indentation does not hide a
            // fragment.
            foreach (string part in parts) Assert.Contains(part, Regex.Replace(File.ReadAllText(first), ">\\s+<", "><"));
        }

        [Fact]
        public void ATreeSavedUnderACommaDecimalCultureLoadsTheSameUnderAnother()
        {
            scene.Load(Tree(Unit(1, "ARTICLE", "R") + Unit(2, "ARTICLE", "A"), "<Pair>1,2</Pair>", Pos(1, 0, 0) + Pos(2, -2.5, 3.25)));
            string saved = Path.Combine(scene.Dir, "comma.evrivik");
            // Under de-DE the decimal separator is a comma; the finally block restores the
            // invariant culture the fixture set, which later tests rely on.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { scene.Core.treeSaveHub.Save(saved); }
            finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
            scene.Load(File.ReadAllText(saved));
            Assert.Equal(new Vector3(-2.5f, 3.25f, 0f), scene.Node(2).transform.position);
            // The fractional line radius must also read back as 0.2.
            Assert.Equal(0.2f, scene.Core.treeVisualData.curveConfig.lineRadius);
        }

        [Fact]
        public void OpeningATreeFileWithinTheForbidTimeOfTheLastIsDropped()
        {
            string first = scene.Files.Write("a.evrivik", Tree(Unit(1, "ARTICLE", "First"), "", Pos(1, 0, 0)));
            string second = scene.Files.Write("b.evrivik", Tree(Unit(1, "ARTICLE", "Second"), "", Pos(1, 0, 0)));
            var files = UnityEngine.Object.FindObjectsOfType<FileSaveAndLoadHub>()[0];
            float now = Time.time;
            // The wait lets the forbid window left by anything earlier run out, so the first open
            // is accepted.
            scene.RunUntil(() => Time.time - now >= scene.Core.uiConfig.loadForbidTime);
            // openPath is static and read when the hub handles BUTTON_LOAD_TREE, so it is set
            // before each post.
            FileSaveAndLoadHub.openPath = first;
            files.PostMessage(new TZUIEvent(TZUIEvent.BUTTON_LOAD_TREE, files));
            // No frames run between the two posts, so the second open falls inside the forbid time
            // and the tree keeps the first file's title.
            FileSaveAndLoadHub.openPath = second;
            files.PostMessage(new TZUIEvent(TZUIEvent.BUTTON_LOAD_TREE, files));
            Assert.Equal("First", scene.Core.treeData.idNodeInfoDict[1].title);
        }
    }

    [Collection(SceneCollection.Name)]
    public class TreeEditRules
    {
        readonly SceneFixture scene;
        public TreeEditRules(SceneFixture scene) { this.scene = scene; }

        TreeGenHub Gen { get { return scene.Core.treeGenHub; } }

        [Fact]
        public void AddRelationPairRefusesUnlinkedParentsRootOrLinkedChildrenAndCycles()
        {
            scene.LoadDefault();
            // The default tree has the pairs 1,2, 2,3, 1,4 and 1,5. These calls remove the links
            // into 2 and into 5, so both are unlinked while 2 keeps child 3.
            Gen.RemovePairRel(2);
            Gen.RemovePairRel(5);
            // 2 (unlinked, child 3) as parent; the root, or 3 (has a parent), as child; 3 -> 2 closes a ring.
            foreach (var (a, b) in new[] { (2, 5), (3, 1), (4, 3), (3, 2) }) Gen.AddRelationPair(new NodePair(a, b));
            // This pair is accepted: 4 is linked, 5 has no parent, and no ring forms.
            Gen.AddRelationPair(new NodePair(4, 5));
            Assert.Equal(new[] { "2,3", "1,4", "4,5" }, scene.Pairs());
            Assert.Equal(4, scene.Node(5).parent_id);
        }

        [Fact]
        public void RemoveNodeByIdKeepsTheRootAndIgnoresUnknownIds()
        {
            scene.LoadDefault();
            // The root is kept, and the unknown id 99 changes nothing; the default root children
            // 2, 4 and 5 and all four pairs stay.
            Gen.RemoveNodeById(1, false, true);
            Gen.RemoveNodeById(99, false, false);
            Assert.True(scene.Core.treeData.idNodeInfoDict.ContainsKey(1));
            Assert.Equal(new[] { 2, 4, 5 }, scene.Node(1).childDict.Keys.OrderBy(k => k));
            Assert.Equal(4, scene.Pairs().Length);
        }

        [Fact]
        public void AddNewNodeSkipsTakenIdsAndFailsAfterTenTakenInARow()
        {
            // Ids 1 to 10 are all taken.
            scene.Load(Tree(string.Concat(Enumerable.Range(1, 10).Select(i => Unit(i, "ARTICLE", "N" + i))), "", Pos(1, 0, 0)));
            TreeData data = scene.Core.treeData;
            // With maxNodeId at 0, the candidates 1 to 10 are each taken. The call gives up with
            // -1 after ten tries, leaving maxNodeId advanced to 10 and no node added.
            data.maxNodeId = 0;
            Assert.Equal(-1, Gen.AddNewNode("ARTICLE", "t", "c", "", "", 1));
            Assert.Equal(10, data.maxNodeId);
            Assert.Equal(10, data.nodeInfoList.Count);
            // From 7, the candidates 8, 9 and 10 are taken and 11 is free, so three taken ids in a
            // row still succeed.
            data.maxNodeId = 7;
            Assert.Equal(11, Gen.AddNewNode("ARTICLE", "t", "c", "", "", 1));
        }

        [Fact]
        public void CreatingOnAnEmptyTreeMakesRootOneAtTheOriginThenPlacesFreeNodesAround()
        {
            scene.LoadDefault();
            GameUIHub ui = scene.Core.gameUIHub;
            ui.RemoveAllTrigger();
            ui.RemoveAllTrigger();
            ui.ResetTrigger();
            Assert.Empty(scene.Core.treeData.nodeInfoList);
            NodeEditCreateHub panel = scene.Core.nodeEditCreateHub;
            panel.nodeTypeDropdown.value = 0;
            var title = panel.articleCreateHub.articlePanel.transform.Find("ArticleTitle").GetComponent<TMP_InputField>();
            title.text = "First";
            // The first node created on the empty tree becomes root 1 at the origin.
            ui.CreateButtonTrigger();
            Assert.Equal(1, scene.Core.treeData.rootNodeId);
            Assert.True(scene.Node(1).isRootNode);
            Assert.Equal(Vector3.zero, scene.Node(1).transform.position);
            // The next six nodes, ids 2 to 7, stay unlinked and are placed 6 to 12 units from the
            // vertical axis and within 4 of height zero; the 0.01 margins absorb float error.
            for (int id = 2; id <= 7; id++)
            {
                ui.CreateButtonTrigger();
                Vector3 free = scene.Node(id).transform.position;
                Assert.Equal(-1, scene.Node(id).parent_id);
                Assert.InRange(new Vector3(free.x, 0f, free.z).magnitude, 5.99f, 12.01f);
                Assert.InRange(free.y, -4f, 4f);
            }
        }

        [Fact]
        public void AddingFromALinkedNodeLinksTheNewNodeNearAndFromAnUnlinkedOneLeavesItFree()
        {
            scene.LoadDefault();
            // Node 4 keeps its link to the root and 5 loses its link, so one click comes from a
            // linked node and one from an unlinked node.
            Gen.RemovePairRel(5);
            NodeEditCreateHub panel = scene.Core.nodeEditCreateHub;
            panel.ClosePanel();
            panel.nodeTypeDropdown.value = 0;
            foreach (int clicked in new[] { 4, 5 })
            {
                // Raising ADD_ICON_CLICK with the icon's metaNode set does what clicking that
                // node's add icon does.
                AddIcon icon = scene.Node(clicked).iconArr[0].GetComponent<AddIcon>();
                icon.metaNode = scene.Node(clicked);
                EventPool.Trigger("ADD_ICON_CLICK", icon);
                panel.articleCreateHub.articlePanel.transform.Find("ArticleTitle").GetComponent<TMP_InputField>().text = "New";
                scene.Core.gameUIHub.CreateButtonTrigger();
            }
            Vector3 near = scene.Node(6).transform.position, free = scene.Node(7).transform.position;
            // Node 6, created from 4, is linked to 4 and placed between 10 and 11 units high. Node
            // 7, created from the unlinked node 5, stays free within the same ±4 band as free
            // nodes.
            Assert.Equal(4, scene.Node(6).parent_id);
            Assert.InRange(near.y, 10f, 11f);
            Assert.Equal(-1, scene.Node(7).parent_id);
            Assert.InRange(free.y, -4f, 4f);
            // The panel is shared scene state, so it is closed again for later tests.
            panel.ClosePanel();
        }

        [Fact]
        public void CreatingAnImageWebpageOrVideoNodeWithoutALinkAddsNothing()
        {
            scene.LoadDefault();
            NodeEditCreateHub panel = scene.Core.nodeEditCreateHub;
            foreach (int type in new[] { 1, 2, 3 })
            {
                panel.nodeTypeDropdown.value = type;
                scene.Core.gameUIHub.CreateButtonTrigger();
                // The default tree's five nodes stay five for each of the three types.
                Assert.Equal(5, scene.Core.treeData.nodeInfoList.Count);
                Assert.Equal("Link should not be empty", panel.nullValueTip.text);
            }
            // The dropdown is put back to 0 because later tests take the panel as they find it.
            panel.nodeTypeDropdown.value = 0;
        }

        [Fact]
        public void ThePictureQueueGoesOnWhenTheNodeLoadingNowIsDeleted()
        {
            // The listener is started but never accepts, so a request to it connects and then gets
            // no answer.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                string hanging = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/slow.png";
                // Node 2's picture loads from the silent port and node 3's picture from a local
                // 6x3 PNG.
                scene.Load(Tree(Unit(1, "ARTICLE", "R") + Unit(2, "IMAGE", "Slow").Replace("<Image>", "<Image>" + hanging)
                    + Unit(3, "IMAGE", "Fast").Replace("<Image>", "<Image>" + scene.Png("fast.png", 6, 3)), "<Pair>1,2</Pair><Pair>1,3</Pair>", Pos(1, 0, 0)));
                Material picture = scene.Node(3).img.GetComponent<Renderer>().material;
                Texture icon = scene.Node(3).GetComponent<SimpleLoad>().imageIcon;
                // Node 2 is deleted while its load still hangs. Within 5 seconds node 3's material
                // must move off the placeholder icon texture, showing that the queue has moved on.
                Gen.RemoveNodeById(2, false, true);
                scene.RunUntil(() => picture.mainTexture != icon, 5f);
            }
            finally
            {
                silent.Stop();
            }
        }
    }

    [Collection(SceneCollection.Name)]
    public class StyleAndStatusRules
    {
        readonly SceneFixture scene;
        public StyleAndStatusRules(SceneFixture scene) { this.scene = scene; }

        [Fact]
        public void LineColourTakesOnlyAHashAndEightHexDigits()
        {
            scene.LoadDefault();
            StyleHub style = scene.Core.styleHub;
            style.SetLineColor("#12ab34CD");
            // "#12ab34CG" has a non-hex digit and "112ab34CD" lacks the hash, so both are ignored
            // and the earlier colour stays.
            foreach (string wrong in new[] { "#12ab34CG", "112ab34CD" }) style.SetLineColor(wrong);
            Assert.Equal("#12ab34CD", scene.Core.treeVisualData.curveConfig.lineColor);
            // The eight digits are read as red, green, blue and alpha bytes in that order.
            Assert.Equal(new Color32(0x12, 0xab, 0x34, 0xcd), (Color32)style.showColorImage.color);
        }

        [Fact]
        public void ArcTypesMapToTheDropdownAndUnknownOnesToLinear()
        {
            scene.LoadDefault();
            StyleHub style = scene.Core.styleHub;
            // The unknown "curly" falls back to dropdown index 2 and reads back as "linear" in
            // both the hub and the curve settings.
            foreach (var (type, index, shown) in new[] { ("near", 1, "near"), ("far", 0, "far"), ("linear", 2, "linear"), ("curly", 2, "linear") })
            {
                style.SetArcType(type);
                Assert.Equal(index, style.arcTypeDropdown.value);
                Assert.Equal(shown, style.GetArcType());
                Assert.Equal(shown, scene.Core.treeVisualData.curveConfig.curveType);
            }
        }

        [Fact]
        public void NodesAllAtOneDistanceFromTheCameraStayOpaque()
        {
            scene.Load(Tree(Unit(1, "ARTICLE", "R") + Unit(2, "ARTICLE", "A") + Unit(3, "ARTICLE", "B"), "<Pair>1,2</Pair><Pair>1,3</Pair>",
                Pos(1, 0, 0) + Pos(2, 0, 0) + Pos(3, 0, 0)));
            // All three nodes sit at one point, so each is equally far from the camera, and node 2
            // must still be opaque within 0.001.
            Assert.InRange(scene.Node(2).GetComponent<TreeNodeAlpha>().curAlphaValue, 0.999f, 1.001f);
        }

    }

    [Collection(SceneCollection.Name)]
    public class NetworkRules
    {
        readonly SceneFixture scene;
        public NetworkRules(SceneFixture scene) { this.scene = scene; }

        static string Field(string body, string name)
        {
            // The offset is 6 for name=", plus the name, plus 1 for the closing quote and 4 for
            // the blank line: for "width" the value starts 16 characters after the match.
            int at = body.IndexOf("name=\"" + name + "\"\r\n\r\n");
            return body.Substring(at + name.Length + 11).Split('\r')[0];
        }

        [Fact]
        public void UploadTakesOneMiBAndSizesPicturesTo300()
        {
            using (var server = new LocalServer("/up", Encoding.UTF8.GetBytes("{\"Code\":0,\"Message\":\"ok\",\"Data\":{\"url\":\"done\"}}")))
            {
                ServiceData service = scene.Core.uploadHub.serviceData;
                string path = service.servicePath;
                service.servicePath = server.Url + "/up";
                var image = scene.Core.nodeEditCreateHub.uploadImage;
                try
                {
                    // Only messages after this index count, so each picture waits for its own
                    // UPLOAD_PICTURE_SUCCESS.
                    int done = scene.Spy.Messages.Count;
                    // wide.png is 5x4 padded to 1048576 bytes (1 MiB), and tall.png is 4x5.
                    foreach (string picture in new[] { scene.Png("wide.png", 5, 4, 1048576), scene.Png("tall.png", 4, 5) })
                    {
                        scene.Core.uploadHub.UploadPictureTrigger(picture, image, image);
                        scene.RunUntil(() => scene.Spy.Messages.Skip(done).Contains("UPLOAD_PICTURE_SUCCESS"));
                        done = scene.Spy.Messages.Count;
                    }
                }
                finally
                {
                    service.servicePath = path;
                }
                string[] bodies = server.Requests.ToArray();
                // Two bodies show that the 1 MiB file was sent too. The longer side is scaled to
                // 300 with the ratio kept: 5:4 gives 300x240, and 4:5 gives 240x300.
                Assert.Equal(2, bodies.Length);
                Assert.Equal("300x240", Field(bodies[0], "width") + "x" + Field(bodies[0], "height"));
                Assert.Equal("240x300", Field(bodies[1], "width") + "x" + Field(bodies[1], "height"));
            }
        }

        [Fact]
        public void ExtractTimesOutOnlyWhenNoAnswerComesInTime()
        {
            DownloadHub download = scene.Core.downloadHub;
            float overTime = download.overTime;
            // overTime is cut to 1 second for the test and restored in finally.
            download.overTime = 1f;
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            using (var server = new LocalServer("/o", Encoding.UTF8.GetBytes("{\"title\":\"Answered\",\"thumbnail_url\":\"\",\"url\":\"u\"}")))
            {
                try
                {
                    int failures = scene.Spy.Count(GlobalEvent.GET_IMAGE_FAILURE);
                    download.GetTitleAndImageTrigger(server.Url + "/o");
                    scene.RunUntil(() => scene.Core.nodeEditCreateHub.webpageCreateHub.webpageTitleText.text == "Answered");
                    // Running 1.5 seconds past an answered request checks that no late time-out
                    // failure follows it.
                    scene.Frames(1.5f);
                    Assert.Equal(failures, scene.Spy.Count(GlobalEvent.GET_IMAGE_FAILURE));
                    download.GetTitleAndImageTrigger("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/o");
                    // The silent listener never answers, so within the same 1.5 seconds exactly
                    // one failure is added.
                    scene.Frames(1.5f);
                    Assert.Equal(failures + 1, scene.Spy.Count(GlobalEvent.GET_IMAGE_FAILURE));
                }
                finally
                {
                    download.overTime = overTime;
                    silent.Stop();
                }
            }
        }

        [Fact]
        public void VersionXmlNeedsEveryElementANonZeroIdAndANameAndOnlyANewerIdShowsTheTip()
        {
            DownloadHub download = scene.Core.downloadHub;
            GameObject tip = scene.Core.versionDataHub.updateTip;
            string Xml(string id, string name)
            {
                return "<Config><VersionId>" + id + "</VersionId><VersionName>" + name + "</VersionName><DownloadLink><EN>e</EN><SC>s</SC></DownloadLink>"
                    + "<Desc><EN>e</EN><SC>s</SC></Desc><EmbedlyAPI>K2</EmbedlyAPI></Config>";
            }
            int posted = scene.Spy.Count(GlobalEvent.GET_VERSION_DATA_OVER);
            // Id 0, and an empty name, each make the whole file rejected, so no
            // GET_VERSION_DATA_OVER is posted for either.
            download.DownloadWebConfig(Xml("0", "v0"));
            download.DownloadWebConfig(Xml("2", ""));
            Assert.Equal(posted, scene.Spy.Count(GlobalEvent.GET_VERSION_DATA_OVER));
            download.DownloadWebConfig(Xml("1", "v1"));
            // An older dotted version under a comma-decimal culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // The dotted "0.5" is parsed under a comma-decimal culture. Neither 1 nor 0.5 shows
            // the tip, while 2 does.
            try { download.DownloadWebConfig(Xml("0.5", "v0.5")); }
            finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
            Assert.False(tip.activeSelf);
            download.DownloadWebConfig(Xml("2", "v2"));
            Assert.True(tip.activeSelf);
            // The EmbedlyAPI element's text becomes the service key.
            Assert.Equal("K2", download.serviceData.EMBEDED_KEY);
            // The tip is hidden again for later tests sharing the scene.
            tip.SetActive(false);
        }
    }
}
