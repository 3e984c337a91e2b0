// Stand-in for the Unity engine's player loop: the host's side of the engine stand-in. It sends
// the scripts their messages by reflection, runs coroutines, Invoke and Destroy, and a plain 2D
// physics step. Not the engine: no rendering, no scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static float fixedTime;

        /// <summary>Active objects of the scene, prefabs and removed ones left out.</summary>
        public static List<GameObject> Live() => objects.Where(g => g.inScene && !g.destroyed && g.activeInHierarchy).ToList();

        /// <summary>Keeps an object and its children out of the scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.inScene = false;
            foreach (var child in g.transform.children) Prefab(child.gameObject);
            return g;
        }

        /// <summary>Forgets every object, timer and contact, and sets the clock back to zero.</summary>
        public static void Clear()
        {
            objects.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear(); contacts.Clear();
            Time.time = fixedTime = 0;
            Input.held.Clear();
            Input.clicked = false;
            ETCInput.held.Clear();
        }

        /// <summary>Plays one frame of dt seconds: FixedUpdate and physics every 0.02 s, Update,
        /// then coroutines and Invoke that are due, then Destroy that is due.</summary>
        public static void Step(float dt)
        {
            Time.time += dt;
            while (fixedTime + FixedStep <= Time.time + 0.0001f)
            {
                fixedTime += FixedStep;
                Time.deltaTime = FixedStep;
                Send("FixedUpdate");
                Physics();
            }
            Time.deltaTime = dt;
            Send("Update");
            foreach (var r in routines.ToList())
            {
                routines.Remove(r);
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) continue;
                if (r.at > Time.time) routines.Add(r);
                else Run(r.owner, r.routine);
            }
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (invokes.Remove(i) && i.owner) Call(i.owner, i.method);
            }
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
            Input.clicked = false;
        }

        internal static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is not GameObject g) return;
            g.transform.parent?.children.Remove(g.transform);
            foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
            foreach (var c in g.components) c.destroyed = true;
            objects.Remove(g);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static object Call(MonoBehaviour b, string method, object[] args = null)
        {
            var m = b.GetType().GetMethod(method, AnyInstance);
            return m?.Invoke(b, m.GetParameters().Length == 0 ? null : args);
        }

        /// <summary>Start once before an enabled script's first message, then the message itself.</summary>
        static void Send(string message)
        {
            foreach (var b in Scripts().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Scripts()) if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, message);
        }

        static List<MonoBehaviour> Scripts() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        /// <summary>Gravity and velocity move the simulated bodies; colliders that start to overlap
        /// get OnTriggerEnter2D or OnCollisionEnter2D. Nothing is pushed apart.</summary>
        static void Physics()
        {
            var live = Live();
            foreach (var rb in live.Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null && rb.simulated))
            {
                rb.velocity.y -= 9.81f * rb.gravityScale * FixedStep;
                rb.transform.position += (Vector3)rb.velocity * FixedStep;
            }
            var cols = live.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var simulated = cols.Where(c => c.GetComponent<Rigidbody2D>()?.simulated == true).ToHashSet();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !(simulated.Contains(a) || simulated.Contains(b)) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            contacts = now;
        }
    }
}
