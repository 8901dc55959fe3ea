// Stand-in for Unity's engine (the player loop): written from the project's callers, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene: life-cycle messages, coroutines, Invoke, destruction at the end of a frame,
    /// the mouse messages and trigger contacts. The start drives it one frame at a time.
    /// </summary>
    public static class EngineLoop
    {
        class BehaviourState
        {
            public bool awoken, enableCalled, started;
        }

        class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly Dictionary<Component, BehaviourState> states = new Dictionary<Component, BehaviourState>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static int loading;
        static float fixedAccumulator;
        static string pendingGuiLabel;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static string PendingGuiLabel { get { return pendingGuiLabel; } set { pendingGuiLabel = value; } }

        // ---- scene building ----

        /// <summary>While a scene loads, Awake and OnEnable wait until EndLoad, as when Unity loads a scene.</summary>
        public static void BeginLoad() { loading++; }

        public static void EndLoad()
        {
            if (--loading > 0) return;
            ActivateNew(gameObjects.ToList());
        }

        /// <summary>Makes a GameObject a prefab: a template outside the running scene.</summary>
        public static void MarkPrefab(GameObject prefab) { prefab.isAsset = true; }

        /// <summary>Clicks the immediate-mode button with this label in the next OnGUI pass.</summary>
        public static void ClickGuiButton(string label) { pendingGuiLabel = label; }

        internal static void Register(GameObject go) { gameObjects.Add(go); }

        /// <summary>The scene's top-level objects, inactive ones included.</summary>
        public static GameObject[] Roots() { return SceneObjects().Where(g => g.transform.parent == null).ToArray(); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return gameObjects.Where(g => !g.destroyed && !g.IsAsset);
        }

        static BehaviourState State(Component c)
        {
            if (!states.TryGetValue(c, out BehaviourState s)) states[c] = s = new BehaviourState();
            return s;
        }

        static bool Live(GameObject go) { return !go.destroyed && !go.IsAsset && go.activeInHierarchy; }

        internal static void ComponentAdded(Component c)
        {
            if (loading > 0 || !Live(c.gameObject)) return;
            Wake(c);
        }

        /// <summary>Awake, then OnEnable when enabled, for a component on an active object.</summary>
        static void Wake(Component c)
        {
            BehaviourState s = State(c);
            if (!s.awoken)
            {
                s.awoken = true;
                if (c is MonoBehaviour mb) Call(mb, "Awake", new object[0]);
            }
            if (c.destroyed || !Live(c.gameObject)) return;
            if (c is Behaviour b && b.enabled && !s.enableCalled)
            {
                s.enableCalled = true;
                if (c is MonoBehaviour mb) Call(mb, "OnEnable", new object[0]);
            }
        }

        static void Sleep(Component c)
        {
            BehaviourState s = State(c);
            if (!s.enableCalled) return;
            s.enableCalled = false;
            if (c is MonoBehaviour mb) Call(mb, "OnDisable", new object[0]);
        }

        internal static void ActivateNew(List<GameObject> created)
        {
            if (loading > 0) return;
            foreach (GameObject go in created)
                if (Live(go))
                    foreach (Component c in go.components.ToList()) if (!c.destroyed) Wake(c);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (loading > 0 || go.IsAsset) return;
            var all = new List<GameObject>();
            CollectTree(go.transform, all);
            foreach (GameObject g in all)
            {
                if (active && !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (active) Wake(c);
                    else
                    {
                        Sleep(c);
                        if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                    }
                }
            }
        }

        static void CollectTree(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform child in t.children) CollectTree(child, into);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading > 0 || b.gameObject == null || !Live(b.gameObject) || !State(b).awoken) return;
            if (b.enabled) Wake(b);
            else Sleep(b);
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            return methodCache[key] = found;
        }

        /// <summary>
        /// Calls a message method by name as Unity does (any access level); a routine returned by
        /// a message is started as a coroutine unless the caller wants it back.
        /// </summary>
        internal static object Call(MonoBehaviour target, string name, object[] args, bool returnRoutine = false)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null && args.Length > 0) { m = FindMethod(target.GetType(), name, 0); args = new object[0]; }
            if (m == null) return null;
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && !returnRoutine)
                {
                    StartCoroutine(target, routine, null);
                    return null;
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static void Broadcast(string message, Func<MonoBehaviour, bool> filter)
        {
            foreach (GameObject go in gameObjects.ToList())
            {
                if (!Live(go)) continue;
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && Live(go) && filter(mb))
                        Call(mb, message, new object[0]);
            }
        }

        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            if (go == null || !Live(go)) return;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled) Call(mb, message, args);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Live(owner.gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (co.owner == (object)owner && which(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        /// <summary>Runs a coroutine until it yields something to wait for, or ends.</summary>
        static void Advance(Coroutine co)
        {
            co.waitingFor = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (yielded is WaitForSeconds wait) co.resumeTime = Time.time + wait.seconds;
                co.waitingFor = yielded ?? co;
                co.yieldFrame = Time.frameCount;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.yieldFrame == Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeTime;
            if (w is Coroutine other && other != co) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new PendingInvoke { target = target, method = method, time = Time.time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke inv in invokes.OrderBy(i => i.time).ToList())
            {
                if (!invokes.Contains(inv) || inv.time > Time.time) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                invokes.Remove(inv);
                if (Live(inv.target.gameObject)) Call(inv.target, inv.method, new object[0]);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                CollectTree(go.transform, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToList()) Release(c);
                go.transform.SetParentForDestroy();
                foreach (GameObject g in all) { g.OnDestroyedByEngine(); gameObjects.Remove(g); }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform destroys its whole GameObject here; Unity refuses that
                // call and logs an error telling the caller to destroy the GameObject instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                Release(c);
                c.gameObject.RemoveComponent(c);
                c.OnDestroyedByEngine();
            }
            else obj.OnDestroyedByEngine();
        }

        static void Release(Component c)
        {
            if (c.destroyed) return;
            if (!c.gameObject.IsAsset) Sleep(c);
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                CancelInvokes(mb, null);
                if (State(c).awoken) Call(mb, "OnDestroy", new object[0]);
            }
            states.Remove(c);
        }

        static void RunDestroyQueue()
        {
            foreach (var pending in destroyQueue.ToList())
            {
                if (pending.Value > Time.time) continue;
                destroyQueue.Remove(pending);
                DestroyNow(pending.Key);
            }
        }

        // ---- the frame ----

        /// <summary>Runs one frame: fixed steps, mouse messages, Start, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame.</summary>
        public static void RunFrame()
        {
            Time.BeginFrame();
            fixedAccumulator += Time.deltaTime;
            int steps = 0;
            while (fixedAccumulator >= Time.fixedDeltaTime && steps < 4)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                Time.inFixedStep = true;
                // Only behaviours that have already had Start get FixedUpdate, and Start runs
                // after the fixed steps, so a new behaviour misses the fixed steps of its first
                // frame; Unity calls Start before that frame's first FixedUpdate.
                Broadcast("FixedUpdate", mb => State(mb).started);
                Physics.Step();
                Time.inFixedStep = false;
            }
            // At most four fixed steps run in a frame, and any further backlog is dropped; Unity
            // bounds the catch-up with Time.maximumDeltaTime rather than with a count of steps.
            if (steps == 4) fixedAccumulator = 0f;
            MouseEvents.Step();
            foreach (GameObject go in gameObjects.ToList())
            {
                if (!Live(go)) continue;
                foreach (Component c in go.components.ToList())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.enabled || !Live(go)) continue;
                    BehaviourState s = State(mb);
                    if (s.started || !s.awoken) continue;
                    s.started = true;
                    Call(mb, "Start", new object[0]);
                }
            }
            Broadcast("Update", mb => State(mb).started);
            RunInvokes();
            ResumeCoroutines(false);
            Broadcast("LateUpdate", mb => State(mb).started);
            // OnGUI runs once a frame here; Unity calls it at least twice a frame, once for each
            // GUI event such as Layout and Repaint, and again for input events.
            Broadcast("OnGUI", mb => State(mb).started);
            pendingGuiLabel = null;
            ResumeCoroutines(true);
            // Destruction waits here until after OnGUI and the end-of-frame coroutines, so they
            // still see objects destroyed during the frame; Unity destroys such objects after the
            // current Update loop and before rendering, which is before both of those.
            RunDestroyQueue();
            Input.EndFrame();
        }
    }
}
