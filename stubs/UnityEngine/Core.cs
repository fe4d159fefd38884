// Stand-in for Unity's core (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, Time, Debug, Application): objects, components and the messages that Host's frames send.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        // As in Unity, a destroyed object tests equal to null and false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.Dead;
        public override bool Equals(object o) => o is Object u ? this == u : o is null && Dead;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o, float t = 0) => Host.Destroy(o, t);
        public static void DontDestroyOnLoad(Object o) => Root(o).persistent = true;
        public static T FindObjectOfType<T>() where T : Object =>
            Host.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        // Copies the whole object tree, pointing references inside it at the copies.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Copies from the top of the original's hierarchy, unlike Unity, which copies only the
            // original's own object and its children. The given position and rotation are then
            // applied to that top copy.
            var root = Copy(Root(original), null, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                foreach (var f in c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Concat(Fields(c.GetType())))
                {
                    var v = f.GetValue(c);
                    if (v is Object u && map.TryGetValue(u, out var copy)) f.SetValue(c, copy);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b.GetValue(i) is Object e && map.TryGetValue(e, out var ec)) b.SetValue(ec, i);
                        f.SetValue(c, b);
                    }
                }
            root.name = Root(original).name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            Host.Activate(root);
            return (T)map[original];
        }

        static IEnumerable<System.Reflection.FieldInfo> Fields(Type t)
        {
            for (t = t.BaseType; t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    if (f.IsPrivate) yield return f;
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name) { tag = g.tag, layer = g.layer, self = g.self };
            map[g] = n;
            map[g.transform] = n.transform;
            n.transform.SetParent(parent);
            n.transform.localPosition = g.transform.localPosition;
            n.transform.localRotation = g.transform.localRotation;
            foreach (var c in g.components.Where(c => !(c is Transform)))
            {
                var k = (Component)c.MemberwiseClone();
                k.go = n;
                k.Cloned();
                n.components.Add(k);
                map[c] = k;
            }
            foreach (var child in g.transform.children.ToList())
                Copy(child.gameObject, n.transform, map);
            return n;
        }

        internal static GameObject Root(Object o)
        {
            var g = o as GameObject ?? ((Component)o).gameObject;
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            return g;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool self = true, persistent, asset;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            Host.objects.Add(this);
            foreach (var t in types) AddComponent(t);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => !destroyed && !asset && self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Host.Activate(this);
        }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.go = this;
            components.Add(c);
            Host.Activate(this);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component[] GetComponents(Type t) => components.Where(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray();
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy && !asset) return default;
            var mine = GetComponent<T>();
            if (mine != null) return mine;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(g => g.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal override bool Dead => destroyed || go.destroyed;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, started, live;
        public bool enabled
        {
            get => on;
            set { on = value; Host.Sync(this); }
        }
        internal override void Cloned() { awoken = started = live = false; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal bool real;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public enum Space { Self }

    public class Transform : Component
    {
        Transform up_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Quaternion local = Quaternion.identity;

        public Transform parent => up_;

        public void SetParent(Transform p)
        {
            var pos = position;
            var rot = rotation;
            up_?.children.Remove(this);
            up_ = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
            Host.Activate(gameObject);
        }

        public Quaternion localRotation
        {
            get => local;
            set => local = value.Normalized();
        }
        public Vector3 position
        {
            get => up_ == null ? localPosition : up_.position + up_.rotation * localPosition;
            set => localPosition = up_ == null ? value : Quaternion.Inverse(up_.rotation) * (value - up_.position);
        }
        public Quaternion rotation
        {
            get => up_ == null ? local : up_.rotation * local;
            set => localRotation = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value;
        }
        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += rotation * translation;
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Rotate(eulers.x, eulers.y, eulers.z, relativeTo);
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => localRotation = local * Quaternion.Euler(x, y, z);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time => (float)Host.time;
        public static float fixedDeltaTime => Host.Step;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Say("log " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Only prints and sets a flag, whereas Unity closes the player.
        /// </summary>
        public static void Quit() { Host.Say("quit"); Host.quit = true; }
        /// <summary>
        /// Only prints the address, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Host.Say("open " + url);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored here, so AddComponent adds nothing extra. Unity, by
        /// contrast, adds the required component along with the one that asks for it.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
