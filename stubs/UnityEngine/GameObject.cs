// Stand-in for the Unity engine: a scene object holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool activeFlag = true;
        internal string sceneName;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        // Used by hosts laying out a scene (the game's scripts use the parameterless one).
        public GameObject(string name)
        {
            this.name = name;
            tf = new Transform { owner = this };
            components.Add(tf);
            EngineHost.Register(this);
        }

        public Transform transform { get { ThrowIfDestroyed(); return tf; } }
        public GameObject gameObject => this;
        public string tag { get => tagValue; set => tagValue = value; }
        public int layer { get; set; }
        public bool activeSelf => activeFlag;
        internal bool ActiveInHierarchy => activeFlag && (tf.parentT == null || tf.parentT.owner.ActiveInHierarchy);

        public void SetActive(bool value) => EngineHost.SetActive(this, value);

        // Stand-in-only for hosts (no script of the game adds components): Awake and OnEnable run at once
        // when the object is active. Adding a Transform subtype (RectTransform) replaces the Transform.
        public T AddComponent<T>() where T : Component
        {
            ThrowIfDestroyed();
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
                return (T)(Component)EngineHost.ReplaceTransform(this, typeof(T));
            var c = (T)EngineHost.NewInstance(typeof(T));
            EngineHost.Attach(this, c);
            return c;
        }

        // Works on inactive objects; a missing component gives null.
        public T GetComponent<T>()
        {
            ThrowIfDestroyed();
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // Self first, then children depth-first; inactive objects are skipped.
        public T GetComponentInChildren<T>()
        {
            T[] all = Collect<T>(true);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => Collect<T>(false);

        T[] Collect<T>(bool firstOnly)
        {
            var list = new List<T>();
            void Visit(GameObject go)
            {
                if (!go.ActiveInHierarchy || (firstOnly && list.Count > 0)) return;
                foreach (Component c in go.components)
                    if (c is T t) list.Add(t);
                foreach (Transform child in go.tf.children) Visit(child.owner);
            }
            Visit(this);
            if (firstOnly && list.Count > 1) list.RemoveRange(1, list.Count - 1);
            return list.ToArray();
        }

        // Self, then the ancestors; inactive objects are skipped.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                if (!t.owner.ActiveInHierarchy) continue;
                foreach (Component c in t.owner.components)
                    if (c is T found) return found;
            }
            return default;
        }

        // Active objects only; "a/b" matches an object b whose parent is named a ("/a/b": a is a root).
        public static GameObject Find(string name) => EngineHost.Find(name);

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in EngineHost.objects)
                if (go.tagValue == tag && !go.destroyed && go.ActiveInHierarchy) list.Add(go);
            return list.ToArray();
        }

        internal void SetScene(string scene)
        {
            sceneName = scene;
            foreach (Transform child in tf.children) child.owner.SetScene(scene);
        }
    }
}
