// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] int id = nextId++;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => id;
        /// <summary>
        /// The type is shown by its short name here, while Unity gives the namespace-qualified one,
        /// as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t > 0f) Host.DestroyLater(obj, t);
            else Host.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Host.Clone(original, parent, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Host.FindObjects(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.FindObjects(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Host.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            // The array has the requested element type, so `as GameObject[]` works on it.
            List<Object> found = Host.FindObjects(type, false).ToList();
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal Transform transformRef;
        [NonSerialized] internal bool activeSelfFlag = true;
        [NonSerialized] internal bool keptOnLoad;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] internal bool awakeAllowed;
        [NonSerialized] internal string tagValue = "Untagged";
        /// <summary>
        /// A plain field that takes any value in this stub, unlike Unity, whose layer setter
        /// rejects values outside 0 to 31 with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.Register(this);
            bool rect = components.Contains(typeof(RectTransform));
            transformRef = rect ? new RectTransform() : new Transform();
            Attach(transformRef);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => transformRef;
        /// <summary>
        /// Any string is stored as the tag in this stub, unlike Unity, which throws a
        /// UnityException when the tag is not defined in the tag manager.
        /// </summary>
        public string tag { get => tagValue; set => tagValue = value; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isPrefab || !activeSelfFlag) return false;
                Transform p = transformRef.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string t) => tagValue == t;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            List<Component> all = before ? AllComponentsInHierarchy(this, true) : null;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (before && !after) Host.OnDeactivated(all);
            else if (!before && after) Host.OnActivated(this);
        }

        internal static List<Component> AllComponentsInHierarchy(GameObject root, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                list.AddRange(g.components);
                foreach (Transform c in g.transformRef.children.ToList()) Walk(c.gameObject);
            }
            Walk(root);
            return list;
        }

        internal void Attach(Component c)
        {
            c.gameObjectRef = this;
            c.name = name;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && GetComponent(r) == null) AddComponent(r);
            if (type == typeof(RectTransform) && !(transformRef is RectTransform))
            {
                RectTransform rt = new RectTransform();
                rt.CopyFrom(transformRef);
                components.Remove(transformRef);
                transformRef = rt;
                Attach(rt);
                return rt;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return AllComponentsInHierarchy(this, includeInactive).Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public T[] GetComponentsInParent<T>()
        {
            List<T> list = new List<T>();
            for (Transform t = transformRef; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour mb) Host.Send(mb, methodName);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.AllObjects().FirstOrDefault(g => g.tagValue == tag && g.activeInHierarchy);
        // A name with '/' is a path: the object's parents carry the names before it.
        public static GameObject Find(string name) => Host.AllObjects().FirstOrDefault(g => g.activeInHierarchy && PathEndsAt(g.transform, name.Split('/')));

        /// <summary>
        /// Matches the path from its last part upward, one parent per part. With a leading '/', the
        /// first part is empty and no parent matches it, so "/Root" finds nothing in this stub,
        /// unlike Unity, which reads it as an object at the root of the scene.
        /// </summary>
        static bool PathEndsAt(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRef;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef?.transformRef;
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
        public override string name { get => gameObjectRef != null ? gameObjectRef.name : base.name; set { if (gameObjectRef != null) gameObjectRef.name = value; else base.name = value; } }

        public bool CompareTag(string t) => gameObjectRef.CompareTag(t);
        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);
        public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObjectRef.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObjectRef.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectRef.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => gameObjectRef.GetComponentsInParent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && awoken && gameObjectRef != null && gameObjectRef.activeInHierarchy)
                    Host.Send(mb, value ? "OnEnable" : "OnDisable");
                if (value && this is MonoBehaviour m2 && gameObjectRef != null && gameObjectRef.activeInHierarchy) Host.EnsureAwake(m2);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Host.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, new object[0]));
        }
        public void StopCoroutine(Coroutine routine) { Host.StopCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutine(this, routine); }
        public void StopAllCoroutines() { Host.StopAllCoroutines(this); }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Host.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
