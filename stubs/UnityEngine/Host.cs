// Stand-in for the Unity player itself: the stand-in engine's own entry points (not Unity API) and its frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float at)> timedDestroys = new List<(Object, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Action> frameFeeds = new List<Action>();
        static bool building;
        static int pendingLoad = -1;
        static AsyncOperation pendingOp;
        static Dictionary<FieldInfo, object> staticSnapshot;
        static double clock; // Time.time summed in double: summed in float it falls behind the frames and a 1 s wait takes 61

        internal static int activeScene = -1;
        internal static string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Player", "Enemy", "Solid", "OneWay", "Collectible" };

        /// <summary>Hooks other stand-ins hang on the frame: physics after FixedUpdate, a state machine after Update, a reset.</summary>
        public static event Action PhysicsStep;
        public static event Action AfterUpdate;
        public static event Action OnReset;

        /// <summary>True once Application.Quit has run.</summary>
        public static bool HasQuit { get; private set; }
        public static int ActiveScene => activeScene;

        // ---- scenes ----
        public static void RegisterScene(int buildIndex, Action builder) { builders[buildIndex] = builder; }

        /// <summary>Opens a scene at once, as choosing it in the editor does; objects kept by DontDestroyOnLoad stay.</summary>
        public static void LoadScene(int buildIndex) { DoLoad(buildIndex); }

        internal static void RequestLoad(int buildIndex, AsyncOperation op)
        {
            pendingLoad = buildIndex;
            pendingOp = op;
        }

        static void DoLoad(int buildIndex)
        {
            if (!builders.TryGetValue(buildIndex, out Action builder))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded: it is not registered.");
                return;
            }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) DestroyNow(g);
            activeScene = buildIndex;
            int first = objects.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            List<GameObject> built = objects.Skip(first).ToList();
            foreach (GameObject g in built) g.awakeAllowed = true;
            foreach (GameObject g in built.Where(g => g.transform.parent == null)) OnActivated(g);
        }

        /// <summary>Marks an object built by a scene builder as a prefab: an asset that is never awake and only cloned.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) { t.gameObject.isPrefab = true; objects.Remove(t.gameObject); }
            return go;
        }

        // ---- feeding input ----
        /// <summary>Touches the screen at a screen point (the centre when null) for one frame; the touch ends on the next.</summary>
        public static void Tap(Vector2? screenPoint = null)
        {
            Vector2 p = screenPoint ?? new Vector2(Screen.width / 2f, Screen.height / 2f);
            Feed(() =>
            {
                Input.mousePosition = p;
                Input.keysDown.Add(KeyCode.Mouse0); Input.keysHeld.Add(KeyCode.Mouse0);
                Input.currentTouches = new[] { new Touch { fingerId = 0, position = p, phase = TouchPhase.Began } };
            });
            Step();
            Feed(() =>
            {
                Input.mousePosition = p;
                Input.keysUp.Add(KeyCode.Mouse0);
                Input.currentTouches = new[] { new Touch { fingerId = 0, position = p, phase = TouchPhase.Ended } };
            });
            Step();
        }

        /// <summary>Presses a key for one frame.</summary>
        public static void Key(KeyCode key)
        {
            Feed(() => { Input.keysDown.Add(key); Input.keysHeld.Add(key); });
            Step();
            Feed(() => Input.keysUp.Add(key));
            Step();
        }

        /// <summary>Holds an axis value (e.g. "Horizontal") for the given seconds.</summary>
        public static void HoldAxis(string axis, float value, float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) { Feed(() => Input.axes[axis] = value); Step(); }
        }

        /// <summary>Sets what Input reports during the next frame.</summary>
        public static void Feed(Action setInput) { frameFeeds.Add(setInput); }

        // ---- the frame loop ----
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !HasQuit; i++) Step();
        }

        public static void Step()
        {
            if (HasQuit) return;
            // Time advances by a fixed 1/60 s per step, scaled by timeScale, and
            // realtimeSinceStartup by 1/60 s whatever the wall clock shows, where the player
            // measures real frame times.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time = (float)(clock += Time.deltaTime);
            Time.realtimeSinceStartup += FrameTime;
            Time.frameCount++;

            Input.Clear();
            foreach (Action f in frameFeeds) f();
            frameFeeds.Clear();

            RunStarts();
            // FixedUpdate runs exactly once per step, before Update; the player runs it at
            // Time.fixedDeltaTime intervals, so zero or several times in one frame.
            foreach (MonoBehaviour mb in Live()) Send(mb, "FixedUpdate");
            PhysicsStep?.Invoke();
            RunStarts();
            foreach (MonoBehaviour mb in Live()) Send(mb, "Update");
            AfterUpdate?.Invoke();
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Live()) Send(mb, "LateUpdate");
            RunCoroutines(true);
            RunTimedDestroys();
            FlushDestroyQueue();

            if (pendingLoad >= 0)
            {
                int index = pendingLoad; AsyncOperation op = pendingOp;
                pendingLoad = -1; pendingOp = null;
                DoLoad(index);
                op?.Complete();
            }
        }

        static IEnumerable<MonoBehaviour> Live()
            => behaviours.ToList().Where(mb => mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy);

        static void RunStarts()
        {
            for (int guard = 0; guard < 10; guard++)
            {
                List<MonoBehaviour> pending = behaviours.Where(mb => mb && !mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.started || !mb) continue;
                    mb.started = true;
                    object r = Send(mb, "Start");
                    if (r is IEnumerator e) StartCoroutine(mb, e);
                }
            }
        }

        // ---- lifecycle ----
        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.awakeAllowed = !building;
        }

        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => g);

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (c.gameObject.awakeAllowed && c.gameObject.activeInHierarchy) Awaken(mb);
            }
        }

        internal static void EnsureAwake(MonoBehaviour mb) { if (!mb.awoken && mb.gameObject.awakeAllowed) Awaken(mb); }

        static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void OnActivated(GameObject root)
        {
            foreach (Component c in GameObject.AllComponentsInHierarchy(root, false))
            {
                if (!(c is MonoBehaviour mb) || !mb || !c.gameObject.awakeAllowed) continue;
                if (!mb.awoken) Awaken(mb);
                else if (mb.enabled) Send(mb, "OnEnable");
            }
        }

        internal static void OnDeactivated(List<Component> comps)
        {
            foreach (Component c in comps)
            {
                if (!(c is MonoBehaviour mb) || !mb.awoken) continue;
                if (!c.gameObject.activeInHierarchy)
                {
                    StopAllCoroutines(mb);
                    if (mb.enabled) Send(mb, "OnDisable");
                }
            }
        }

        internal static void QueueDestroy(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }
        internal static void DestroyLater(Object obj, float t) { timedDestroys.Add((obj, Time.time + t)); }

        static void RunTimedDestroys()
        {
            foreach (var d in timedDestroys.Where(d => Time.time >= d.at).ToList())
            {
                timedDestroys.Remove(d);
                QueueDestroy(d.obj);
            }
        }

        static void FlushDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                List<Component> comps = GameObject.AllComponentsInHierarchy(go, true);
                bool active = go.activeInHierarchy;
                foreach (Component c in comps)
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        if (active && mb.enabled && c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                        Send(mb, "OnDestroy");
                    }
                go.transform.parentRef?.children.Remove(go.transform);
                foreach (Component c in comps) Kill(c);
                foreach (Transform t in comps.OfType<Transform>()) { t.gameObject.destroyed = true; objects.Remove(t.gameObject); }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, where Unity refuses it and logs
                // an error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Kill(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
                return objects.Where(g => g && (includeInactive || g.activeInHierarchy)).Cast<Object>().ToList();
            return objects.Where(g => g && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed
                    && (includeInactive || !(c is Behaviour b) || b.enabled)).Cast<Object>().ToList();
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a Unity message by name, public or private, if the script has it.</summary>
        public static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] call = ps.Length == 0 ? new object[0] : ps.Select((p, i) => i < args.Length ? args[i] : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
            try { return m.Invoke(mb, call); }
            catch (TargetInvocationException e)
            {
                if (e.InnerException is QuitException) throw e.InnerException;
                Debug.LogException(e.InnerException);
                if (ThrowErrors) throw e.InnerException;
                return null;
            }
        }

        /// <summary>When true (tests), an exception in a script stops the run instead of being logged as Unity logs it.</summary>
        public static bool ThrowErrors { get; set; }

        /// <summary>Sends a message to every live script, as the player does for application events.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToList().Where(mb => mb && mb.awoken)) Send(mb, message, args);
        }

        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

        internal static void Quit()
        {
            if (HasQuit) return;
            Broadcast("OnApplicationQuit");
            HasQuit = true;
            // Unity's Application.Quit returns to its caller; here the exception unwinds the
            // calling script and the rest of the frame out of Step, and later Steps do nothing.
            throw new QuitException();
        }

        /// <summary>Thrown through the scripts to end the frame when Application.Quit runs.</summary>
        public sealed class QuitException : Exception { }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine, resumeFrame = Time.frameCount };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (QuitException) { throw; }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    if (ThrowErrors) throw;
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitingOn;
            // WaitForEndOfFrame resumes right after LateUpdate, since no frame is rendered here;
            // the player resumes it after rendering.
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (w)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-5f;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !c.owner || (c.resumeFrame == Time.frameCount && !endOfFrame)) continue;
                if (!Ready(c, endOfFrame)) continue;
                c.waitingOn = null;
                c.resumeFrame = Time.frameCount;
                Advance(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, object which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner
                && (ReferenceEquals(c, which) || ReferenceEquals(c.root, which))).ToList())
                Finish(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) Finish(c);
        }

        // ---- Invoke ----
        class InvokeEntry { public MonoBehaviour owner; public string method; public float at; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
            => invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time });

        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(i) || Time.time < i.at - 1e-5f) continue;
                if (!i.owner) { invokes.Remove(i); continue; }
                invokes.Remove(i);
                Send(i.owner, i.method);
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try { copy = CloneTree(source, map, true); }
            finally { building = wasBuilding; }
            foreach (var pair in map.ToList()) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.transform.parentRef = null;
            if (parent != null) { copy.transform.parentRef = parent; parent.children.Add(copy.transform); }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (Transform t in copy.GetComponentsInChildren<Transform>(true)) t.gameObject.awakeAllowed = !building;
            if (!building && copy.activeInHierarchy) OnActivated(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, bool root)
        {
            GameObject g = new GameObject(root ? src.name + "(Clone)" : src.name);
            map[src] = g;
            g.tag = src.tag; g.layer = src.layer; g.activeSelfFlag = src.activeSelfFlag;
            g.components.Clear();
            foreach (Component c in src.components)
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                if (n is Transform nt) g.transformRef = nt;
                if (n is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CloneTree(child.gameObject, map, false);
                cg.transform.parentRef = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        /// <summary>
        /// Unlike Unity's Instantiate, which copies only serialized fields (public or marked
        /// SerializeField) and duplicates serializable class values, this copies every field that
        /// is not readonly, NonSerialized or a delegate, private ones included; Unity objects are
        /// remapped to their clones, arrays of Unity objects and any List&lt;&gt; get new copies,
        /// and other class instances are shared by reference between original and clone.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (value is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in list) copy.Add(Remap(e, map));
                return copy;
            }
            return value;
        }

        // ---- layers ----
        internal static int LayerIndex(string name) => Array.IndexOf(layerNames, name);

        // ---- reset ----
        /// <summary>Ends everything, as a new run of the game starts: objects, time, input, the game's static fields.</summary>
        public static void Reset()
        {
            SnapshotStatics();
            foreach (GameObject g in objects.ToList()) { foreach (Component c in g.components) Kill(c); g.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); timedDestroys.Clear(); destroyQueue.Clear(); frameFeeds.Clear();
            pendingLoad = -1; pendingOp = null; activeScene = -1; HasQuit = false; building = false;
            Time.time = 0; clock = 0; Time.realtimeSinceStartup = 0; Time.frameCount = 0; Time.timeScale = 1f; Time.deltaTime = 0;
            Input.Clear();
            foreach (var s in staticSnapshot) s.Key.SetValue(null, s.Value);
            OnReset?.Invoke();
        }

        // The game's (Assembly-CSharp) static fields as they are before any script runs, put back on Reset.
        static void SnapshotStatics()
        {
            if (staticSnapshot != null) return;
            staticSnapshot = new Dictionary<FieldInfo, object>();
            Assembly game;
            try { game = Assembly.Load("Assembly-CSharp"); }
            catch (System.IO.FileNotFoundException) { return; }
            foreach (Type t in game.GetTypes().Where(t => !t.ContainsGenericParameters))
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) staticSnapshot[f] = f.GetValue(null);
        }

        /// <summary>Call before the first scene so the game's statics are recorded untouched.</summary>
        public static void Init() { SnapshotStatics(); }
    }
}
