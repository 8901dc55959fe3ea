// The `demo` scene: the demo components, built in code as their Unity scene would hold them.
using System.Collections.Generic;
using AlriZo;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VolumetricLines;
using static ZenTree.Host.SceneParts;

namespace ZenTree.Host
{
    /// <summary>
    /// Builds the objects for the "demo" entry of Program's scene table, setting every component's
    /// references and tuning values by hand.
    /// </summary>
    public static class DemoScene
    {
        public static void Build()
        {
            // The platform's two cameras: PlatformChoose keeps the one for this platform.
            PlatformChoose platform = new GameObject("Platform").AddComponent<PlatformChoose>();
            GameObject cam = MainCamera();
            // The Platform object sits at the origin, so the world position set on the next line
            // is also the camera's local position under it.
            cam.transform.SetParent(platform.transform, false);
            cam.transform.position = new Vector3(0f, 3f, -25f);
            GameObject mobileCam = new GameObject("Mobile Camera");
            mobileCam.AddComponent<Camera>();
            mobileCam.transform.SetParent(platform.transform, false);
            platform.mobileCamera = mobileCam;
            // Both cameras are handed to PlatformChoose, and `Camera.main` still resolves to this
            // one because MainCamera tags it "MainCamera".
            platform.standCamera = cam;

            // D1: a random tree of nodes with floating anchors and curves; link curves on the node edges.
            GameObject nodePrefab = Node("Node", Vector3.zero);
            nodePrefab.AddComponent<PingPongMove>();
            // GetComponent finds a MetaNode here because Node adds one through SceneParts.Meta.
            nodePrefab.GetComponent<MetaNode>().linkedNodeIdList = new List<int> { 0 };
            GameObject anchorPrefab = Primitive("Anchor", PrimitiveType.Sphere, null, Vector3.zero, Vector3.one * 0.2f);
            anchorPrefab.AddComponent<PingPongMove>();
            GameObject curvePrefab = new GameObject("Curve");
            VolumetricLineStripBehavior strip = curvePrefab.AddComponent<VolumetricLineStripBehavior>();
            strip.LineColor = Color.cyan;
            strip.LineWidth = 0.5f;
            // The three templates are marked only once they are fully built, and they are the same
            // objects that the creator and the curve config reference below.
            EngineLoop.MarkPrefab(nodePrefab);
            EngineLoop.MarkPrefab(anchorPrefab);
            EngineLoop.MarkPrefab(curvePrefab);
            NodesCreator creator = new GameObject("NodesCreator").AddComponent<NodesCreator>();
            // The creator is set to 8 nodes, with 3-unit layer height, 4-unit layer range and
            // 2-unit anchor height, each paired with a random range vector.
            creator.nodeLen = 8;
            creator.metaNode = nodePrefab;
            creator.metaCurveAnchorNode = anchorPrefab;
            creator.metaCurve = curvePrefab;
            creator.layerHeight = 3f;
            creator.layerRange = 4f;
            creator.anchorHeight = 2f;
            creator.layerHeightRndRangeVector = new Vector2(0.8f, 1.2f);
            creator.layerRangeRndRangeVector = new Vector2(0.8f, 1.2f);
            creator.curveAnchorRndRangeVector = new Vector2(0.5f, 1f);
            creator.gizmosCurveLen = 20;
            CurveConfig curveConfig = new GameObject("CurveConfig").AddComponent<CurveConfig>();
            // CurveConfig and the creator hold the same curve template, so a change to curvePrefab
            // affects both.
            curveConfig.metaCurve = curvePrefab;
            curveConfig.curveNodeLen = 20;
            curveConfig.lineRadius = 0.3f;
            // The colour is given as a hex string, not as a Color value.
            curveConfig.lineColor = "#FFFFFFFF";
            curveConfig.curveType = "far";
            LinkNodePosMag linkMag = new GameObject("LinkNodePosMag").AddComponent<LinkNodePosMag>();
            // LinkNodePosMag is given both the node creator and the curve config, the two objects
            // built just above.
            linkMag.nodeMag = creator;
            linkMag.curveConfig = curveConfig;

            // D2: movers, scatter, timed destroy, grid waves, the icon panel, and a lone node.
            new GameObject("Mover").AddComponent<MoveDemo>().transform.position = new Vector3(-15f, 0f, 0f);
            new GameObject("Shot").AddComponent<ShotBehavior>().transform.position = new Vector3(-10f, 0f, 0f);
            GameObject p0Prefab = Primitive("P0", PrimitiveType.Sphere, null, Vector3.zero, Vector3.one * 0.5f);
            EngineLoop.MarkPrefab(p0Prefab);
            P0Scatter scatter = new GameObject("P0Scatter").AddComponent<P0Scatter>();
            scatter.p0Prefab = p0Prefab;
            // The scatter gets the 0.5-unit sphere template, 6 nodes and a generation radius range
            // of 3 to 6.
            scatter.genRadiusRange = new Vector2(3f, 6f);
            scatter.genNodeNum = 6;
            new GameObject("Temp").AddComponent<LeanDestroy>().Seconds = 1f;
            // The grid plane sits at y = -5, and the Wave button below adds a wave at this same
            // position.
            GridEffect grid = Primitive("Grid", PrimitiveType.Plane, null, new Vector3(0f, -5f, 0f), Vector3.one).AddComponent<GridEffect>();
            // This lone node at x = 15 is the one the Fit and Fade buttons act on.
            GameObject demoNode = Node("DemoNode", new Vector3(15f, 0f, 0f));

            // D3: HubPool raises its event, GameObjectPool listens (D opts out, A opts in).
            new GameObject("HubPool").AddComponent<HubPool>().id = 1;
            new GameObject("GameObjectPool").AddComponent<GameObjectPool>();

            // D4: rays facing boxes, far below the rest.
            Primitive("Box", PrimitiveType.Cube, null, new Vector3(0f, -50f, 5f), Vector3.one);
            new GameObject("RayCaster").AddComponent<DrawRay>().transform.position = new Vector3(0f, -50f, 0f);
            Primitive("LayerBox", PrimitiveType.Cube, null, new Vector3(10f, -50f, 8f), Vector3.one).layer = 9;
            new GameObject("DirectCaster").AddComponent<DirectCast>().transform.position = new Vector3(10f, -50f, 0f);

            // D6: config, screen shot, sprite mesh, line settings, the dialog.
            new GameObject("ConfigReader").AddComponent<ConfigXmlsReader>();
            CamScreenShot shot = new GameObject("ScreenShot").AddComponent<CamScreenShot>();
            // The rect starts at 0.25 on each axis with a size of 0.5, so it covers 0.25 to 0.75
            // horizontally and vertically.
            shot.rangeRatio = new Rect(0.25f, 0.25f, 0.5f, 0.5f);
            FCP_SpriteMeshEditor spriteEditor = new GameObject("SpriteMesh").AddComponent<FCP_SpriteMeshEditor>();
            spriteEditor.x = 3;
            spriteEditor.y = 3;
            // The sprite uses the whole 4×4 texture with a centred pivot, and the editor is set to
            // 3 by 3.
            spriteEditor.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
            new GameObject("LineSettings").AddComponent<VolumetricLineSettings>();
            new GameObject("Dialog").AddComponent<DialogTest>();

            // The UI: D2's buttons, D5's LEDs, picture rows and images, D6's XML text.
            Transform canvas = UI("Canvas", null).transform;
            PanelIconMag iconPanel = UI("IconPanel", canvas).AddComponent<PanelIconMag>();
            iconPanel.iconArr = new GameObject[3];
            // The loop creates Icon1, Icon2 and Icon3, naming each with i + 1 and giving each an
            // Image.
            for (int i = 0; i < 3; i++)
            {
                iconPanel.iconArr[i] = UI("Icon" + (i + 1), iconPanel.transform);
                iconPanel.iconArr[i].AddComponent<Image>();
            }
            AddButton("OpenIcons", canvas, iconPanel.OpenAll);
            AddButton("CloseIcons", canvas, iconPanel.CloseAll);
            // The lambda reads grid.transform.position on each click, so the wave follows the grid
            // if it has moved.
            AddButton("Wave", canvas, () => grid.AddWave(grid.transform.position));
            AddButton("Fit", canvas, demoNode.GetComponent<MetaNode>().DelayCalSize);
            AddButton("Fade", canvas, () => demoNode.GetComponent<TreeNodeAlpha>().ChgUnitAlpha(0.5f, 0.5f, 0.5f));
            AddButton("TakeShot", canvas, shot.TriggerPhotoTake);
            for (int i = 1; i <= 3; i++)
            {
                // A null action means AddButton adds no listener, and each LED's index (1 to 3)
                // matches the digit in its name.
                AddButton("Led" + i, canvas, null).AddComponent<LedTrigger>().index = i;
            }

            // The item template has no parent, so it stays outside the canvas, and its RawImage is
            // a child of it.
            GameObject item = UI("Item", null);
            UI("RawImage", item.transform).AddComponent<RawImage>();
            EngineLoop.MarkPrefab(item);
            GameObject loading = UI("Loading", canvas);
            picloadtst rows = loading.AddComponent<picloadtst>();
            // The Image is on the same "Loading" object as picloadtst, and rows are parented to
            // the separate "Rows" object.
            rows.image = loading.AddComponent<Image>();
            rows.itm = item;
            rows.parent = UI("Rows", canvas).transform;

            ImageTest imageTest = UI("ImageTest", canvas).AddComponent<ImageTest>();
            imageTest.rawImage1 = UI("Image1", canvas).AddComponent<RawImage>();
            imageTest.rawImage2 = UI("Image2", canvas).AddComponent<RawImage>();
            UI("VideoTest", canvas).AddComponent<VideoImageExtractTest>().rawImage = UI("VideoImage", canvas).AddComponent<RawImage>();
            Text xmlText = UI("XmlText", canvas).AddComponent<Text>();
            // The XML test writes its output into the XmlText label created on the line above.
            UI("XmlTest", canvas).AddComponent<XMLModifyTest>().debugText = xmlText;
        }

