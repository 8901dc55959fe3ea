// The scenes that talk to the gallery server: `gallery` (AllItemController and AllItemHub), `upload`
// (UploadNewItemController and UploadNewItemHub) and `api` (GameManager and the probe scripts). The
// fixed addresses they call are the product server's; a run points them at the stand-in server with
// UNITY_HOSTS.
using UnityEngine;
using UnityEngine.UI;

namespace ZenTree.Host
{
    /// <summary>Small UI builders shared by the server scenes.</summary>
    static class ServerUI
    {
        public static GameObject Node(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static Text Label(string name, Transform parent, string text)
        {
            Text label = Node(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button Button(string name, Transform parent, string label)
        {
            GameObject go = Node(name, parent);
            go.AddComponent<Image>();
            Label("Text", go.transform, label);
            return go.AddComponent<Button>();
        }

        /// <summary>A picture with a label and no Button: EventTriggerListener takes its clicks.</summary>
        public static GameObject Clickable(string name, Transform parent, string label)
        {
            GameObject go = Node(name, parent);
            go.AddComponent<Image>();
            Label("Text", go.transform, label);
            return go;
        }

        public static Toggle Toggle(string name, Transform parent, bool isOn)
        {
            GameObject go = Node(name, parent);
            go.AddComponent<Image>();
            Toggle toggle = go.AddComponent<Toggle>();
            toggle.isOn = isOn;
            return toggle;
        }

        public static InputField Field(string name, Transform parent)
        {
            GameObject go = Node(name, parent);
            go.AddComponent<Image>();
            return go.AddComponent<InputField>();
        }

        public static RawImage Picture(string name, Transform parent, Texture texture)
        {
            RawImage picture = Node(name, parent).AddComponent<RawImage>();
            picture.texture = texture;
            return picture;
        }
    }

    /// <summary>The gallery admin screen: a page of items, search, flags and view counts.</summary>
    public static class GalleryScene
    {
        public static void Build()
        {
            Transform canvas = ServerUI.Node("Canvas", null).transform;
            AllItemHub hub = canvas.gameObject.AddComponent<AllItemHub>();
            hub.upBtn = ServerUI.Clickable("UpButton", canvas, "Latest");
            hub.pointTxt = ServerUI.Label("PointText", canvas, "");
            hub.searchInputField = ServerUI.Field("SearchInputField", canvas);
            hub.searchButton = ServerUI.Button("SearchButton", canvas, "Search");
            hub.prePageButton = ServerUI.Button("PrePageButton", canvas, "<");
            hub.nextPageButton = ServerUI.Button("NextPageButton", canvas, ">");
            hub.parent = ServerUI.Node("Content", canvas).transform;
            hub.hideImage = ServerUI.Node("HideImage", canvas).AddComponent<Image>();
            hub.hideImage.gameObject.SetActive(false);

            // One row of the list: cover, text, the two flags and the two buttons.
            Transform row = ServerUI.Node("Item", null).transform;
            ServerUI.Picture("RawImage", row, null);
            ServerUI.Label("Text", row, "");
            ServerUI.Toggle("TopToggle", row, false);
            ServerUI.Toggle("OpenToggle", row, false);
            ServerUI.Button("UpdateButton", row, "Update");
            ServerUI.Button("ViewButton", row, "View");
            EngineLoop.MarkPrefab(row.gameObject);

            AllItemController controller = new GameObject("AllItemController").AddComponent<AllItemController>();
            controller.item = row.gameObject;
            controller.allItemHub = hub;
            // The admin screen lists closed items too.
            controller.admin = 1;
        }
    }

    /// <summary>The uploader: a tree file, a cover, a title and the open flag.</summary>
    public static class UploadScene
    {
        public static void Build()
        {
            Transform canvas = ServerUI.Node("Canvas", null).transform;
            UploadNewItemHub hub = canvas.gameObject.AddComponent<UploadNewItemHub>();
            hub.titleInputField = ServerUI.Field("TitleInputField", canvas);
            hub.openToggle = ServerUI.Toggle("OpenToggle", canvas, true);
            hub.josnText = ServerUI.Label("JsonText", canvas, "");
            hub.fileButton = ServerUI.Button("FileButton", canvas, "File");
            hub.picButton = ServerUI.Button("PicButton", canvas, "Cover");
            hub.upLoadButton = ServerUI.Button("UploadButton", canvas, "Upload");

            new GameObject("UploadNewItemController").AddComponent<UploadNewItemController>().uploadNewItemHub = hub;
        }
    }

    /// <summary>GameManager (keys 2-6) and the server probe scripts, each on its own panel.</summary>
    public static class ApiScene
    {
        public static void Build()
        {
            Transform canvas = ServerUI.Node("Canvas", null).transform;

            GameObject manager = ServerUI.Node("GameManager", canvas);
            manager.AddComponent<GameManager>().imgPlane = ServerUI.Picture("ImgPlane", manager.transform, new Texture2D(4, 4));

            GameObject all = ServerUI.Node("GetAllItemList", canvas);
            GetAllItemList allList = all.AddComponent<GetAllItemList>();
            allList.upBtn = ServerUI.Clickable("UpButton", all.transform, "Latest");
            allList.pointTxt = ServerUI.Label("PointText", all.transform, "");

            GameObject one = ServerUI.Node("GetOneItem", canvas);
            GetOneItem oneItem = one.AddComponent<GetOneItem>();
            oneItem.upBtn = ServerUI.Clickable("UpButton", one.transform, "Get");
            oneItem.pointTxt = ServerUI.Label("PointText", one.transform, "");
            oneItem.inputField = ServerUI.Field("InputField", one.transform);
            oneItem.jsonText = ServerUI.Label("JsonText", one.transform, "");

            GameObject top = ServerUI.Node("GetTopItemList", canvas);
            GetTopItemList topList = top.AddComponent<GetTopItemList>();
            topList.upBtn = ServerUI.Clickable("UpButton", top.transform, "Top");
            topList.pointTxt = ServerUI.Label("PointText", top.transform, "");
            topList.jsonText = ServerUI.Label("JsonText", top.transform, "");

            InterfaceTest search = ServerUI.Node("InterfaceTest", canvas).AddComponent<InterfaceTest>();
            search.ID = 1;
            search.Str = "tree";

            GameObject picture = ServerUI.Node("ZenWebIOTTest", canvas);
            ZenWebIOTTest pictureTest = picture.AddComponent<ZenWebIOTTest>();
            pictureTest.texture = new Texture2D(8, 8);
            pictureTest.image = ServerUI.Picture("Image", picture.transform, null);

            GameObject tree = ServerUI.Node("IOTUploadTreeTest", canvas);
            IOTUploadTreeTest treeTest = tree.AddComponent<IOTUploadTreeTest>();
            treeTest.texture = new Texture2D(8, 8);
            treeTest.image = ServerUI.Picture("Image", tree.transform, null);
        }
    }
}
