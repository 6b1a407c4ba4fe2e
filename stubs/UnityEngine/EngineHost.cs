// Stand-in for the Unity engine: the host side of the engine (object registry, frame loop, lifecycle, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();       // creation order
        internal static readonly List<Component> components = new List<Component>();      // creation order
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> toDestroy = new List<(Object, double)>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methodCache = new Dictionary<(Type, string, Type), MethodInfo>();
        static long invokeSeq;
        const double Epsilon = 1e-5;

        internal static double now;     // Time.time
        internal static float delta;    // Time.deltaTime

        public static int FrameCount { get; private set; }
        public static int ResetCount { get; private set; }
        // What the game's code threw during frames (the engine logs and goes on, like Unity's console).
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; private set; }
        internal static void RequestQuit() => QuitRequested = true;

        // Fired each frame right after the input snapshot.
        public static event Action BeforeUpdate;

        class InvokeCall
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;   // < 0: once
            public long seq;
        }

        // Forgets every object (they all read as destroyed afterwards) and clears every engine state.
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            unstarted.Clear();
            toDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            invokeSeq = 0;
            now = 0;
            delta = 0f;
            FrameCount = 0;
            ResetCount++;
            Exceptions.Clear();
            QuitRequested = false;
            BeforeUpdate = null;
            SceneManager.ResetState();
            Physics2D.ResetState();
            Resources.ResetState();
            ResetLeaves();
        }

        // Runs one frame of deltaTime seconds.
        public static void Frame(float deltaTime = 1f / 60f)
        {
            FrameCount++;
            delta = deltaTime;
            now += deltaTime;
            SnapshotInput();
            BeforeUpdate?.Invoke();
            RunStarts();
            // FixedUpdate runs exactly once per frame here, and physics steps by the frame's
            // deltaTime; Unity instead runs FixedUpdate and physics zero or more times per frame
            // at a fixed timestep.
            RunMessage("FixedUpdate");
            Physics2D.Step(deltaTime);
            RunMessage("Update");
            RunInvokes();
            RunCoroutines();
            foreach (Component c in components.ToArray())
                if (c is Animator a && !a.destroyed && a.enabledFlag && a.owner.ActiveInHierarchy) a.Tick(deltaTime);
            RunMessage("LateUpdate");
            RunDestroys();
            SceneManager.ProcessPending();
            Compact();
        }

        // ---- registry and lifecycle ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.sceneName = SceneManager.ActiveName;
        }

        internal static object NewInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            components.Add(c);
            if (c is MonoBehaviour mb) Wake(mb);
        }

        internal static Transform ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.tf;
            if (old.GetType() == type) return old;
            var t = (Transform)NewInstance(type);
            t.owner = go;
            t.localPos = old.localPos; t.localRot = old.localRot; t.localScl = old.localScl;
            t.parentT = old.parentT;
            if (t.parentT != null) t.parentT.children[t.parentT.children.IndexOf(old)] = t;
            t.children.AddRange(old.children);
            foreach (Transform child in t.children) child.parentT = t;
            go.components[go.components.IndexOf(old)] = t;
            go.tf = t;
            old.destroyed = true;
            components.Remove(old);
            components.Add(t);
            return t;
        }

        // Awake (once) and OnEnable, for a behaviour whose object is active.
        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.owner.ActiveInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                unstarted.Add(mb);   // after Awake, as the engine queues Start: objects made in Awake start first
            }
            if (mb.enabledFlag && !mb.enabledState && !mb.destroyed && mb.owner.ActiveInHierarchy)
            {
                mb.enabledState = true;
                Send(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.enabledState) return;
            mb.enabledState = false;
            Send(mb, "OnDisable");
        }

        internal static void RefreshEnabled(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.owner == null || !mb.owner.ActiveInHierarchy) return;
            if (mb.enabledFlag) Wake(mb); else Sleep(mb);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            go.ThrowIfDestroyed();
            if (go.activeFlag == value) return;
            bool was = go.ActiveInHierarchy;
            go.activeFlag = value;
            ActivationChanged(go, was);
        }

        // Called after go's activeInHierarchy may have changed (was = the value before).
        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool isActive = go.ActiveInHierarchy;
            if (was == isActive) return;
            if (isActive) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Wake(mb);
            foreach (Transform child in go.tf.children.ToArray())
                if (child.owner.activeFlag && child.owner.ActiveInHierarchy) Activate(child.owner);
        }

        // OnDisable, and the object's coroutines end.
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Sleep(mb);
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner.owner, go)) co.done = true;
            foreach (Transform child in go.tf.children.ToArray())
                if (child.owner.activeFlag) Deactivate(child.owner);
        }

        // ---- messages ----

        // A parameterless method (or one taking argType) declared on the type or a base class, private or public.
        internal static MethodInfo FindMethod(Type type, string name, Type argType = null)
        {
            if (methodCache.TryGetValue((type, name, argType), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (argType != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        found = m;
                        if (ps.Length == 1) break;
                    }
                }
            }
            methodCache[(type, name, argType)] = found;
            return found;
        }

        // Calls a message method by name if the behaviour has it; an exception is logged, as the engine does.
        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, arg?.GetType());
            if (m == null) return;
            object result = Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in unstarted.ToArray())
                {
                    if (mb.destroyed) { unstarted.Remove(mb); continue; }
                    if (mb.started || !mb.enabledFlag || !mb.owner.ActiveInHierarchy) continue;
                    mb.started = true;
                    unstarted.Remove(mb);
                    again = true;
                    Send(mb, "Start");
                }
            }
        }

        // As in the engine, a pass calls only the behaviours enabled when it began: one enabled
        // during the pass (a menu panel opened by another's Update) waits for the next frame.
        static void RunMessage(string message)
        {
            // Behaviours are called in component creation order here, so the order is always the
            // same; Unity guarantees no order among scripts unless an execution order is set.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().Where(Runs).ToArray())
                if (Runs(mb))
                    Send(mb, message);
        }

        static bool Runs(MonoBehaviour mb) => mb.started && mb.enabledFlag && !mb.destroyed && mb.owner.ActiveInHierarchy;

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new InvokeCall { target = mb, method = method, due = now + time, repeat = repeat, seq = invokeSeq++ });

        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.target, mb) && i.method == method);

        internal static bool IsInvoking(MonoBehaviour mb, string method) =>
            invokes.Exists(i => ReferenceEquals(i.target, mb) && i.method == method);

        static void RunInvokes()
        {
            var due = invokes.Where(i => i.due <= now + Epsilon).OrderBy(i => i.due).ThenBy(i => i.seq).ToList();
            foreach (InvokeCall call in due)
            {
                if (!invokes.Contains(call)) continue;   // cancelled meanwhile
                if (call.target.destroyed) { invokes.Remove(call); continue; }
                if (call.repeat < 0f) invokes.Remove(call); else call.due += call.repeat;
                MethodInfo m = FindMethod(call.target.GetType(), call.method);
                if (m == null) Debug.Log("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
                else Call(call.target, m, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { owner = mb };
            if (routine == null || mb.destroyed || !mb.owner.ActiveInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started on " + mb.name + " (inactive object or no routine).");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine co)
        {
            co.waitFrame = -1; co.wake = 0; co.waitCustom = null; co.waitRoutine = null; co.waitOp = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.wake = now + w.seconds; return;
                    case CustomYieldInstruction c: if (c.keepWaiting) { co.waitCustom = c; return; } break;
                    case IEnumerator nested: co.stack.Push(nested); break;
                    case Coroutine other: if (!other.done) { co.waitRoutine = other; return; } break;
                    case AsyncOperation op: if (!op.isDone) { co.waitOp = op; return; } break;
                    default: co.waitFrame = FrameCount + 1; return;   // null and anything else: next frame
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.owner.ActiveInHierarchy)) co.done = true;
                if (co.done) continue;
                bool ready = co.waitCustom != null ? !co.waitCustom.keepWaiting
                    : co.waitRoutine != null ? co.waitRoutine.done
                    : co.waitOp != null ? co.waitOp.isDone
                    : co.waitFrame >= 0 ? FrameCount >= co.waitFrame
                    : now + Epsilon >= co.wake;
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            toDestroy.Add((obj, now + t));
        }

        static void RunDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = toDestroy.Where(d => d.due <= now + Epsilon).ToList();
                if (due.Count == 0) return;
                toDestroy.RemoveAll(d => d.due <= now + Epsilon);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        // OnDisable and OnDestroy run, then the object (with its children) reads as null.
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.ActiveInHierarchy) Deactivate(go);
                    CallOnDestroy(go);
                    go.tf.parentT?.children.Remove(go.tf);
                    Kill(go);
                    break;
                case Transform _:
                    Debug.Log("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        Sleep(mb);
                        if (mb.awoken) Send(mb, "OnDestroy");
                    }
                    c.destroyed = true;
                    c.owner.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
            foreach (Transform child in go.tf.children.ToArray()) CallOnDestroy(child.owner);
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.tf.children) Kill(child.owner);
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
        }

        // ---- find ----

        internal static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path[0] == '/';
            string[] parts = path.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            foreach (GameObject go in objects)
            {
                if (go.name != last || go.destroyed || !go.ActiveInHierarchy) continue;
                Transform t = go.tf;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.owner.name == parts[i]; i--) t = t.parentT;
                if (i < 0 && (!rooted || t == null)) return go;
            }
            return null;
        }

        // ---- Instantiate ----

        // Copies a GameObject hierarchy (or the one holding a component) with every component and field;
        // references into the copied hierarchy point into the copy. Awake/OnEnable run if the copy is active.
        internal static Object Clone(Object original, Transform parent, bool withParent, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var asset = (Object)NewInstance(original.GetType());
                map[original] = asset;
                CopyFields(original, asset, map);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject root = CopyTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component c)
                {
                    CopyFields(c, pair.Value, map);
                    if (c is Behaviour b) ((Behaviour)pair.Value).enabledFlag = b.enabledFlag;
                    ((Component)pair.Value).AfterClone();
                }
            root.name = source.name + "(Clone)";
            Transform rt = root.tf;
            if (withParent && parent != null)
            {
                rt.parentT = parent;
                parent.children.Add(rt);
                root.SetScene(parent.owner.sceneName);
            }
            if (position.HasValue)
            {
                rt.position = position.Value;
                rt.rotation = rotation.Value.Sane;
            }
            else if (!withParent || parent == null)
            {
                rt.localPos = source.tf.position;
                rt.localRot = source.tf.rotation;
            }
            if (root.ActiveInHierarchy) Activate(root);
            return map[original] as Object;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeFlag = src.activeFlag;
            map[src] = go;
            if (src.tf.GetType() != typeof(Transform)) ReplaceTransform(go, src.tf.GetType());
            Transform t = go.tf;
            map[src.tf] = t;
            t.localPos = src.tf.localPos; t.localRot = src.tf.localRot; t.localScl = src.tf.localScl;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)NewInstance(c.GetType());
                copy.owner = go;
                go.components.Add(copy);
                components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.tf.children)
            {
                GameObject childCopy = CopyTree(child.owner, map);
                childCopy.tf.parentT = t;
                t.children.Add(childCopy.tf);
            }
            return go;
        }

        static bool IsCoreType(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);

        /// <summary>
        /// Every instance field is copied here, private and non-serialized ones included; Unity's
        /// Instantiate copies only serialized fields, and other fields keep what the new instance's
        /// initializers set.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = src.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    f.SetValue(dst, MapValue(f.GetValue(src), map));
        }

        // Objects of the copied hierarchy map to their copies; arrays, lists and dictionaries are copied;
        // state machine behaviours are copied (each animator owns its own); anything else is kept.
        static object MapValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            switch (v)
            {
                case StateMachineBehaviour smb:
                {
                    var copy = (Object)NewInstance(smb.GetType());
                    map[v] = copy;
                    CopyFields(smb, copy, map);
                    copy.name = smb.name;
                    return copy;
                }
                case Object _:
                    return v;
                case Array a when a.Rank == 1:
                {
                    var copy = (Array)a.Clone();
                    map[v] = copy;
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < a.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map), i);
                    return copy;
                }
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                {
                    var copy = (IList)NewInstance(v.GetType());
                    map[v] = copy;
                    foreach (object item in list) copy.Add(MapValue(item, map));
                    return copy;
                }
                // Dictionaries are copied here as well; Unity does not serialize dictionaries, so
                // its copies do not carry the original's dictionary contents.
                case IDictionary dict when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>):
                {
                    var copy = (IDictionary)NewInstance(v.GetType());
                    map[v] = copy;
                    foreach (DictionaryEntry e in dict) copy[MapValue(e.Key, map)] = MapValue(e.Value, map);
                    return copy;
                }
                default:
                    return v;
            }
        }
    }
}