        /// <summary>
        /// A node as the tree's node prefab holds it: a frame (with its edge anchors), a picture, a
        /// title, the five icons and their places.
        /// </summary>
        static GameObject Node(string name, Vector3 position)
        {
            // Builds a node as a root object at the given world position, and all of its parts are
            // children of it.
            GameObject node = new GameObject(name);
            node.transform.position = position;
            // The frame sits at z = 0.01, slightly farther from the -z camera than the picture and
            // title, and is scaled 3 by 1.89.
            GameObject frame = Primitive("Frame", PrimitiveType.Quad, node.transform, new Vector3(0f, 0f, 0.01f), new Vector3(3f, 1.89f, 1f));
            frame.AddComponent<AlignTheEdge>();
            GameObject img = Primitive("Img", PrimitiveType.Quad, node.transform, new Vector3(-1f, 0f, 0f), Vector3.one * 0.8f);
            GameObject text = new GameObject("Text");
            TextMeshPro tm = text.AddComponent<TextMeshPro>();
            // The title shows the object's own name, such as "Node" or "DemoNode".
            tm.text = name;
            text.transform.SetParent(node.transform, false);
            string[] icons = { "Visible", "Add", "Edit", "Del", "Link" };
            // The icons and places arrays are aligned by index: entry i names both btn[i] and its
            // "<name>Pos" transform placed at places[i].
            Vector3[] places = { new Vector3(-1.5f, 1f, 0f), new Vector3(2f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(0f, -1f, 0f), new Vector3(1f, -1f, 0f) };
            GameObject[] btn = new GameObject[5];
            Transform[] pos = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                // Every icon is created at the node's origin, and its intended place is kept
                // separately in pos[i] for AutoFitPosition.
                btn[i] = Primitive(icons[i], PrimitiveType.Quad, node.transform, Vector3.zero, Vector3.one * 0.5f);
                pos[i] = new GameObject(icons[i] + "Pos").transform;
                pos[i].SetParent(node.transform, false);
                pos[i].localPosition = places[i];
            }

            // Meta attaches the MetaNode and fills in its parts, and then the node type is set on
            // the returned component.
            Meta(node, frame, img, tm, btn).nodeType = "Article";
            node.AddComponent<CameraFacingBillboard>();
            Alpha(node, frame, tm, img);
            AutoFitPosition fit = node.AddComponent<AutoFitPosition>();
            fit.visibleBtn = btn[0];
            fit.addBtn = btn[1];
            fit.editBtn = btn[2];
            fit.delBtn = btn[3];
            fit.linkBtn = btn[4];
            fit.visiblePos = pos[0];
            fit.addPos = pos[1];
            fit.editPos = pos[2];
            fit.delPos = pos[3];
            fit.linkPos = pos[4];
            fit.image = img;
            fit.textMesh = text;
            fit.targetFrame = frame;
            // The range vectors and the three text Y offsets are AutoFitPosition's tuning values;
            // they stay as given and are not checked here.
            fit.textWidthRange = new Vector2(1f, 6f);
            fit.textPosRange = new Vector2(-1f, -2.5f);
            fit.textPosRangeWithImage = new Vector2(0f, -1f);
            fit.frameWidthRangeTextOnly = new Vector2(2f, 4f);
            fit.frameWidthRangeImageText = new Vector2(3f, 5f);
            fit.imagePosRange = new Vector2(-1f, -2f);
            fit.textOffsetYArr = new[] { 0.3f, 0f, -0.3f };
            return node;
        }

        /// <summary>
        /// Passing no label means Btn creates no Text child, and it returns the GameObject so
        /// callers can add components to it, as the LEDs do.
        /// </summary>
        static GameObject AddButton(string name, Transform parent, UnityAction onClick)
        {
            Button button = Btn(name, parent, null);
            if (onClick != null) button.onClick.AddListener(onClick);
            return button.gameObject;
        }
    }
}
