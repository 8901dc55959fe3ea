// The `browser` scene: the embedded-browser components, built in code as their Unity scene would hold them.
using AlriZo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;

namespace ZenTree.Host
{
    public static class BrowserScene
    {
        public static void Build()
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0f, 0f, -10f);
            HUDManager hud = new GameObject("HUD").AddComponent<HUDManager>();
            Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;

            // B1, B2: a browser on a screen in the world, its address field, and the new-window balls.
            GameObject screen = GameObject.CreatePrimitive(PrimitiveType.Quad);
            screen.name = "Browser";
            screen.transform.position = new Vector3(0f, 4f, 5f);
            screen.transform.localScale = new Vector3(4f, 2.5f, 1f);
            screen.AddComponent<Browser>();
            screen.AddComponent<SimpleController>().urlInput = Ui("Url", canvas).AddComponent<InputField>();
            screen.AddComponent<BrowserTest>();
            screen.AddComponent<ExplainUnzip>();
            BallBrowserSpawner spawner = screen.AddComponent<BallBrowserSpawner>();
            spawner.spawnPosition = new GameObject("Spawn").transform;
            spawner.spawnPosition.position = new Vector3(6f, 4f, 5f);
            spawner.size = 0.5f;

            // BrowserHub: its browser panel opens on the address typed into HubUrl; Close closes it.
            GameObject panel = Ui("BrowserPanel", canvas);
            GameObject hubBrowser = Ui("HubBrowser", panel.transform);
            GameObject close = Ui("Close", panel.transform);
            close.AddComponent<Image>();
            BrowserHub hub = new GameObject("BrowserHub").AddComponent<BrowserHub>();
            hub.browser = hubBrowser.AddComponent<Browser>();
            hub.closeBtn = close.AddComponent<Button>();
            Ui("HubUrl", canvas).AddComponent<InputField>().onEndEdit.AddListener(hub.OpenURL);

            // B3: the player (dragged with the mouse by DragObject), three coins and a timed area.
            GameObject player = GameObject.CreatePrimitive(PrimitiveType.Cube);
            player.name = "Player";
            player.transform.position = new Vector3(-4f, 0f, 0f);
            player.AddComponent<Rigidbody>();
            PlayerInventory inventory = player.AddComponent<PlayerInventory>();
            inventory.hud = hud;
            player.AddComponent<DragObject>();
            Coin("Coin", new Vector3(-2f, 0f, 0f), false);
            Coin("Coin2", new Vector3(0f, 0f, 0f), false);
            Coin("MassiveCoin", new Vector3(2f, 0f, 0f), true).transform.localScale = Vector3.one * 1.5f;

            GameObject reward = GameObject.CreatePrimitive(PrimitiveType.Cube);
            reward.name = "Reward";
            reward.transform.position = new Vector3(0f, -3f, 3f);
            reward.SetActive(false);
            GameObject area = new GameObject("Area");
            area.transform.position = new Vector3(0f, -3f, 0f);
            BoxCollider areaBox = area.AddComponent<BoxCollider>();
            areaBox.isTrigger = true;
            areaBox.size = new Vector3(3f, 2f, 0.2f);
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
            box.size = Vector3.one * 0.6f;
            coin.AddComponent<CoinPickup>().isMassive = massive;
            GameObject vis = new GameObject("Vis");
            vis.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Coin", bounds = new Bounds(Vector3.zero, new Vector3(0.6f, 0.6f, 0.1f)) };
            vis.AddComponent<MeshRenderer>();
            vis.transform.SetParent(coin.transform, false);
            return coin;
        }

        static ActionTimer.TimedAction Timed(float delay, UnityAction action)
        {
            ActionTimer.TimedAction timed = new ActionTimer.TimedAction { delay = delay, action = new UnityEvent() };
            timed.action.AddListener(action);
            return timed;
        }

        static GameObject Ui(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }
    }
}
