// Stand-in for the Unity engine, not the engine: objects, components, the frame loop, coroutines,
// scenes, keys, contacts and saved prefs, as far as the game's scripts and its host use them.
// Nothing is rendered and there is no physics: the host says which colliders touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj)
        {
            // Destroy takes effect at once in this stub, unlike Unity, which delays destruction
            // until after the current Update loop.
            if (obj != null) obj.Kill();
        }

        internal virtual void Kill() => destroyed = true;

        /// <summary>
        /// Only a GameObject is accepted here, so a component throws InvalidCastException, where
        /// Unity keeps that component's whole GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// Clones the object and its children, active, with references inside the clone pointing at
        /// the clone's own parts; Awake runs once they are set.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = original.Clone(map);
            clone.name += "(Clone)";
            foreach (MonoBehaviour copy in map.Values.OfType<MonoBehaviour>())
                for (Type t = copy.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(copy) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(copy, mapped);
            // The clone is always made active in this stub, unlike Unity, where a clone keeps its
            // original's active state.
            clone.SetActive(true);
            clone.Wake();
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            // UnityEvent fields start filled, as Unity's serializer leaves them.
            foreach (FieldInfo f in typeof(T).GetFields())
                if (f.FieldType == typeof(UnityEvent) && f.GetValue(component) == null) f.SetValue(component, new UnityEvent());
            components.Add(component);
            (component as Behaviour)?.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            // This stub returns a component on the object itself even when the object is inactive,
            // unlike Unity, which by default returns one only from an active GameObject.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null && child.gameObject.activeInHierarchy) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found == null && transform.parent != null ? transform.parent.gameObject.GetComponentInParent<T>() : found;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was && !activeInHierarchy) Sleep();
            else if (!was && activeInHierarchy) Wake();
        }

        /// <summary>
        /// Calls the method on the object's running behaviours; with a value, only the ones that take it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Only running behaviours get the call here, so trigger messages skip disabled ones,
            // unlike Unity, which sends trigger events to disabled MonoBehaviours too; a missing
            // method logs nothing, where Unity's default SendMessage logs an error.
            foreach (Behaviour b in components.OfType<MonoBehaviour>().ToList())
                if (b.running) b.Call(methodName, value);
        }

        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (Behaviour b in components.OfType<Behaviour>().ToList()) b.Wake();
            foreach (Transform child in transform.children.ToList()) child.gameObject.Wake();
        }

        void Sleep()
        {
            foreach (Behaviour b in components.OfType<Behaviour>().ToList()) b.Sleep();
            foreach (Transform child in transform.children.ToList()) child.gameObject.Sleep();
        }

        internal override void Kill()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
            foreach (Component c in components.ToList()) c.Kill();
            transform.SetParent(null, false);
            destroyed = transform.destroyed = true;
            Engine.objects.Remove(this);
        }

        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            foreach (Component c in components)
            {
                Component copy = c.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(map).transform.SetParent(clone.transform, false);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal override void Kill()
        {
            gameObject.components.Remove(this);
            destroyed = true;
        }

        /// <summary>
        /// A copy shares its lists and other reference fields with the original, and Instantiate
        /// remaps only fields holding parts of the cloned object, while Unity's Instantiate copies
        /// serialized lists and arrays.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            if (!worldPositionStays) return;
            position = p;
            rotation = r;
        }

        public Vector3 position
        {
            // Position ignores the parent's scale here, unlike Unity, where a scaled parent scales
            // its children's offsets.
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles => localRotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    }

    public class Behaviour : Component
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        bool _enabled = true;
        bool awoken, started;
        internal bool running;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (value) Wake();
                else Sleep();
            }
        }

        internal void Wake()
        {
            if (destroyed || Engine.building || !gameObject.activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (_enabled && !running && !destroyed)
            {
                running = true;
                Call("OnEnable");
            }
        }

        internal void Sleep()
        {
            if (!running) return;
            running = false;
            Call("OnDisable");
        }

        /// <summary>
        /// Runs Start before the behaviour's first frame callback, then the callback.
        /// </summary>
        internal void Tick(string method)
        {
            if (running && !started)
            {
                started = true;
                Call("Start");
            }
            if (running) Call(method);
        }

        internal override void Kill()
        {
            Sleep();
            base.Kill();
        }

        internal override Component Copy()
        {
            var copy = (Behaviour)base.Copy();
            copy.awoken = copy.started = copy.running = false;
            return copy;
        }

        internal MethodInfo Method(string name, int parameters)
        {
            var key = (GetType(), name, parameters);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                methods[key] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls a message method found by name; an exception in it is logged and the frame goes on, as in Unity.
        /// </summary>
        internal object Call(string name, object arg = null)
        {
            MethodInfo method = Method(name, arg == null ? 0 : 1);
            try
            {
                return method?.Invoke(this, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        int frame;
        double until;

        // A frame that lands on the deadline, give or take rounding, counts.
        internal bool Ready => frame < Engine.frameCount && Engine.time >= until - 1e-6;

        internal void Resume()
        {
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            frame = Engine.frameCount;
            // Any yielded value but WaitForSeconds waits one frame here, unlike Unity, where
            // yielding a coroutine waits for it to finish.
            until = routine.Current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.time;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float timeScale = 1;
    }

    /// <summary>
    /// The host's side of the stand-in: frames, keys, contacts, and the objects of the scene.
    /// </summary>
    public static class Engine
    {
        class Contact
        {
            public GameObject a, b;
            public bool live, gone;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Contact> contacts = new List<Contact>();
        static readonly List<(string key, bool down)> keys = new List<(string, bool)>();
        internal static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
        internal static bool building;
        internal static int frameCount;
        internal static int sceneToLoad = -1;
        internal static double time, unscaledTime;

        public static bool Quit { get; internal set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// The key goes down or up at the next frame.
        /// </summary>
        public static void Key(string key, bool down) => keys.Add((key, down));

        public static void Touch(GameObject a, GameObject b)
        {
            var contact = new Contact { a = a, b = b };
            contacts.Add(contact);
            Check(contact, false);
        }

        public static void Leave(GameObject a, GameObject b)
        {
            foreach (Contact c in contacts.Where(c => c.a == a && c.b == b || c.a == b && c.b == a).ToList())
            {
                c.gone = true;
                Check(c, false);
                contacts.Remove(c);
            }
        }

        public static void Bump(GameObject controller, GameObject other) => Send(controller, "OnControllerColliderHit", new ControllerColliderHit { transform = other.transform });

        public static void Frame(float seconds = 0.02f)
        {
            frameCount++;
            unscaledTime += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;

            pressed.Clear();
            List<(string key, bool down)> queued = keys.ToList();
            keys.Clear();
            foreach ((string key, bool down) in queued)
            {
                if (!down) held.Remove(key);
                else if (held.Add(key))
                {
                    pressed.Add(key);
                    InputSystem.InputAction.Press(key);
                }
            }

            if (Time.timeScale > 0)
            {
                // FixedUpdate and the contact checks run once per frame here, whatever the frame's
                // length, unlike Unity, which runs as many fixed steps as fit the elapsed scaled
                // time; the default 0.02 frame equals Unity's default fixed step.
                Each("FixedUpdate");
                foreach (Contact c in contacts.ToList()) Check(c, true);
            }
            Each("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (coroutines.Contains(c) && c.Ready) c.Resume();
            }
            Each("LateUpdate");
            if (sceneToLoad >= 0) LoadScene();
        }

        static void Each(string method)
        {
            foreach (Behaviour b in objects.ToList().SelectMany(g => g.components.OfType<Behaviour>().ToList())) b.Tick(method);
        }

        static void LoadScene()
        {
            int index = sceneToLoad;
            sceneToLoad = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) g.Kill();
            building = true;
            try
            {
                SceneManager.Loaded(index);
            }
            finally
            {
                building = false;
            }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) g.Wake();
        }

        static bool Solid(GameObject g)
        {
            Collider collider = g.GetComponent<Collider>();
            return collider != null && collider.enabled && g.activeInHierarchy;
        }

        /// <summary>
        /// A contact counts while both colliders are enabled on active objects: Enter when it starts
        /// counting, Stay each fixed step, Exit when it stops.
        /// </summary>
        static void Check(Contact c, bool fixedStep)
        {
            if (c.a == null || c.b == null)
            {
                contacts.Remove(c);
                return;
            }
            bool now = !c.gone && Solid(c.a) && Solid(c.b);
            string message = now ? (!c.live ? "OnTriggerEnter" : fixedStep ? "OnTriggerStay" : null) : c.live ? "OnTriggerExit" : null;
            c.live = now;
            if (message == null) return;
            Collider aCollider = c.a.GetComponent<Collider>(), bCollider = c.b.GetComponent<Collider>();
            Send(c.a, message, bCollider);
            Send(c.b, message, aCollider);
        }

        static void Send(GameObject g, string message, object arg)
        {
            if (g != null) g.SendMessage(message, arg);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.Quit = true;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key.ToString().ToLowerInvariant());
    }

    /// <summary>
    /// Ints kept in a plain text file in the working folder, one "KEY=VALUE" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "playerprefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => Prefs.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            // Every SetInt rewrites the file here, unlike Unity, which writes prefs to disk on
            // PlayerPrefs.Save or on quitting.
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;

        internal static void Loaded(int index) => sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);
    }
}
