// The `browser` scene: the embedded-browser components, built in code as their Unity scene would hold them.
using AlriZo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;
using static ZenTree.Host.SceneParts;

namespace ZenTree.Host
{
    /// <summary>
    /// Builds the objects for the "browser" entry of Program's scene table, wiring each component's
    /// fields directly instead of loading a scene file.
    /// </summary>
    public static class BrowserScene
    {
        public static void Build()
        {
            GameObject cam = MainCamera();
            // The camera keeps its default rotation, so it looks along +z and the screen at z=5
            // and the coins at z=0 lie in front of it.
            cam.transform.position = new Vector3(0f, 0f, -10f);
            HUDManager hud = new GameObject("HUD").AddComponent<HUDManager>();
            // The canvas has no parent, so it is a root object, and the Url and HubUrl fields can
            // be found by their plain names.
            Transform canvas = UI("Canvas", null).transform;

            // B1, B2: a browser on a screen in the world, its address field, and the new-window balls.
            GameObject screen = Primitive("Browser", PrimitiveType.Quad, null, new Vector3(0f, 4f, 5f), new Vector3(4f, 2.5f, 1f));
            screen.AddComponent<Browser>();
            // The address field is a separate "Url" object under the canvas, so a `type Url
            // <address>` command reaches it and not the screen.
            screen.AddComponent<SimpleController>().urlInput = UI("Url", canvas).AddComponent<InputField>();
            screen.AddComponent<BrowserTest>();
            screen.AddComponent<ExplainUnzip>();
            BallBrowserSpawner spawner = screen.AddComponent<BallBrowserSpawner>();
            // The spawn point is a root object rather than a child of the screen, so it stays at
            // (6, 4, 5) whatever happens to the screen's transform.
            spawner.spawnPosition = new GameObject("Spawn").transform;
            spawner.spawnPosition.position = new Vector3(6f, 4f, 5f);
            spawner.size = 0.5f;

            // BrowserHub: its browser panel opens on the address typed into HubUrl; Close closes it.
            GameObject panel = UI("BrowserPanel", canvas);
            GameObject hubBrowser = UI("HubBrowser", panel.transform);
            GameObject close = UI("Close", panel.transform);
            close.AddComponent<Image>();
            BrowserHub hub = new GameObject("BrowserHub").AddComponent<BrowserHub>();
            hub.browser = hubBrowser.AddComponent<Browser>();
            hub.closeBtn = close.AddComponent<Button>();
            // Because OpenURL listens to onEndEdit, Program's `type HubUrl <address>` sets the
            // text and then calls hub.OpenURL with that address.
            UI("HubUrl", canvas).AddComponent<InputField>().onEndEdit.AddListener(hub.OpenURL);

            // B3: the player (dragged with the mouse by DragObject), three coins and a timed area.
            GameObject player = Primitive("Player", PrimitiveType.Cube, null, new Vector3(-4f, 0f, 0f), Vector3.one);
            player.AddComponent<Rigidbody>();
            PlayerInventory inventory = player.AddComponent<PlayerInventory>();
            inventory.hud = hud;
            // The cube primitive carries a collider, so Program treats the player as a world
            // object and clicks or drags it through the simulated mouse.
            player.AddComponent<DragObject>();
            Coin("Coin", new Vector3(-2f, 0f, 0f), false);
            Coin("Coin2", new Vector3(0f, 0f, 0f), false);
            // The scale also scales the coin's 0.6 trigger box, so the massive coin's box is 0.9
            // units on each side in the world.
            Coin("MassiveCoin", new Vector3(2f, 0f, 0f), true).transform.localScale = Vector3.one * 1.5f;

            GameObject reward = Primitive("Reward", PrimitiveType.Cube, null, new Vector3(0f, -3f, 3f), Vector3.one);
            // The reward starts inactive, so `GameObject.Find("Reward")` fails until the first
            // timed action runs.
            reward.SetActive(false);
            GameObject area = new GameObject("Area");
            area.transform.position = new Vector3(0f, -3f, 0f);
            BoxCollider areaBox = area.AddComponent<BoxCollider>();
            areaBox.isTrigger = true;
            // The box is centred on (0, -3, 0), so the trigger spans x from -1.5 to 1.5 and y from
            // -4 to -2.
            areaBox.size = new Vector3(3f, 2f, 0.2f);
            // There are two steps, each with a 0.5 delay: the first shows the reward and the
            // second adds a coin to the player's inventory.
            area.AddComponent<ActionTimer>().thingsToDo = new[]
            {
                Timed(0.5f, () => reward.SetActive(true)),
                Timed(0.5f, inventory.AddCoin)
            };
        }

        /// <summary>A trigger coin with its spinning "Vis" child (a picture only, no collider).</summary>
        static GameObject Coin(string name, Vector3 position, bool massive)
        {
            GameObject coin = new GameObject(name);
            coin.transform.position = position;
            BoxCollider box = coin.AddComponent<BoxCollider>();
            box.isTrigger = true;
            // Only this parent box takes part in trigger contacts, because the Vis child gets no
            // collider.
            box.size = Vector3.one * 0.6f;
            coin.AddComponent<CoinPickup>().isMassive = massive;
            GameObject vis = new GameObject("Vis");
            // The mesh has a name and bounds (0.6 by 0.6 by 0.1) but no vertices.
            vis.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Coin", bounds = new Bounds(Vector3.zero, new Vector3(0.6f, 0.6f, 0.1f)) };
            vis.AddComponent<MeshRenderer>();
            // Passing false keeps the local transform, so Vis sits exactly at the coin's origin.
            vis.transform.SetParent(coin.transform, false);
            return coin;
        }

        static ActionTimer.TimedAction Timed(float delay, UnityAction action)
        {
            // Each timed action gets its own UnityEvent, so the plain delegate becomes its only
            // listener and no two actions share listeners.
            ActionTimer.TimedAction timed = new ActionTimer.TimedAction { delay = delay, action = new UnityEvent() };
            timed.action.AddListener(action);
            return timed;
        }
    }
}
