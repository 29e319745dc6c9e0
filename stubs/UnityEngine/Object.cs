// Stand-in for the Unity engine (not rebuilt here): objects, components, scripts and the player loop,
// plainly, with the rules listed in shared/DESIGN.md. PlayerLoop is the host's side of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum HideFlags { None, DontSave }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0) => PlayerLoop.dying.Add((obj, PlayerLoop.time + t));

        /// <summary>
        /// Passing a component throws InvalidCastException in this stub. Unity accepts one and
        /// keeps its whole GameObject across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var c in original.components.Skip(1))
            {
                // Each component is copied member by member, so a field that points at another
                // part of the original still points there. Unity points such references at the
                // clone's own copies.
                clone.Attach((Component)c.MemberwiseClone());
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal bool keep;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.scene.Add(this);
        }

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnDisable or OnEnable on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                b.started = false;
                // Awake runs at once, even on an inactive object; Unity waits until the object is
                // first active.
                b.Call("Awake");
            }
            return c;
        }

        // Calls the method on every script of the object; one that returns an IEnumerator runs as a coroutine.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in GetComponents<MonoBehaviour>())
            {
                b.Call(methodName, value);
            }
        }

        public static GameObject Find(string name) => PlayerLoop.scene.FirstOrDefault(o => o.activeSelf && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public bool enabled = true;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public override string ToString() => GetType().Name;
        internal virtual void Step(float dt) { }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new PlayerLoop.Routine { owner = this, e = routine };
            if (PlayerLoop.Advance(r))
            {
                PlayerLoop.routines.Add(r);
            }
        }

        internal void Call(string method, object arg = null)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                return;
            }
            try
            {
                if (m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator routine)
                {
                    StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.Log(e.InnerException);
            }
        }
    }

    // The host's side of the engine: the loaded scene, one frame of the player loop, contacts.
    public static class PlayerLoop
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(Object obj, double at)> dying = new List<(Object, double)>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static double time;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator e;
            public double at;
            public int frame;
        }

        // Runs a coroutine to its next yield; false when it has ended.
        internal static bool Advance(Routine r)
        {
            try
            {
                if (!r.e.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return false;
            }
            // Any yielded value other than WaitForSeconds resumes on the next frame. Unity holds a
            // coroutine that yields a WWW until its download finishes.
            r.at = time + (r.e.Current is WaitForSeconds w ? w.seconds : 0);
            r.frame = Time.frameCount;
            return true;
        }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            time += dt;
            Time.frameCount++;
            foreach (var b in Scripts().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in Scripts().Where(b => b.started))
            {
                b.Call("Update");
            }
            foreach (var r in routines.ToArray())
            {
                if (!r.owner || (r.frame < Time.frameCount && r.at <= time && !Advance(r)))
                {
                    routines.Remove(r);
                }
            }
            // No FixedUpdate is called, and bodies move here, after Update and coroutines. Unity
            // steps physics before Update.
            foreach (var c in scene.Where(o => o.activeSelf).SelectMany(o => o.components).Where(c => c.enabled).ToArray())
            {
                c.Step(dt);
            }
            foreach (var d in dying.Where(d => d.at <= time).ToArray())
            {
                dying.Remove(d);
                Kill(d.obj);
            }
            if (SceneManager.pending != null)
            {
                SceneManager.loaded = SceneManager.pending;
                SceneManager.pending = null;
                scene.Where(o => !o.keep).ToList().ForEach(Kill);
                if (SceneManager.builders.TryGetValue(SceneManager.loaded, out Action build))
                {
                    build();
                }
            }
        }

        static MonoBehaviour[] Scripts() => scene.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToArray();

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject o)
            {
                scene.Remove(o);
                o.components.ForEach(c => c.destroyed = true);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        // A prefab: the host keeps it out of the scene, so its scripts never run.
        public static void Prefab(GameObject o) => scene.Remove(o);

        // A contact between a and b, sent to the scripts of both; stay: a stays inside b's trigger this frame.
        public static void Touch(GameObject a, GameObject b, bool stay = false)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (!ca || !cb || !a.activeSelf || !b.activeSelf || !ca.enabled || !cb.enabled)
            {
                return;
            }
            if (stay || ca.isTrigger || cb.isTrigger)
            {
                a.SendMessage(stay ? "OnTriggerStay" : "OnTriggerEnter", cb);
                b.SendMessage(stay ? "OnTriggerStay" : "OnTriggerEnter", ca);
                return;
            }
            foreach (var rb in a.GetComponents<Rigidbody>().Concat(b.GetComponents<Rigidbody>()))
            {
                rb.velocity = Vector3.zero;
            }
            a.SendMessage("OnCollisionEnter", new Collision());
            b.SendMessage("OnCollisionEnter", new Collision());
        }

        // A fresh start, as a new process has.
        public static void Reset()
        {
            scene.Clear();
            dying.Clear();
            routines.Clear();
            Input.held.Clear();
            PlayerPrefs.DeleteAll();
            SceneManager.pending = null;
        }
    }
}
