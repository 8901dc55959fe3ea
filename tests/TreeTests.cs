/*
 * Drives the tree editor end to end. Each test makes a fresh Start and may write tree files
 * (.evrivik XML built with Unit, Pos and Tree) or a config into its folder. It then runs a
 * newline-separated script of input commands and checks the printed output and any saved files. A
 * script line right after a button that opens a file dialog is the dialog's answer. A bare "show"
 * dumps the whole scene, so tests that take several dumps split the output on "Data pos=" to get
 * one piece per dump. Ready, Png and the builders are internal so the server tests can reach them
 * through a static using.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ZenTree.Tests
{
    /// <summary>
    /// The tree editor, driven through the start as a user would. The default tree's nodes sit at
    /// known screen points (camera 30 units back, looking straight at them): the root (0,-4) at
    /// 960,322, "An Article" (-12,2) at 586,509, its child "A Picture" (-12,9) at 586,727, the
    /// video node (0,6) with its picture at 881,634, "A Web Page" (12,2) at 1334,509.
    /// </summary>
    public class TreeTests
    {
        // The start UI, then the game UI and the default tree with its curves.
        internal const string Ready = "wait 3\n";
        // An 8x4 PNG picture.
        internal static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAECAYAAACzzX7wAAAAEklEQVR4nGP4z8DwHx9moL0CAHD0P8F+ACg+AAAAAElFTkSuQmCC");

        /// <summary>
        /// Builds one &lt;Unit&gt; element of a tree file. The date and Image elements are always
        /// empty, and title, url and content go in verbatim, so callers pass plain text with no
        /// XML-special characters. viewable defaults to 1; T11 passes 0 to make a node that
        /// clicking does not open.
        /// </summary>
        internal static string Unit(int id, string type, string title, string url = "", int viewable = 1, string content = "")
        {
            // The id and viewable ints are turned into text by concatenation, so Unit(6,
            // "ARTICLE", "Tag", viewable: 0) yields id="6" and viewable="0".
            return "<Unit id=\"" + id + "\" type=\"" + type + "\" date=\"\" viewable=\"" + viewable + "\"><Title>" + title
                + "</Title><Content>" + content + "</Content><Image></Image><Url>" + url + "</Url></Unit>";
        }

        /// <summary>
        /// Builds the &lt;Positions&gt; entry that places a unit; z is always 0, so every built
        /// tree lies in one plane facing the camera.
        /// </summary>
        internal static string Pos(int id, double x, double y)
        {
            // x and y use double's default text, so Pos(2, 5, 4) writes x="5" y="4", the form T04
            // looks for in the saved file, and -18.2 stays -18.2.
            return "<Unit id=\"" + id + "\" x=\"" + x + "\" y=\"" + y + "\" z=\"0\" />";
        }

        /// <summary>
        /// Wraps units, pairs and positions into a whole tree file. RootId is fixed at 1, so the
        /// first unit passed must have id 1. Each pair is written as
        /// &lt;Pair&gt;parent,child&lt;/Pair&gt;. The style is fixed (layer range 8, height 4, line
        /// radius 0.2, red line, near curve, 30 curve points), and T04 and T12 check these values
        /// after a save.
        /// </summary>
        internal static string Tree(string units, string pairs, string positions, string camera = "<Distance>30</Distance><OffsetY>3</OffsetY>", string environment = "")
        {
            // When camera is left at its default (distance 30, offset 3), the camera lands at (0,
            // 3, -30), the position T01 and T10 expect; an empty environment leaves skybox and
            // theme unset.
            return "<Config><AllUnits>" + units + "</AllUnits><RootId>1</RootId><NodeRelations>" + pairs + "</NodeRelations><Positions>"
                + positions + "</Positions><ExtraUnitInfo /><Members /><TreeStyle><LayerRange>8</LayerRange><LayerHeight>4</LayerHeight>"
                + "<LineRadius>0.2</LineRadius><LineColor>#FF0000FF</LineColor><CurveType>near</CurveType><CurveNodeNum>30</CurveNodeNum></TreeStyle>"
                + "<TreeNodeStyle><WindowColor>#FFFFFFFF</WindowColor><FontColor>#000000FF</FontColor></TreeNodeStyle><CameraConfig>" + camera
                + "</CameraConfig><VisualEnvironment>" + environment + "</VisualEnvironment></Config>";
        }

        // Two nodes, with camera, skybox and theme values of their own.
        static readonly string SecondTree = Tree(Unit(1, "ARTICLE", "Second Root", content: "c") + Unit(2, "ARTICLE", "Leaf", content: "d"),
            "<Pair>1,2</Pair>", Pos(1, 0, 0) + Pos(2, 5, 4),
            "<Distance>20</Distance><OffsetY>1</OffsetY><DegreeX>10</DegreeX><DegreeY>5</DegreeY>",
            "<SkyboxId>2</SkyboxId><ThemeId>1</ThemeId>");

        /// <summary>
        /// The script samples twice: at 0.4 s, before the switch, only the start UI is active;
        /// after Ready's 3 s, only the game UI is active.
        /// </summary>
        [Fact]
        public void T01_StartShowsTheStartUIThenTheDefaultTree()
        {
            var start = new Start();
            // The start UI alone for half a second, then the game UI.
            string output = start.Run("tree", "wait 0.4\nshow StartUI\nshow GameUI\n" + Ready + "show StartUI\nshow\n");
            Assert.Contains("StartUI pos=", output);
            Assert.Contains("Error: show GameUI: no active object", output);
            Assert.Contains("Error: show StartUI: no active object", output);
            // The default tree has five nodes and five curves.
            Assert.Equal(5, Start.CountOf(output, "MetaNode(Clone) pos="));
            Assert.Contains("Title pos=(-10.8, 9.6, -0.0) text=\"A Picture\"", output);
            // Link icons start hidden and get shown only on a right-click, which T08 and T09 use.
            Assert.Contains("Icon_Link (inactive) pos=(2.7, -6.3, 0.0) renderer=off", output);
            Assert.Equal(5, Start.CountOf(output, "MetaCurve(Clone) pos="));
            // -0.0 is printed for a zero that carries a negative sign, so the expected text must
            // match it exactly.
            Assert.Contains("Main Camera pos=(-0.0, 3.0, -30.0)", output);
            Assert.Contains("ThemeDropdown pos=(0.0, 0.0, 0.0) sprite=none color=RGBA(1.000, 1.000, 1.000, 1.000) selected=0 caption=\"White\"", output);
        }

        /// <summary>
        /// LoadTreeField takes a file name under Assets/StreamingAssets without its extension. The
        /// first click comes with an empty field, and the two clicks after typing "Second" come
        /// back to back. So one load is refused with "too much freq load", and only two "Game
        /// Ready:" lines appear: the default tree and Second.
        /// </summary>
        [Fact]
        public void T02_LoadATreeById()
        {
            var start = new Start();
            start.Write("Assets/StreamingAssets/Second.evrivik", SecondTree);
            string output = start.Run("tree", Ready + "click LoadTreeButton\ntype LoadTreeField Second\nclick LoadTreeButton\nclick LoadTreeButton\nwait 1.5\nshow\n");
            Assert.Contains("too much freq load", output);
            Assert.Equal(2, Start.CountOf(output, "Game Ready:"));
            Assert.Equal(2, Start.CountOf(output, "MetaNode(Clone) pos="));
            Assert.Contains("text=\"Second Root\"", output);
            // The default root's title must be gone, so the loaded tree replaced the old one
            // rather than being added to it.
            Assert.DoesNotContain("text=\"Knowledge Tree\"", output);
        }

        /// <summary>
        /// The line after OpenFileButton answers the dialog with an absolute path.
        /// </summary>
        [Fact]
        public void T03_OpenATreeFile()
        {
            var start = new Start();
            start.Write("second.evrivik", SecondTree);
            string output = start.Run("tree", Ready + "click OpenFileButton\n" + start.PathOf("second.evrivik") + "\nwait 1\nshow\n");
            Assert.Equal(2, Start.CountOf(output, "MetaNode(Clone) pos="));
            Assert.Contains("MetaNode(Clone) pos=(5.0, 4.0, 0.0)", output);
            Assert.Contains("text=\"Leaf\"", output);
            // The expected camera fits SecondTree's distance 20, offset 1 and 10/5 degree turns.
            // 20·sin10° ≈ 3.5 gives x, 1 + 20·sin5° ≈ 2.7 gives y, and 20·cos10°·cos5° ≈ 19.6
            // gives z.
            Assert.Contains("Main Camera pos=(-3.5, 2.7, -19.6)", output);
        }

        /// <summary>
        /// Opens by a relative path, saves by typed name, reopens that save and saves it again
        /// through the dialog. The dialog is given "dialog" with no extension, yet dialog.evrivik
        /// is read back. The two saves must be byte-equal, and every camera, skybox, theme and
        /// curve value from SecondTree must survive.
        /// </summary>
        [Fact]
        public void T04_SaveByNameAndThroughTheDialogLoadsBackTheSameTree()
        {
            var start = new Start();
            start.Write("second.evrivik", SecondTree);
            start.Run("tree", Ready + "click OpenFileButton\nsecond.evrivik\nwait 1\ntype SaveTreeField named.evrivik\nclick SaveTreeButton\nwait 1.5\n"
                + "click OpenFileButton\nnamed.evrivik\nwait 1\nclick SaveFileButton\ndialog\n");
            string named = File.ReadAllText(start.PathOf("named.evrivik"));
            Assert.Equal(named, File.ReadAllText(start.PathOf("dialog.evrivik")));
            foreach (string part in new[] { "Second Root", "<Pair>1,2</Pair>", "x=\"5\" y=\"4\"", "<CurveType>near</CurveType>", "<Distance>20</Distance>", "<DegreeX>10</DegreeX>", "<SkyboxId>2</SkyboxId>", "<ThemeId>1</ThemeId>" })
            {
                Assert.Contains(part, named);
            }
        }

        /// <summary>
        /// The first CreateButton click has an empty title, so it must show the empty-title tip and
        /// create nothing. Each node type after that is chosen by its index in NodeTypeDropdown (0
        /// article, 1 image, 2 web page, 3 video). The default tree uses ids 1 to 5, so new ids run
        /// 6 to 9. The web page URL points at port 9 on the local machine, which nothing is
        /// expected to answer, yet the node is still created.
        /// </summary>
        [Fact]
        public void T05_CreateNodesOfEachTypeFromTheAddIcon()
        {
            var start = new Start();
            File.WriteAllBytes(start.PathOf("pic.png"), Png);
            File.WriteAllText(start.PathOf("clip.mp4"), "video");
            Directory.CreateDirectory(start.PathOf("home/Documents"));
            string output = start.Run("tree", Ready + "rclick Frame\nclick Icon_Add\nclick CreateButton\nshow NullValueTip\n"
                + "type ArticleTitle New Idea\ntype ArticleContent Some text\nclick CreateButton\n"
                + "select NodeTypeDropdown 1\ntype ImageTitle Red\ntype ImagePath pic.png\nwait 0.5\nshow ImagePicture\nclick CreateButton\n"
                + "select NodeTypeDropdown 2\ntype WebpageURL http://127.0.0.1:9/page\nclick CreateButton\n"
                + "select NodeTypeDropdown 3\ntype VideoTitle Clip\nclick VideoLoadButton\nclip.mp4\nwait 1.5\nclick CreateButton\n"
                + "wait 0.5\ntype SaveTreeField out.evrivik\nclick SaveTreeButton\n");
            Assert.Contains("text=\"Title should not be empty\"", output);
            Assert.Contains("ImagePicture pos=(0.0, 0.0, 0.0) texture=3x1", output);
            string saved = File.ReadAllText(start.PathOf("out.evrivik"));
            Assert.Contains("<Unit id=\"6\" type=\"ARTICLE\"", saved);
            Assert.Contains("<Unit id=\"7\" type=\"IMAGE\"", saved);
            Assert.Contains("<Url>pic.png</Url>", saved);
            Assert.Contains("<Unit id=\"8\" type=\"WEBPAGE\"", saved);
            Assert.Contains("<Unit id=\"9\" type=\"VIDEO\"", saved);
            // The pairs show that new nodes hang under node 1, the node whose Frame was
            // right-clicked.
            Assert.Contains("<Pair>1,6</Pair>", saved);
            Assert.Contains("<Pair>1,9</Pair>", saved);
        }

        /// <summary>
        /// The edit panel opens pre-filled with the node's current title, and the new title
        /// replaces the one on the node.
        /// </summary>
        [Fact]
        public void T06_EditANode()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "rclick Frame\nclick Icon_Edit\nshow ArticleTitle\ntype ArticleTitle Renamed Root\nclick EditButton\nshow MetaNode(Clone)/Title\n");
            Assert.Contains("input=\"Knowledge Tree\"", output);
            Assert.Contains("text=\"Renamed Root\"", output);
        }

        /// <summary>
        /// Icon_Del is clicked first on the root, which must survive. It is clicked again on "An
        /// Article" (selected by right-clicking 586,509), and then node 5 is deleted through the
        /// debug panel that key D opens. Five nodes less the two deleted leave three, with two
        /// curves.
        /// </summary>
        [Fact]
        public void T07_DeleteNodesButNotTheRoot()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "rclick Frame\nclick Icon_Del\nmouse 586 509\ndown 1\nup 1\nclick Icon_Del\n"
                + "key D\ntype DelNodeField 5\nclick DelNodeButton\nwait 0.5\nshow\n");
            Assert.Equal(3, Start.CountOf(output, "MetaNode(Clone) pos="));
            Assert.Contains("text=\"Knowledge Tree\"", output);
            Assert.DoesNotContain("text=\"An Article\"", output);
            Assert.DoesNotContain("text=\"A Web Page\"", output);
            Assert.Equal(2, Start.CountOf(output, "MetaCurve(Clone) pos="));
        }

        /// <summary>
        /// Relations of nodes 3 and 5 are cut through the debug panel first. A drag from A
        /// Picture's link icon is shown mid-way, with the mouse at 960,571, and released there over
        /// no node. A second drag ends on the root at 960,322 and links 1,3. The connect fields
        /// then link 1,5 by ids.
        /// </summary>
        [Fact]
        public void T08_LinkByDraggingFromTheLinkIconAndByIds()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "key D\ntype DelRelField 3\nclick DelRelButton\ntype DelRelField 5\nclick DelRelButton\n"
                + "mouse 586 727\ndown 1\nup 1\npoint Icon_Link\ndown 0\nmouse 960 571\nshow MetaCurve(Clone)\nup 0\nmouse 586 727\ndown 1\nup 1\ndrag Icon_Link 960 322\n"
                + "type ConnectField1 1\ntype ConnectField2 5\nclick ConnectButton\ntype SaveTreeField out.evrivik\nclick SaveTreeButton\n");
            // The line's mouse end sits under the mouse at the tree's depth: (0, 4, 0) is at 960,571.
            float[] end = Regex.Match(output, "line=\\d+ \\(([^)]*)\\)->").Groups[1].Value.Split(", ").Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Assert.InRange(end[0], -2f, 2f);
            Assert.InRange(end[1], 2f, 6f);
            // z gets a wide band because only the screen position is fixed, while the x and y
            // bands of ±2 around (0, 4) allow for the curve's sampling.
            Assert.InRange(end[2], -5f, 5f);
            // Exactly one "Meta Node:1" line shows that only the drop on the root logged a target;
            // the first release over empty space logged none.
            Assert.Equal(1, Start.CountOf(output, "Meta Node:1"));
            string saved = File.ReadAllText(start.PathOf("out.evrivik"));
            Assert.Contains("<Pair>1,3</Pair>", saved);
            Assert.Contains("<Pair>1,5</Pair>", saved);
            Assert.DoesNotContain("<Pair>2,3</Pair>", saved);
        }

        /// <summary>
        /// Clicking Icon_Link on a right-clicked node that already has a parent cuts that link, and
        /// node 5's link is cut by id. Two of the four default pairs are left; each saved
        /// &lt;Pair&gt; is counted.
        /// </summary>
        [Fact]
        public void T09_UnlinkByTheLinkIconAndById()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "mouse 586 509\ndown 1\nup 1\nclick Icon_Link\nkey D\ntype DelRelField 5\nclick DelRelButton\nwait 0.5\n"
                + "type SaveTreeField out.evrivik\nclick SaveTreeButton\nshow\n");
            Assert.Equal(3, Start.CountOf(output, "MetaCurve(Clone) pos="));
            string saved = File.ReadAllText(start.PathOf("out.evrivik"));
            Assert.Equal(2, Start.CountOf(saved, "<Pair>"));
            Assert.Contains("<Pair>2,3</Pair>", saved);
            Assert.Contains("<Pair>1,4</Pair>", saved);
        }

        /// <summary>
        /// The first split piece is everything before the first dump, so shows[1] to shows[3] are
        /// the three dumps. The reset clicked while the About panel is open does nothing, so
        /// shows[1] still has five nodes, with the camera moved by the held arrow. After the About
        /// panel is closed, reset leaves a lone "root node" with the camera back at its default.
        /// Clean then removes every node.
        /// </summary>
        [Fact]
        public void T10_ResetToALoneRootAndClean()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "hold UpArrow 0.2\nclick AboutButton\nclick ResetButton\nclick AboutCloseButton\nwait 0.5\nshow\n"
                + "click ResetButton\nwait 1\nshow\nclick CleanTreeButton\nwait 0.2\nshow\n");
            string[] shows = output.Split("Data pos=");
            Assert.Equal(5, Start.CountOf(shows[1], "MetaNode(Clone) pos="));
            Assert.DoesNotContain("Main Camera pos=(-0.0, 3.0, -30.0)", shows[1]);
            Assert.Equal(1, Start.CountOf(shows[2], "MetaNode(Clone) pos="));
            Assert.Contains("text=\"root node\"", shows[2]);
            Assert.Contains("Main Camera pos=(-0.0, 3.0, -30.0)", shows[2]);
            Assert.Equal(0, Start.CountOf(shows[3], "MetaNode(Clone) pos="));
        }

        [Fact]
        public void T11_ViewEachKindOfNode()
        {
            // At the default 30-unit depth a unit spans about 31.2 pixels: 960 - 623 = 337 for x
            // -20. Camera offset 3 puts y 3 on the screen's middle row, 540. Node 6, ten units
            // lower, is clicked at 540 - 312 = 228.
            var start = new Start();
            // Short titles keep each picture 1.8 left of its node: the pictures sit at x -20, -10,
            // 0, 10 and 20, on screen at 337, 648, 960, 1272 and 1584 (y 540).
            start.Write("Assets/StreamingAssets/3ZenTree.evrivik", Tree(Unit(1, "ARTICLE", "Root", content: "Hello text") + Unit(2, "IMAGE", "Pic", "pic.png")
                + Unit(3, "VIDEO", "Clip", "clip.mp4") + Unit(4, "WEBPAGE", "Web", "http://127.0.0.1:9/page")
                + Unit(5, "WEBPAGE", "Tube", "https://www.youtube.com/watch?v=x") + Unit(6, "ARTICLE", "Tag", viewable: 0, content: "hidden"),
                "", Pos(1, -18.2, 3) + Pos(2, -8.2, 3) + Pos(3, 1.8, 3) + Pos(4, 11.8, 3) + Pos(5, 21.8, 3) + Pos(6, 1.8, -7)));
            File.WriteAllBytes(start.PathOf("pic.png"), Png);
            File.WriteAllText(start.PathOf("clip.mp4"), "video");
            // Clicking a picture opens that node's kind of view. The page on port 9 opens the
            // in-app browser, whose spinner is off. The other web page goes out through
            // Application.OpenURL instead. The node with viewable 0 opens nothing, so neither the
            // pages panel nor the browser is active at the end.
            string output = start.Run("tree", Ready + "mouse 337 540\ndown 0\nup 0\nshow DetailArticle\nclick DetailArticleClose\n"
                + "mouse 648 540\ndown 0\nup 0\nwait 1\nshow DetailImage\nclick DetailImageClose\n"
                + "mouse 960 540\ndown 0\nup 0\nwait 1\nshow DetailVideo\nclick DetailVideoClose\n"
                + "mouse 1272 540\ndown 0\nup 0\nwait 0.5\nshow BrowserPanel\nclick CloseBrowserButton\n"
                + "mouse 1584 540\ndown 0\nup 0\nmouse 960 228\ndown 0\nup 0\nshow DetailPages\nshow BrowserPanel\n");
            Assert.Contains("DetailArticleContent pos=(0.0, 0.0, 0.0) input=\"Hello text\"", output);
            Assert.Contains("DetailPicture pos=(0.0, 0.0, 0.0) texture=8x4", output);
            Assert.Contains("DetailVideo pos=(0.0, 0.0, 0.0) texture=none playing=True", output);
            Assert.Contains("  VideoSlider pos=", output);
            Assert.Contains("BrowserLoading (inactive)", output);
            Assert.Contains("Application.OpenURL https://www.youtube.com/watch?v=x", output);
            Assert.Contains("Error: show DetailPages: no active object", output);
            Assert.Contains("Error: show BrowserPanel: no active object", output);
        }

        /// <summary>
        /// The first colour typed has six hex digits, and only the later eight-digit one is
        /// expected in the saved file and the swatch. ArcTypeDropdown index 2 is saved as "linear",
        /// and ThemeDropdown 1 recolours the frames; its caption is matched exactly as the dropdown
        /// shows it.
        /// </summary>
        [Fact]
        public void T12_StylePanelChangesTheTreeAndTheTheme()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "click StyleButton\nslide LayerRangeSlider 12\nslide LayerHeightSlider 6\nslide LineRadiusSlider 0.3\n"
                + "slide CurveNodeSlider 40\nselect ArcTypeDropdown 2\nselect ThemeDropdown 1\ntype LineColorField #FF0000\ntype LineColorField #00FF00FF\n"
                + "show StylePanel\nclick StyleCloseButton\nshow MetaNode(Clone)/Frame\ntype SaveTreeField s.evrivik\nclick SaveTreeButton\n");
            Assert.Contains("ShowColorImage pos=(0.0, 0.0, 0.0) sprite=none color=RGBA(0.000, 1.000, 0.000, 1.000)", output);
            Assert.Contains("ThemeDropdown pos=(0.0, 0.0, 0.0) sprite=none color=RGBA(0.106, 0.165, 0.255, 1.000) selected=1 caption=\"Drak Blue\"", output);
            Assert.Contains("Frame pos=(0.0, -4.0, 0.0) renderer=on color=RGBA(0.106, 0.165, 0.255, 1.000)", output);
            string saved = File.ReadAllText(start.PathOf("s.evrivik"));
            foreach (string part in new[] { "<LayerRange>12</LayerRange>", "<LayerHeight>6</LayerHeight>", "<LineRadius>0.3</LineRadius>", "<LineColor>#00FF00FF</LineColor>", "<CurveType>linear</CurveType>", "<CurveNodeNum>40</CurveNodeNum>", "<ThemeId>1</ThemeId>" })
            {
                Assert.Contains(part, saved);
            }
        }

        /// <summary>
        /// After the switch, the add icon's tip and the About panel use the Chinese texts, with the
        /// English About content inactive. A second switch brings the English tips back.
        /// </summary>
        [Fact]
        public void T13_LanguageButtonSwitchesTextsTooltipsAndAbout()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "click LanguageButton\nrclick Frame\npoint Icon_Add\nshow TipText\nclick AboutButton\nshow AboutPanel\nshow LanguageButton\n"
                + "click AboutCloseButton\nclick LanguageButton\npoint Icon_Edit\nshow TipText\n");
            Assert.Contains("text=\"创建新节点\"", output);
            Assert.Contains("AboutContentEN (inactive)", output);
            Assert.Contains("AboutLink pos=(0.0, 0.0, 0.0) text=\"CN.NODEGROVE.EXAMPLE\"", output);
            Assert.Contains("LanguageButton pos=(0.0, 0.0, 0.0) sprite=5x5", output);
            Assert.Contains("TipText pos=(960.0, 392.4, 30.0) text=\"Edit Node\"", output);
        }

        /// <summary>
        /// The seven playing states, in dump order, are: at start, after the music button turns it
        /// off, after it turns it back on, with the video open, after the video closes, with the
        /// browser open and after the browser closes. So opening a video or a page pauses the
        /// music, and closing it plays the music again.
        /// </summary>
        [Fact]
        public void T14_MusicButtonAndVideoPauseTheMusic()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "show BackgroundMusic\nclick BackgroundMusicButton\nshow BackgroundMusic\nshow BackgroundMusicButton\n"
                + "click BackgroundMusicButton\nshow BackgroundMusic\nmouse 881 634\ndown 0\nup 0\nshow BackgroundMusic\nclick DetailVideoClose\nshow BackgroundMusic\n"
                // then the web page (its picture at 1231,509): the music pauses and plays again.
                + "mouse 1231 509\ndown 0\nup 0\nshow BackgroundMusic\nclick CloseBrowserButton\nshow BackgroundMusic\n");
            string[] states = Regex.Matches(output, "BackgroundMusic pos=\\([^)]*\\) playing=(\\w+)").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "True", "False", "True", "False", "True", "False", "True" }, states);
            Assert.Contains("BackgroundMusicButton pos=(0.0, 0.0, 0.0) sprite=2x2", output);
        }

        /// <summary>
        /// Closing the About panel hides it. The exit panel closes through Return, and again when
        /// an Icon_Add click under it closes the other panels, giving two misses. Quit removes the
        /// whole Canvas, so that last dump finds nothing.
        /// </summary>
        [Fact]
        public void T15_AboutAndExitPanels()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "click AboutButton\nshow AboutLink\nclick AboutCloseButton\nshow AboutPanel\nclick ExitButton\nshow ExitTip\n"
                + "click ReturnButton\nshow ExitPanel\nrclick Frame\nclick ExitButton\nclick Icon_Add\nshow ExitPanel\n"
                + "click ExitButton\nclick QuitButton\nshow Canvas\n");
            Assert.Contains("AboutLink pos=", output);
            Assert.Contains("Error: show AboutPanel: no active object", output);
            Assert.Contains("ExitTip pos=(0.0, 0.0, 0.0) text=\"Quit PELREFEN\"", output);
            // Closed by Return, and by the other panels' closing when a node's add icon is clicked under it.
            Assert.Equal(2, Start.CountOf(output, "Error: show ExitPanel: no active object"));
            Assert.DoesNotContain("Canvas pos=", output);
        }

        /// <summary>
        /// A short UpArrow press raises the camera from y 3 to 5. Holding the on-screen down arrow
        /// for half a second brings it back to 3. A left-drag turns the camera and a scroll zooms
        /// it, and the save keeps the turn as DegreeX 10 and DegreeY -5.
        /// </summary>
        [Fact]
        public void T16_CameraMovesTurnsZoomsAndIsSaved()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "key UpArrow\nwait 1\nshow Main Camera\npress DownArrowButton\nwait 0.5\nrelease DownArrowButton\nwait 1\nshow Main Camera\n"
                + "mouse 20 20\ndown 0\nmove 2 0\nmove 0 1\nup 0\nscroll 0.5\nwait 1.5\nshow Main Camera\nshow Hubs\ntype SaveTreeField c.evrivik\nclick SaveTreeButton\n");
            Assert.Contains("Main Camera pos=(-0.0, 5.0, -30.0)", output);
            Assert.Contains("Main Camera pos=(-0.0, 3.0, -30.0)", output);
            Assert.Contains("Main Camera pos=(-4.3, 0.8, -24.5)", output);
            // The nodes face the turned camera, and the curves' ends (the frames' edge anchors) turn with them.
            Assert.Contains("curve=(-0.0, -2.2, -0.1)->(12.0, 0.3, 0.2)", output);
            string saved = File.ReadAllText(start.PathOf("c.evrivik"));
            Assert.Contains("<DegreeX>10</DegreeX>", saved);
            Assert.Contains("<DegreeY>-5</DegreeY>", saved);
        }

        /// <summary>
        /// The root is dragged first and must stay at (0, -4). "An Article" is dragged 125 pixels
        /// right, about 4 units at 31.2 pixels per unit, so it and its child move from x -12 to -8.
        /// A scroll during the second drag pulls both toward the camera, to z -26, and the child
        /// keeps its 7-unit height above its parent.
        /// </summary>
        [Fact]
        public void T17_DragANodeWithItsClusterButNotTheRoot()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "point Frame\ndrag Frame 700 200\nmouse 586 509\ndown 0\nmouse 650 509\nmouse 711 509\nup 0\nwait 0.3\nshow\n"
                + "mouse 711 509\ndown 0\nscroll -0.1\nwait 0.1\nup 0\nshow\n");
            string[] shows = output.Split("Data pos=");
            Assert.Contains("MetaNode(Clone) pos=(0.0, -4.0, 0.0)", shows[1]);
            Assert.Contains("MetaNode(Clone) pos=(-8.0, 2.0, 0.0)", shows[1]);
            Assert.Contains("MetaNode(Clone) pos=(-8.0, 9.0, 0.0)", shows[1]);
            Assert.Contains("MetaNode(Clone) pos=(-1.1, 2.9, -26.0)", shows[2]);
            Assert.Contains("MetaNode(Clone) pos=(-1.1, 9.9, -26.0)", shows[2]);
        }

        /// <summary>
        /// Hovering highlights the frame. A right-click opens the icons, and pointing at the add
        /// icon puts the tip beside it. Moving away hides the tip at once, while the icons stay for
        /// at least half a second and are gone 2 s later.
        /// </summary>
        [Fact]
        public void T18_HoverOpensIconsShowsTipsAndClosesAfterAPause()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "mouse 586 509\nwait 0.3\nshow\ndown 1\nup 1\npoint Icon_Add\nshow TipPanel\nmouse 5 5\nwait 0.5\nshow TipPanel\nshow Icon_Add\nwait 2\nshow Icon_Add\n");
            Assert.Contains("Frame pos=(-12.0, 2.0, 0.0) renderer=on color=RGBA(1.000, 1.000, 1.000, 1.000)", output);
            Assert.Contains("TipPanel pos=(737.9, 508.8, 30.0)", output);
            // The tip is there without the version check (no server).
            Assert.Contains("TipText pos=(737.9, 508.8, 30.0) text=\"Create Sub Node\"", output);
            Assert.Contains("Error: show TipPanel: no active object", output);
            Assert.Contains("Icon_Add pos=(-7.1, 2.0, 0.0)", output);
            Assert.Contains("Error: show Icon_Add: no active object", output);
        }

        /// <summary>
        /// The edit panel builds a 128x72 thumbnail for the existing video, and picking the file
        /// again builds another. The thumbnail folder path is logged three times, since the edit
        /// asks twice. Exactly one scaled picture named after clip.mp4 is expected in
        /// VideoScaleImage.
        /// </summary>
        [Fact]
        public void T21_VideoThumbnailsFromEditAndPick()
        {
            var start = new Start();
            start.Write("Assets/StreamingAssets/3ZenTree.evrivik", Tree(Unit(1, "VIDEO", "Clip", "clip.mp4"), "", Pos(1, 0, -4)));
            File.WriteAllText(start.PathOf("clip.mp4"), "video");
            Directory.CreateDirectory(start.PathOf("home/Documents"));
            string output = start.Run("tree", Ready + "rclick Frame\nclick Icon_Edit\nwait 1.5\nshow VideoImage\nclick VideoLoadButton\nclip.mp4\nwait 1.5\nshow VideoImage\n");
            Assert.Equal(2, Start.CountOf(output, "VideoImage pos=(0.0, 0.0, 0.0) texture=128x72"));
            // The edit makes it twice (the type switch and the edit both ask), the pick once.
            Assert.Equal(3, Start.CountOf(output, start.PathOf("home/Documents/3ZenTree/img/")));
            Assert.NotEmpty(Directory.GetFiles(start.PathOf("home/Documents/3ZenTree/img"), "*.png"));
            Assert.Single(Directory.GetFiles(start.PathOf("VideoScaleImage"), "clip.mp4*.png"));
        }

        /// <summary>
        /// Starts hidden and is toggled by each D key press, so it is missing in two of the three
        /// dumps.
        /// </summary>
        [Fact]
        public void T23_DKeyTogglesTheDebugPanel()
        {
            var start = new Start();
            string output = start.Run("tree", Ready + "show DebugUI\nkey D\nshow DebugUI\nkey D\nshow DebugUI\n");
            Assert.Equal(2, Start.CountOf(output, "Error: show DebugUI: no active object"));
            Assert.Contains("DebugUI pos=", output);
        }

        /// <summary>
        /// Width, height and IsFull 1 from Assets/Xmls/config.xml set the screen, which is printed
        /// with the camera dump.
        /// </summary>
        [Fact]
        public void T24_ConfigSetsTheScreen()
        {
            var start = new Start();
            start.Write("Assets/Xmls/config.xml", "<Config><Width>800</Width><Height>600</Height><IsFull>1</IsFull></Config>");
            string output = start.Run("tree", "wait 0.5\nshow Main Camera\n");
            Assert.Contains("screen=800x600 full", output);
        }

        /// <summary>
        /// The camera dump at 0.5 s is printed before the analytics line, so the analytics start is
        /// delayed and has not happened by then.
        /// </summary>
        [Fact]
        public void T25_AnalyticsStartsASecondAfterStart()
        {
            var start = new Start();
            string output = start.Run("tree", "wait 0.5\nshow CameraTarget\nwait 1\n");
            Assert.True(output.IndexOf("CameraTarget pos=") < output.IndexOf("GameAnalytics initialized"));
        }
    }
}
