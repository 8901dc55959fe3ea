// The start: builds the chosen scene in code (the part a Unity scene file plays), then runs frames
// and reads typed commands from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

namespace ZenTree.Host
{
    /// <summary>
    /// Selects and builds a scene from the first argument, runs one frame, then runs each line from
    /// standard input as a command that drives simulated input or prints the object tree.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// One frame lasts about 16.7 ms, which is the time budget Frames sleeps against.
        /// </summary>
        const float FrameSeconds = 1f / 60f;
        /// <summary>
        /// The first command-line argument is looked up here, and the key list is printed when no
        /// entry matches.
        /// </summary>
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
        {
            { "tree", TreeScene.Build },
            { "gallery", GalleryScene.Build },
            { "upload", UploadScene.Build },
            { "api", ApiScene.Build },
            { "demo", DemoScene.Build },
            { "browser", BrowserScene.Build },
        };

        public static int Main(string[] args)
        {
            // With the invariant culture, float parsing and Vector3 printing use '.' as the
            // decimal sign whatever the machine's locale.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // This must come before any read, so every ReadLine below goes through LineReader and
            // nothing is read ahead into a buffer.
            Console.SetIn(new LineReader(Console.OpenStandardInput()));
            string scene = args.Length > 0 ? args[0] : "tree";
            if (!scenes.TryGetValue(scene, out Action build))
            {
                Console.Error.WriteLine("unknown scene '" + scene + "': " + string.Join(", ", scenes.Keys));
                // Exit code 2 means an unknown scene; a normal run ends with 0.
                return 2;
            }
            // The whole build happens between BeginLoad and EndLoad, and one frame runs before the
            // first command is read.
            EngineLoop.BeginLoad();
            build();
            EngineLoop.EndLoad();
            Frames(1);
            string line;
            // The loop ends at end of input or once a quit has been requested, for example by the
            // `quit` command.
            while (!EngineLoop.QuitRequested && (line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with '#' are skipped, so a script may carry
                // comments.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // Any exception from a command is printed as "Error: <line>: <message>" and
                // reading continues with the next line.
                try { Run(line); }
                catch (Exception e) { Console.WriteLine("Error: " + line + ": " + e.Message); }
            }
            return 0;
        }

        /// <summary>Runs frames at about 60 a second.</summary>
        static void Frames(int count)
        {
            for (int i = 0; i < count && !EngineLoop.QuitRequested; i++)
            {
                float start = Time.realtimeSinceStartup;
                EngineLoop.RunFrame();
                // The sleep is whatever is left of the frame's time. For example, a frame that
                // took 5 ms gives (0.01667 - 0.005) * 1000, truncated to 11 ms, and a frame that
                // runs past 16.7 ms makes rest zero or negative, so there is no sleep.
                int rest = (int)((FrameSeconds - (Time.realtimeSinceStartup - start)) * 1000f);
                if (rest > 0) Thread.Sleep(rest);
            }
        }

        static void RunFor(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            // The do-while runs at least one frame, even for `wait 0`.
            do Frames(1); while (Time.realtimeSinceStartup < end && !EngineLoop.QuitRequested);
        }

        static void Run(string line)
        {
            // Only the first space splits the command from the rest, so paths with spaces stay
            // whole. Words drops empty entries, so repeated spaces do not create empty arguments.
            string[] parts = line.Split(new[] { ' ' }, 2);
            string command = parts[0];
            string rest = parts.Length > 1 ? parts[1] : "";
            string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "wait": RunFor(ParseFloat(words[0])); break;
                case "click": Click(Find(rest), 0); break;
                case "rclick": Click(Find(rest), 1); break;
                case "type": Type(rest); break;
                // The rest is split at its last space into path and value, so `select Panel/Drop
                // 2` sets index 2 on Panel/Drop; the rest must contain a space.
                case "select": Find(PathOf(rest)).GetComponent<Dropdown>().value = int.Parse(ValueOf(rest)); Frames(1); break;
                case "slide": Find(PathOf(rest)).GetComponent<Slider>().value = ParseFloat(ValueOf(rest)); Frames(1); break;
                // The key is held for exactly one frame and released in the next, so code that
                // reads the key sees it down once.
                case "key": Input.SetKey(Key(words[0]), true); Frames(1); Input.SetKey(Key(words[0]), false); Frames(1); break;
                // For example, `hold w 0.5` keeps W down for at least 0.5 seconds of frames, then
                // releases it for one more frame.
                case "hold": Input.SetKey(Key(words[0]), true); RunFor(ParseFloat(words[1])); Input.SetKey(Key(words[0]), false); Frames(1); break;
                case "point": Input.mousePosition = ScreenPoint(Find(rest)); Frames(1); break;
                case "mouse": Input.mousePosition = new Vector3(ParseFloat(words[0]), ParseFloat(words[1]), 0f); Frames(1); break;
                // With `down` and `up` across several commands, a button or key can stay held
                // while `move` or `mouse` commands run in between.
                case "down": Input.SetKey(Button(words[0]), true); Frames(1); break;
                case "up": Input.SetKey(Button(words[0]), false); Frames(1); break;
                case "move": Input.SetAxis("Mouse X", ParseFloat(words[0])); Input.SetAxis("Mouse Y", ParseFloat(words[1])); Frames(1); break;
                case "scroll": Input.SetAxis("Mouse ScrollWheel", ParseFloat(words[0])); Frames(1); break;
                case "enter": Pointer<IPointerEnterHandler>(Find(rest), 0, h => h.OnPointerEnter); Frames(1); break;
                case "exit": Pointer<IPointerExitHandler>(Find(rest), 0, h => h.OnPointerExit); Frames(1); break;
                case "press": Pointer<IPointerDownHandler>(Find(rest), 0, h => h.OnPointerDown); Frames(1); break;
                case "release": Pointer<IPointerUpHandler>(Find(rest), 0, h => h.OnPointerUp); Frames(1); break;
                case "drag": Drag(rest); break;
                case "gui": EngineLoop.ClickGuiButton(rest); Frames(1); break;
                case "show": Show(rest); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("Error: unknown command '" + command + "'"); break;
            }
        }

