// Stand-in for Unity's engine (Debug, Application, Screen, Cursor, GUI, Resources, attributes): written from the project's callers, not Unity's code.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Each log call prints one line to standard output.</summary>
    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Line breaks in the message are replaced with spaces, so each call prints one line,
            // unlike Unity, which keeps multi-line messages.
            Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " "));
            Console.Out.Flush();
        }

        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception.GetType().Name + ": " + exception.Message + " (" + FirstFrame(exception) + ")"); }
        /// <summary>
        /// The body is empty and nothing is drawn, unlike Unity, which draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static string FirstFrame(Exception e)
        {
            string trace = e.StackTrace ?? "";
            return trace.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        /// <summary>The platform on which this code was run and on which it saves trees.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        /// <summary>
        /// This is fixed at true and isMobilePlatform below is fixed at false, unlike Unity, which
        /// reports the platform that is actually running.
        /// </summary>
        public static bool isEditor { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ZenTree");
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        /// <summary>
        /// This only logs the URL, unlike Unity, which opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        public static void Quit() { EngineLoop.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorMode { Auto }

    /// <summary>Keeps the cursor that was set; nothing is drawn.</summary>
    public static class Cursor
    {
        public static Texture2D current { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }
    }

    /// <summary>Immediate-mode buttons: the start clicks one by its label.</summary>
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            // This draws nothing, and it returns true only when the pending label equals the text.
            // That clears the label, so one click is consumed by one button. Unity draws the
            // button and returns true when the user clicks it.
            if (EngineLoop.PendingGuiLabel != text) return false;
            EngineLoop.PendingGuiLabel = null;
            return true;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
    }

    public static class Resources
    {
        /// <summary>Reads Assets/Resources/&lt;path&gt;.* as a text asset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(folder)) return null;
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            // Only TextAsset can be loaded, and any other type gives null, unlike Unity, which
            // loads any asset type.
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    // ---- inspector attributes: kept for the scripts, they change nothing at run time ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }

    /// <summary>AddComponent adds the required components first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
    }
}
