// The builders the scenes share: UI objects, the main camera, placed primitives and a node's wiring.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZenTree.Host
{
    static class SceneParts
    {
        /// <summary>An object with a RectTransform, under parent when one is given.</summary>
        public static GameObject UI(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static Text Label(string name, Transform parent, string text)
        {
            Text label = UI(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>An object with an Image and, when label is given, a Text child named labelName.</summary>
        public static GameObject Panel(string name, Transform parent, string label = null, string labelName = "Label")
        {
            GameObject go = UI(name, parent);
            go.AddComponent<Image>();
            if (label != null) Label(labelName, go.transform, label);
            return go;
        }

        public static Button Btn(string name, Transform parent, string label, string labelName = "Label")
        {
            return Panel(name, parent, label, labelName).AddComponent<Button>();
        }

        /// <summary>An input field; with shown, a "Text" child shows its text.</summary>
        public static InputField Field(string name, Transform parent, bool shown = true)
        {
            GameObject go = Panel(name, parent);
            InputField field = go.AddComponent<InputField>();
            if (shown) field.textComponent = Label("Text", go.transform, "");
            return field;
        }

        public static Toggle Tog(string name, Transform parent)
        {
            return Panel(name, parent).AddComponent<Toggle>();
        }

        public static RawImage Picture(string name, Transform parent, Texture texture)
        {
            RawImage picture = UI(name, parent).AddComponent<RawImage>();
            picture.texture = texture;
            return picture;
        }

        public static GameObject MainCamera()
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            return cam;
        }

        public static GameObject Primitive(string name, PrimitiveType type, Transform parent, Vector3 position, Vector3 scale)
        {
            GameObject go = GameObject.CreatePrimitive(type);
            go.name = name;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            go.transform.localScale = scale;
            return go;
        }

        /// <summary>A node's MetaNode on its frame, picture, title and icons.</summary>
        public static MetaNode Meta(GameObject node, GameObject frame, GameObject img, TextMeshPro tm, GameObject[] icons)
        {
            MetaNode meta = node.AddComponent<MetaNode>();
            meta.frame = frame;
            meta.img = img;
            meta.tm = tm;
            meta.iconArr = icons;
            return meta;
        }

        /// <summary>A node's TreeNodeAlpha on its frame, title and picture.</summary>
        public static void Alpha(GameObject node, GameObject frame, TextMeshPro tm, GameObject img)
        {
            TreeNodeAlpha alpha = node.AddComponent<TreeNodeAlpha>();
            alpha.frame = frame;
            alpha.tm = tm;
            alpha.frontImg = img;
        }
    }
}