        static float ParseFloat(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Key names are parsed without regard to case, so "space" gives KeyCode.Space, and an
        /// unknown name throws.
        /// </summary>
        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

        // A mouse button number, or a key name (a key held down until `up`).
        static KeyCode Button(string name) { return int.TryParse(name, out int b) ? KeyCode.Mouse0 + b : Key(name); }

        // "PATH VALUE": the value is the last word.
        static string PathOf(string rest) { return rest.Substring(0, rest.LastIndexOf(' ')); }
        static string ValueOf(string rest) { return rest.Substring(rest.LastIndexOf(' ') + 1); }

        /// <summary>
        /// GameObject.Find returns only active objects and accepts a slash-separated path. The
        /// ArgumentException thrown here reaches Main's catch, which prints it.
        /// </summary>
        static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null) throw new ArgumentException("no active object '" + path + "'");
            return go;
        }

        /// <summary>
        /// An object with no Collider counts as UI, so Click delivers events to it directly instead
        /// of clicking the simulated mouse at its screen point.
        /// </summary>
        static bool IsUI(GameObject go) { return go.GetComponent<Collider>() == null; }

        static Vector3 ScreenPoint(GameObject go)
        {
            Collider collider = go.GetComponent<Collider>();
            // The collider's bounds centre is preferred over the pivot, and if there is no main
            // camera the point falls back to (0, 0, 0).
            Vector3 world = collider != null ? collider.bounds.center : go.transform.position;
            Camera cam = Camera.main;
            return cam != null ? cam.WorldToScreenPoint(world) : Vector3.zero;
        }

        static void Pointer<T>(GameObject go, int button, Func<T, Action<PointerEventData>> handler)
        {
            // The event has no EventSystem, and the int maps onto InputButton (0 left, 1 right).
            // Every component on the object that implements T receives the same event.
            var data = new PointerEventData(null) { button = (PointerEventData.InputButton)button, position = Input.mousePosition };
            foreach (T h in go.GetComponents<T>()) handler(h)(data);
        }

        static void Click(GameObject go, int button)
        {
            if (!IsUI(go))
            {
                Input.mousePosition = ScreenPoint(go);
                // A world object gets a real press in one frame and a release in the next, at the
                // screen point of its collider.
                Input.SetKey(KeyCode.Mouse0 + button, true);
                Frames(1);
                Input.SetKey(KeyCode.Mouse0 + button, false);
                Frames(1);
                return;
            }
            Button b = go.GetComponent<Button>();
            Toggle t = go.GetComponent<Toggle>();
            // A Button is checked before a Toggle, and only for the left button; a right click or
            // any other object falls through to the raw down, up and click handlers.
            if (b != null && button == 0) { b.onClick.Invoke(); Frames(1); return; }
            if (t != null && button == 0) { t.isOn = !t.isOn; Frames(1); return; }
            Pointer<IPointerDownHandler>(go, button, h => h.OnPointerDown);
            Pointer<IPointerUpHandler>(go, button, h => h.OnPointerUp);
            Pointer<IPointerClickHandler>(go, button, h => h.OnPointerClick);
            Frames(1);
        }

        static void Type(string rest)
        {
            // The path ends at the first space, so it cannot contain spaces, and with no space the
            // text is empty.
            int at = rest.IndexOf(' ');
            string path = at < 0 ? rest : rest.Substring(0, at);
            string text = at < 0 ? "" : rest.Substring(at + 1);
            GameObject go = Find(path);
            InputField field = go.GetComponent<InputField>();
            if (field != null)
            {
                field.text = text;
                // onEndEdit is raised with the new text, so listeners such as BrowserHub.OpenURL
                // run just as if the edit had finished.
                field.onEndEdit.Invoke(field.text);
            }
            else
            {
                // The object must hold an InputField or a TMP_InputField.
                TMP_InputField tmp = go.GetComponent<TMP_InputField>();
                tmp.text = text;
                tmp.onEndEdit.Invoke(tmp.text);
            }
            Frames(1);
        }

        static void Drag(string rest)
        {
            string[] words = rest.Split(' ');
            // The last two words are the target screen point, and any words before them, joined
            // back with spaces, form the path.
            float x = ParseFloat(words[words.Length - 2]), y = ParseFloat(words[words.Length - 1]);
            GameObject go = Find(string.Join(" ", words.Take(words.Length - 2)));
            Vector3 from = ScreenPoint(go);
            Input.mousePosition = from;
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(1);
            const int steps = 10;
            for (int i = 1; i <= steps; i++)
            {
                // Each of the 10 steps moves a tenth of the way, and the axes get 0.1 of the pixel
                // step. For example, dragging from (100, 100) to (200, 100) moves 10 px per step
                // with Mouse X = 1.
                Vector3 next = Vector3.Lerp(from, new Vector3(x, y, 0f), (float)i / steps);
                Input.SetAxis("Mouse X", (next.x - Input.mousePosition.x) * 0.1f);
                Input.SetAxis("Mouse Y", (next.y - Input.mousePosition.y) * 0.1f);
                Input.mousePosition = next;
                Frames(1);
            }
            Input.SetKey(KeyCode.Mouse0, false);
            Frames(1);
        }

        // ---- show ----

        static void Show(string path)
        {
            // An empty path prints every root from EngineLoop.Roots(); otherwise only the named
            // active object and its children are printed.
            IEnumerable<GameObject> roots = path.Length > 0
                ? new[] { Find(path) }
                : EngineLoop.Roots();
            foreach (GameObject go in roots) ShowTree(go.transform, 0);
            Console.Out.Flush();
        }

        static void ShowTree(Transform t, int depth)
        {
            GameObject go = t.gameObject;
            var line = new StringBuilder();
            // Each level indents two spaces, so a child of a root starts with two spaces and a
            // grandchild with four.
            line.Append(new string(' ', depth * 2)).Append(go.name);
            if (!go.activeSelf) line.Append(" (inactive)");
            line.Append(" pos=").Append(t.position.ToString());
            // Each component adds its own fields in GetComponents order, and components with no
            // matching case add nothing.
            foreach (Component c in go.GetComponents<Component>()) Describe(c, line);
            Console.WriteLine(line.ToString());
            foreach (Transform child in t) ShowTree(child, depth + 1);
        }

        static void Describe(Component c, StringBuilder line)
        {
            // The first matching case wins for each component; for example, any Renderer falls to
            // the Renderer case.
            switch (c)
            {
                case Text text: line.Append(" text=\"").Append(text.text).Append('"'); break;
                case TMP_Text tmpText: line.Append(" text=\"").Append(tmpText.text).Append('"'); break;
                case InputField field: line.Append(" input=\"").Append(field.text).Append('"'); break;
                case TMP_InputField tmpField: line.Append(" input=\"").Append(tmpField.text).Append('"'); break;
                case Toggle toggle: line.Append(" isOn=").Append(toggle.isOn); break;
                case Slider slider: line.Append(" value=").Append(slider.value.ToString(CultureInfo.InvariantCulture)); break;
                case Dropdown dropdown: line.Append(" selected=").Append(dropdown.value).Append(" caption=\"").Append(dropdown.captionText != null ? dropdown.captionText.text : "").Append('"'); break;
                case RawImage raw: line.Append(" texture=").Append(TextureName(raw.texture)).Append(raw.transform.localScale != Vector3.one ? " scale=" + raw.transform.localScale : ""); break;
                case Image image: line.Append(" sprite=").Append(image.sprite != null ? TextureName(image.sprite.texture) : "none").Append(" color=").Append(image.color.ToString()); break;
                case Camera camera: line.Append(" screen=").Append(Screen.width).Append('x').Append(Screen.height).Append(Screen.fullScreen ? " full" : " windowed"); break;
                case AudioSource audio: line.Append(" playing=").Append(audio.isPlaying); break;
                case VideoPlayer video: line.Append(" playing=").Append(video.isPlaying); break;
                case Renderer renderer: line.Append(" renderer=").Append(renderer.enabled ? "on" : "off").Append(renderer.material != null ? " color=" + renderer.material.color : ""); break;
                case VolumetricLines.VolumetricLineStripBehavior strip: line.Append(" line=").Append(strip.LineVertices == null ? 0 : strip.LineVertices.Length).Append(strip.LineVertices == null || strip.LineVertices.Length == 0 ? "" : " " + strip.LineVertices[0] + "->" + strip.LineVertices[strip.LineVertices.Length - 1]); break;
                case VolumetricLines.BezierPlot plot: line.Append(" curve=").Append(plot.p0V).Append("->").Append(plot.p2V); break;
                // Only waves with Attenuation above zero are counted.
                case GridEffect grid: line.Append(" waves=").Append(grid.Waves.Count(w => w.Attenuation > 0)); break;
                case ZenFulcrum.EmbeddedBrowser.Browser browser: line.Append(" url=\"").Append(browser.Url).Append('"'); break;
                case ZenFulcrum.EmbeddedBrowser.PlayerInventory inventory: line.Append(" coins=").Append(inventory.NumCoins); break;
            }
        }

        /// <summary>
        /// A texture is shown by its size, for example "4x4", and a missing texture prints "none".
        /// </summary>
        static string TextureName(Texture t) { return t == null ? "none" : t.width + "x" + t.height; }
    }

    /// <summary>
    /// Reads standard input a byte at a time, so a file dialog that reads the next line itself
    /// gets exactly that line.
    /// </summary>
    sealed class LineReader : System.IO.TextReader
    {
        readonly System.IO.Stream input;
        public LineReader(System.IO.Stream input) { this.input = input; }

        public override string ReadLine()
        {
            var bytes = new List<byte>();
            var one = new byte[1];
            while (true)
            {
                // Input that ends without a trailing newline still returns its last line, and null
                // is returned only when nothing at all was read.
                if (input.Read(one, 0, 1) <= 0)
                {
                    if (bytes.Count == 0) return null;
                    break;
                }
                if (one[0] == (byte)'\n') break;
                bytes.Add(one[0]);
            }
            // The bytes are decoded together, so multi-byte UTF-8 characters come out whole, and
            // the '\r' that CRLF input leaves is stripped.
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
        }
    }
}
