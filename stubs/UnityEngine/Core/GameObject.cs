// Stand-in for Unity's engine (GameObject): written from the project's callers, not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        Transform transformComponent;
        string tagName = "Untagged";

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transformComponent = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transformComponent.Attach(this);
            this.components.Add(transformComponent);
            EngineLoop.Register(this);
            foreach (Type type in components)
                if (type != typeof(Transform) && type != typeof(RectTransform)) AddComponent(type);
        }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted and compared as is, unlike Unity, which rejects tags that are not
        /// defined in the project.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }
        public bool CompareTag(string tag) { return tagName == tag; }
        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transformComponent; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }

        /// <summary>True for a prefab (a template that is never in the running scene) and its children.</summary>
        internal bool IsAsset { get { return transformComponent.root.gameObject.isAsset; } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfFlag = value;
            bool nowActive = activeInHierarchy;
            if (wasActive != nowActive) EngineLoop.ActiveChanged(this, nowActive);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(transformComponent is RectTransform))
                {
                    var rect = new RectTransform();
                    rect.Attach(this);
                    rect.TakePlaceOf(transformComponent);
                    components[components.IndexOf(transformComponent)] = rect;
                    transformComponent = rect;
                }
                return transformComponent;
            }
            foreach (var required in componentType.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>())
                foreach (Type needed in required.types)
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            Serialization.ApplyDefaults(component);
            components.Add(component);
            EngineLoop.ComponentAdded(component);
            return component;
        }

        internal void RemoveComponent(Component c) { components.Remove(c); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // ---- lookup ----
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                string[] parts = path.Split('/');
                foreach (GameObject root in EngineLoop.SceneObjects().Where(g => g.transform.parent == null && g.activeSelf))
                {
                    if (root.name != parts[0]) continue;
                    Transform found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return EngineLoop.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // The mesh has bounds only and no vertices or triangles, unlike Unity's built-in
            // primitive meshes.
            var mesh = new Mesh { name = type.ToString() };
            Vector3 size = type == PrimitiveType.Plane ? new Vector3(10f, 0f, 10f)
                : type == PrimitiveType.Quad ? new Vector3(1f, 1f, 0f)
                : type == PrimitiveType.Cylinder || type == PrimitiveType.Capsule ? new Vector3(1f, 2f, 1f)
                : Vector3.one;
            mesh.bounds = new Bounds(Vector3.zero, size);
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>();
            // Cylinder and Capsule get a BoxCollider sized to the bounds, unlike Unity, which
            // gives both a CapsuleCollider.
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else if (type == PrimitiveType.Plane || type == PrimitiveType.Quad) go.AddComponent<MeshCollider>().sharedMesh = mesh;
            else go.AddComponent<BoxCollider>().size = size;
            return go;
        }

        internal override void OnDestroyedByEngine()
        {
            base.OnDestroyedByEngine();
            foreach (Component c in components) c.destroyed = true;
        }
    }
}
