// Stand-in for the Unity engine (UnityEngine): objects, components and transforms, with only the
// members that src/ calls and the read-back a host needs. Not the engine; Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>A copy of original with its components and children, put into the scene.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = original.CopyTree(map);
            foreach (var c in map.Values.OfType<Component>())
                foreach (var f in c.GetType().GetFields(Engine.AnyInstance))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity's DontDestroyOnLoad only works on a root object and warns otherwise; this stub
            // walks up and keeps the whole root.
            var t = (target as Component)?.transform ?? ((GameObject)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        internal List<Component> components = new List<Component>();
        internal bool active = true, inScene = true, kept;

        /// <summary>A RectTransform among the types takes the place of the Transform, as in the engine.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// This stub only sets the flag; Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

        /// <summary>Calls the method of that name on each enabled script of an active object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script receives passes silently here; Unity's default
            // RequireReceiver option logs an error.
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                Engine.Call(b, methodName, value == null ? null : new[] { value });
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var g = (GameObject)Clone();
            map[this] = g;
            g.kept = false;
            g.inScene = true;
            g.components = components.Select(c =>
            {
                var k = (Component)c.Clone();
                k.gameObject = g;
                if (k is MonoBehaviour b) b.started = false;
                return (Component)(map[c] = k);
            }).ToList();
            g.transform = (Transform)map[transform];
            g.transform.children = new List<Transform>();
            g.transform.parentT = null;
            foreach (var child in transform.children)
                child.gameObject.CopyTree(map).transform.SetParent(g.transform, false);
            Engine.objects.Add(g);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>World position is the parent's plus localPosition; rotation is kept local.</summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity, which applies both.
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        /// <summary>
        /// Gives the local rotation, whereas Unity's rotation includes the parent's.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public Vector3 localEulerAngles
        {
            get => localRotation.euler;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Returns nothing, unlike Unity, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public static void print(object message) => Console.WriteLine(message);
    }
}
