// The scenes that talk to the gallery server: `gallery` (AllItemController and AllItemHub), `upload`
// (UploadNewItemController and UploadNewItemHub) and `api` (GameManager and the probe scripts). The
// fixed addresses they call are the product server's; a run points them at the stand-in server with
// UNITY_HOSTS.
using UnityEngine;
using UnityEngine.UI;
using static ZenTree.Host.SceneParts;

namespace ZenTree.Host
{
    /// <summary>The gallery admin screen: a page of items, search, flags and view counts.</summary>
    public static class GalleryScene
    {
        public static void Build()
        {
            Transform canvas = UI("Canvas", null).transform;
            AllItemHub hub = canvas.gameObject.AddComponent<AllItemHub>();
            hub.upBtn = Panel("UpButton", canvas, "Latest", "Text");
            hub.pointTxt = Label("PointText", canvas, "");
            hub.searchInputField = Field("SearchInputField", canvas, false);
            hub.searchButton = Btn("SearchButton", canvas, "Search", "Text");
            hub.prePageButton = Btn("PrePageButton", canvas, "<", "Text");
            hub.nextPageButton = Btn("NextPageButton", canvas, ">", "Text");
            hub.parent = UI("Content", canvas).transform;
            hub.hideImage = UI("HideImage", canvas).AddComponent<Image>();
            hub.hideImage.gameObject.SetActive(false);

            // One row of the list: cover, text, the two flags and the two buttons.
            Transform row = UI("Item", null).transform;
            Picture("RawImage", row, null);
            Label("Text", row, "");
            Tog("TopToggle", row);
            Tog("OpenToggle", row);
            Btn("UpdateButton", row, "Update", "Text");
            Btn("ViewButton", row, "View", "Text");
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
            Transform canvas = UI("Canvas", null).transform;
            UploadNewItemHub hub = canvas.gameObject.AddComponent<UploadNewItemHub>();
            hub.titleInputField = Field("TitleInputField", canvas, false);
            hub.openToggle = Tog("OpenToggle", canvas);
            hub.openToggle.isOn = true;
            hub.josnText = Label("JsonText", canvas, "");
            hub.fileButton = Btn("FileButton", canvas, "File", "Text");
            hub.picButton = Btn("PicButton", canvas, "Cover", "Text");
            hub.upLoadButton = Btn("UploadButton", canvas, "Upload", "Text");

            new GameObject("UploadNewItemController").AddComponent<UploadNewItemController>().uploadNewItemHub = hub;
        }
    }

    /// <summary>GameManager (keys 2-6) and the server probe scripts, each on its own panel.</summary>
    public static class ApiScene
    {
        public static void Build()
        {
            Transform canvas = UI("Canvas", null).transform;

            GameObject manager = UI("GameManager", canvas);
            manager.AddComponent<GameManager>().imgPlane = Picture("ImgPlane", manager.transform, new Texture2D(4, 4));

            GameObject all = UI("GetAllItemList", canvas);
            GetAllItemList allList = all.AddComponent<GetAllItemList>();
            allList.upBtn = Panel("UpButton", all.transform, "Latest", "Text");
            allList.pointTxt = Label("PointText", all.transform, "");

            GameObject one = UI("GetOneItem", canvas);
            GetOneItem oneItem = one.AddComponent<GetOneItem>();
            oneItem.upBtn = Panel("UpButton", one.transform, "Get", "Text");
            oneItem.pointTxt = Label("PointText", one.transform, "");
            oneItem.inputField = Field("InputField", one.transform, false);
            oneItem.jsonText = Label("JsonText", one.transform, "");

            GameObject top = UI("GetTopItemList", canvas);
            GetTopItemList topList = top.AddComponent<GetTopItemList>();
            topList.upBtn = Panel("UpButton", top.transform, "Top", "Text");
            topList.pointTxt = Label("PointText", top.transform, "");
            topList.jsonText = Label("JsonText", top.transform, "");

            InterfaceTest search = UI("InterfaceTest", canvas).AddComponent<InterfaceTest>();
            search.ID = 1;
            search.Str = "tree";

            GameObject picture = UI("ZenWebIOTTest", canvas);
            ZenWebIOTTest pictureTest = picture.AddComponent<ZenWebIOTTest>();
            pictureTest.texture = new Texture2D(8, 8);
            pictureTest.image = Picture("Image", picture.transform, null);

            GameObject tree = UI("IOTUploadTreeTest", canvas);
            IOTUploadTreeTest treeTest = tree.AddComponent<IOTUploadTreeTest>();
            treeTest.texture = new Texture2D(8, 8);
            treeTest.image = Picture("Image", tree.transform, null);
        }
    }
}
