// Stand-in for the Unity engine: the host side (frame loop, messages, coroutines, invokes, destroy, clone, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Every logged line / every error (Debug.LogError and exceptions thrown by scripts).</summary>
        public static readonly List<string> Log = new List<string>(), Errors = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<(ParticleSystem ps, GameObject other, ParticleCollisionEvent e)> particleHits = new List<(ParticleSystem, GameObject, ParticleCollisionEvent)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static string activeScene = "", buildingScene;
        static readonly List<GameObject> built = new List<GameObject>();
        static bool inStep, makingAsset;

        class Invocation { public MonoBehaviour owner; public string name; public float at, rate; public bool cancelled; }

        /// <summary>A fresh engine: every object gone (no messages), time 0, nothing registered, PlayerPrefs reloaded.</summary>
        public static void Reset(string persistentDataPath, string streamingAssetsPath = null)
        {
            foreach (var go in objects) MarkDestroyed(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); loads.Clear();
            scenes.Clear(); resources.Clear(); particleHits.Clear(); built.Clear(); Log.Clear(); Errors.Clear();
            activeScene = ""; buildingScene = null; inStep = false;
            Time.Reset(); AudioListener.volume = 1f;
            Application.SetPaths(persistentDataPath, streamingAssetsPath);
            PlayerPrefs.Load();
        }

        /// <summary>One frame of <paramref name="realSeconds"/>.</summary>
        public static void Step(float realSeconds = 1f / 30f)
        {
            inStep = true;
            try
            {
                Time.Advance(realSeconds);
                var snap = behaviours.ToArray();
                foreach (var b in snap)
                    if (Live(b) && !b.started && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        var m = FindMethod(b.GetType(), "Start", 0);
                        if (m == null) continue;
                        object r = Call(b, m, null);
                        if (r is IEnumerator e && !b.destroyed && b.go.activeInHierarchy) StartCoroutine(b, e);
                    }
                // A frame here sends no FixedUpdate and steps no physics, unlike Unity, which
                // calls FixedUpdate at fixed time steps before Update; collision-style messages
                // come in through SendMessage instead.
                foreach (var b in snap) if (Live(b) && b.started && b.isActiveAndEnabled) Send0(b, "Update");
                RunCoroutines(false);
                RunInvokes();
                foreach (var b in snap) if (Live(b) && b.started && b.isActiveAndEnabled) Send0(b, "LateUpdate");
                RunCoroutines(true);
                particleHits.Clear();
                ProcessDestroys();
                ProcessLoads();
                coroutines.RemoveAll(c => c.done);
                behaviours.RemoveAll(b => b.destroyed);
                objects.RemoveAll(g => g.destroyed);
            }
            finally { inStep = false; }
        }

        /// <summary>Frames of <paramref name="step"/> seconds until <paramref name="realSeconds"/> have passed.</summary>
        public static void Run(float realSeconds, float step = 1f / 30f)
        {
            int n = (int)Math.Ceiling(realSeconds / step - 1e-3);
            for (int i = 0; i < n; i++) Step(Math.Min(step, realSeconds - i * step));
        }

        public static void AddResource(string path, Object asset) => resources[path] = asset;
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>A new GameObject that is an asset: in no scene, not found by Find, gets no messages.</summary>
        public static GameObject Prefab(string name)
        {
            makingAsset = true;
            try { return new GameObject(name); } finally { makingAsset = false; }
        }

        /// <summary>Calls <paramref name="message"/> on every MonoBehaviour of the object (any access), like physics or touch input would.</summary>
        public static void SendMessage(GameObject target, string message, object arg = null)
        {
            if (target == null || target.isAsset || !target.activeInHierarchy) return;
            // When no script on the object has a method by this name, nothing is logged here,
            // whereas Unity's GameObject.SendMessage, with its default options, logs an error that
            // the message has no receiver.
            foreach (var c in target.comps.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                MethodInfo m1 = FindMethod(b.GetType(), message, 1), m0 = FindMethod(b.GetType(), message, 0);
                Type pt = m1?.GetParameters()[0].ParameterType;
                if (m1 != null && (arg == null ? !pt.IsValueType || m0 == null : pt.IsInstanceOfType(arg)))
                    Call(b, m1, new[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg });
                else if (m0 != null) Call(b, m0, null);
                else if (m1 != null) Debug.LogError("Failed to call function " + message + " of class " + b.GetType().Name + ": wrong parameter type");
            }
        }

        /// <summary>Queues a particle collision of <paramref name="ps"/> with <paramref name="other"/> for ParticleSystem.GetCollisionEvents (cleared after each frame).</summary>
        public static void AddParticleCollision(ParticleSystem ps, GameObject other, Vector3 at) =>
            particleHits.Add((ps, other, new ParticleCollisionEvent { intersection = at }));

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            if (makingAsset) go.isAsset = true; else objects.Add(go);
            go.scene = buildingScene ?? activeScene;
            // a scene's objects get their Awake/OnEnable once the whole scene is built, as in a scene load
            if (buildingScene != null && !makingAsset) { go.building = true; built.Add(go); }
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (var ch in go.tr.children) MakeAsset(ch.go);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && !b.go.isAsset && !b.go.destroyed;

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type");
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!rc.m_Type0.IsAbstract && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            var c = (Component)New(type);
            c.go = go;
            go.comps.Add(c);
            if (go.isAsset) return c;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (go.building) return c;
            if (c is MonoBehaviour b)
            {
                if (go.activeInHierarchy)
                {
                    b.awoken = true;
                    Send0(b, "Awake");
                    if (b.en && !b.destroyed && go.activeInHierarchy) Send0(b, "OnEnable");
                }
            }
            else if (c is ParticleSystem ps && ps.playOnAwake && go.activeInHierarchy) ps.Play(false);
            return c;
        }

        // As the engine does, a script without a parameterless constructor is made without running its constructor;
        // the engine's own base classes are still set up.
        static object New(Type type)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (type.GetConstructor(any, Type.EmptyTypes) != null) return Activator.CreateInstance(type, true);
            object obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Type t = type.BaseType;
            while (t.GetConstructor(any, Type.EmptyTypes) == null) t = t.BaseType;
            t.GetConstructor(any, Type.EmptyTypes).Invoke(obj, null);
            return obj;
        }

        /// <summary>The object's activeInHierarchy turned to <paramref name="on"/>: messages to it and its active children.</summary>
        internal static void Activate(GameObject go, bool on)
        {
            if (go.isAsset || go.building || go.destroyed) return;
            foreach (var c in go.comps.ToArray())
            {
                if (go.activeInHierarchy != on) return;
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    if (on)
                    {
                        if (!b.awoken) { b.awoken = true; Send0(b, "Awake"); }
                        if (b.en && !b.destroyed && go.activeInHierarchy) Send0(b, "OnEnable");
                    }
                    else
                    {
                        StopAll(b);
                        if (b.en && b.awoken) Send0(b, "OnDisable");
                    }
                }
                else if (c is ParticleSystem ps && on && ps.playOnAwake) ps.Play(false);
            }
            foreach (var ch in go.tr.children.ToArray()) if (ch.go.active) Activate(ch.go, on);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.awoken || b.destroyed || b.go.isAsset || !b.go.activeInHierarchy) return;
            Send0(b, b.en ? "OnEnable" : "OnDisable");
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj == null) return;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.NegativeInfinity));
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                Predicate<KeyValuePair<Object, float>> isDue = p => p.Value <= Time.time || p.Key.destroyed;
                var due = destroyQueue.FindAll(isDue);
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(isDue);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.tr.parentT?.children.Remove(go.tr);
                DestroyTree(go, go.activeInHierarchy);
                go.tr.parentT = null;
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                DestroyComponent(c, c.go.activeInHierarchy);
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go, bool active)
        {
            foreach (var c in go.comps.ToArray()) DestroyComponent(c, active);
            foreach (var ch in go.tr.children.ToArray()) DestroyTree(ch.go, active && ch.go.active);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour b && !b.destroyed && !b.go.isAsset)
            {
                StopAll(b);
                if (b.awoken && b.en && active) Send0(b, "OnDisable");
                if (b.awoken) Send0(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var c in go.comps) c.destroyed = true;
            foreach (var ch in go.tr.children) MarkDestroyed(ch.go);
            go.destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            root.tr.localPosition = src.tr.position;
            root.tr.localRotation = src.tr.rotation;
            foreach (var p in map)
                if (p.Key is Component sc && !(sc is Transform)) CopyFields(sc, p.Value, map);
            if (parent != null) root.tr.SetParent(parent, false);
            if (pos.HasValue) root.tr.position = pos.Value;
            if (rot.HasValue) root.tr.rotation = rot.Value;
            foreach (var o in map.Values) if (o is GameObject g) g.building = false;
            if (!root.isAsset && root.activeInHierarchy) Activate(root, true);
            return original is Component ? map[original] : root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { building = true, active = src.active, tag = src.tag, layer = src.layer };
            go.tr.localPosition = src.tr.localPosition; go.tr.localRotation = src.tr.localRotation; go.tr.localScale = src.tr.localScale;
            map[src] = go; map[src.tr] = go.tr;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)New(c.GetType());
                n.go = go; go.comps.Add(n); map[c] = n;
                if (c is Behaviour sb) ((Behaviour)n).en = sb.en;
                if (n is MonoBehaviour mb) behaviours.Add(mb);
            }
            foreach (var ch in src.tr.children)
            {
                var cc = CopyTree(ch.go, map);
                cc.tr.parentT = go.tr; go.tr.children.Add(cc.tr);
            }
            return go;
        }

        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Copies what Unity would serialize: public and [SerializeField] fields (all fields of the engine's own components).
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(AllInstance))
                {
                    bool engine = t.Namespace == "UnityEngine";
                    if (!engine && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    if (engine && f.IsInitOnly) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t.Namespace == null || !t.Namespace.StartsWith("System")));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IList list && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in list) n.Add(CopyValue(e, map, depth));
                return n;
            }
            // Class-typed values whose type is in the UnityEngine namespace are handed to the
            // clone as the same reference here, whereas Unity's Instantiate gives the clone its
            // own serialized copy of such fields.
            if (t.Namespace == "UnityEngine" || depth > 7 || !Serializable(t)) return v;
            object copy = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                m = t.GetMethods(AllInstance).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
            return methodCache[key] = m;
        }

        static void Send0(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, 0);
            if (m != null) Call(b, m, null);
        }

        internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try { return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Report(e, b, m.Name); return null; }
        }

        static void Report(Exception e, MonoBehaviour b, string where)
        {
            string onObject = ReferenceEquals(b.go, null) ? "" : " on '" + b.go.name + "'";
            var frame = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => !l.StartsWith("at System.") && !l.StartsWith("at Interop.") && !l.StartsWith("at Microsoft."));
            Debug.LogError(e.GetType().FullName + ": " + e.Message + " (in " + b.GetType().Name + "." + where + onObject + ")" + (frame != null ? "\n   " + frame : ""));
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            owner.routines.Add(co);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static string RoutineName(IEnumerator e)
        {
            string n = e.GetType().Name; int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }

        internal static void Stop(Coroutine co) { co.done = true; co.owner.routines.Remove(co); }
        static void StopAll(MonoBehaviour b) { foreach (var c in b.routines.ToArray()) Stop(c); }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e, co.owner, RoutineName(top)); Stop(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Stop(co);
                        foreach (var p in coroutines.ToArray()) if (!p.done && p.wait == co) Advance(p);
                        return;
                    }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator e2) { co.stack.Push(e2); continue; }
                co.wait = cur; co.waitFrame = Time.frameCount;
                if (cur is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || co.owner.go.destroyed || !co.owner.go.activeInHierarchy) { Stop(co); continue; }
                object w = co.wait;
                bool ready = w is WaitForEndOfFrame ? endOfFrame
                    : endOfFrame ? false
                    : w is WaitForSeconds ? Time.time >= co.until && Time.frameCount > co.waitFrame
                    : w is Coroutine c ? c.done
                    : w is AsyncOperation op ? op.isDone
                    : Time.frameCount > co.waitFrame;
                if (ready) Advance(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour b, string name, float delay, float rate) =>
            invokes.Add(new Invocation { owner = b, name = name, at = Time.time + delay, rate = rate });

        internal static void CancelInvoke(MonoBehaviour b, string name)
        {
            foreach (var i in invokes) if (i.owner == b && (name == null || i.name == name)) i.cancelled = true;
        }

        // A due invoke runs once a frame at most; a repeating one is due again rate seconds later.
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.cancelled || Time.time < inv.at) continue;
                var b = inv.owner;
                if (b.destroyed || b.go.destroyed) { inv.cancelled = true; continue; }
                if (!b.go.activeInHierarchy) continue;
                var m = FindMethod(b.GetType(), inv.name, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + inv.name + " couldn't be called."); inv.cancelled = true; continue; }
                if (inv.rate < 0f) inv.cancelled = true;
                else inv.at = Time.time + inv.rate;
                Call(b, m, null);
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- scenes ----

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode, bool async)
        {
            var op = new AsyncOperation { sceneName = name, mode = mode, readyFrame = async || !inStep ? Time.frameCount + 1 : Time.frameCount };
            loads.Add(op);
            return op;
        }

        static void ProcessLoads()
        {
            foreach (var op in loads.ToArray())
            {
                if (Time.frameCount < op.readyFrame) continue;
                if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
                loads.Remove(op);
                if (op.mode == LoadSceneMode.Single)
                {
                    foreach (var go in objects.ToArray())
                        if (!go.destroyed && go.tr.parentT == null && !go.dontDestroy) DestroyNow(go);
                    activeScene = op.sceneName;
                }
                if (scenes.TryGetValue(op.sceneName, out var build))
                {
                    buildingScene = op.sceneName;
                    try { build(); }
                    catch (Exception e) { Debug.LogError(e.GetType().FullName + ": " + e.Message + " (in the builder of scene '" + op.sceneName + "')"); }
                    finally { buildingScene = null; }
                    var fresh = built.Where(g => g.building).ToList();
                    built.Clear();
                    foreach (var g in fresh) g.building = false;
                    foreach (var g in fresh)
                        if ((g.tr.parentT == null || !fresh.Contains(g.tr.parentT.go)) && g.activeInHierarchy) Activate(g, true);
                }
                else Debug.LogWarning("Scene '" + op.sceneName + "' has no builder: loaded as an empty scene.");
                op.progress = 1f;
                op.isDone = true;
            }
        }

        internal static void UnloadScene(string name)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.tr.parentT == null && !go.dontDestroy && go.scene == name) Object.Destroy(go);
        }
    }
}
