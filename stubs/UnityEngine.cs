// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement and
// UnityEngine.AI): not the engine, only the members the game's scripts call, behaving as the engine
// does where the game depends on it, and Engine, through which a host lists the scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool Dead => destroyed;

        // As in the engine, a destroyed object compares equal to null and is false.
        public static implicit operator bool(Object obj) => !(obj is null) && !obj.Dead;
        public static bool operator ==(Object a, Object b) => !a && !b || ReferenceEquals(a, b) && a;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        // Done at the end of the frame in which the game time reaches the delay.
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Engine.time + t));
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (!(transform.parent is Transform p) || p.gameObject.activeInHierarchy);
        internal override bool Dead => destroyed || transform.parent is Transform p && p.gameObject.Dead;

        public void SetActive(bool value) => active = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Any tag, defined or not, gives the first active match or null here, unlike Unity, which
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Live.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => destroyed || gameObject.Dead;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain field here, so changing it sends no OnEnable or OnDisable, unlike
        /// Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Engine.time + time, repeat = repeatRate });

        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(c => ReferenceEquals(c.target, this) && c.method == methodName);

        public static void print(object message) => Console.WriteLine(message);

        // Calls a message such as Start or OnTriggerEnter where the script has it; an exception is
        // logged and the frame goes on, as in the engine.
        internal void Send(string method, params object[] args)
        {
            try
            {
                GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        Vector3 local;
        /// <summary>
        /// parent is a plain field: setting it keeps the local offset, so the world position moves
        /// with the new parent. In Unity, assigning Transform.parent keeps the world position
        /// instead.
        /// </summary>
        public Transform parent;
        public Vector3 forward = new Vector3(0, 0, 1), up = Vector3.up, right = new Vector3(1, 0, 0);

        public Vector3 position
        {
            get => parent is Transform p ? p.position + local : local;
            set => local = parent is Transform p ? value - p.position : value;
        }

        public Transform root => parent is Transform p ? p.root : this;

        public void LookAt(Transform target)
        {
            var f = (target.position - position).normalized;
            var r = Vector3.Cross(Vector3.up, f).normalized;
            if (r.magnitude == 0)
                return;
            forward = f;
            right = r;
            up = Vector3.Cross(f, r);
        }

        public void Translate(Vector3 translation) =>
            position = position + right * translation.x + up * translation.y + forward * translation.z;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    // A sphere; OnTriggerEnter goes to both sides when two begin to overlap and either is a trigger.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string id, bool value) => bools[id] = value;
        public bool GetBool(string id) => bools.TryGetValue(id, out var value) && value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> saved = new SortedDictionary<string, object>();

        public static int GetInt(string key) => saved.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => saved.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public static class Application
    {
        // Set by the host, as the player settings would.
        public static string identifier { get; set; }

        /// <summary>
        /// Prints the link instead of opening it, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    // What the host calls: the build's scenes, frames of a fixed step, a released key.
    public static class Engine
    {
        public const float step = 0.02f;
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static bool quit;
        internal static double time;
        internal static int activeScene = -1, sceneToLoad = -1;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal class Call
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
        }

        public static IEnumerable<GameObject> Live => objects.Where(o => o);

        // True in the one frame that follows.
        public static void ReleaseKey(KeyCode key) => keysUp.Add(key);

        // Runs frames for that much time, unscaled, as a player waits.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step) && !quit; i++)
                Frame();
        }

        public static void Frame()
        {
            behaviours.RemoveAll(b => !b);
            // Awake waits for the next frame here, after every script added since the last one.
            // Unity calls Awake at once when a script is added to an active object.
            var waking = behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy).ToList();
            waking.ForEach(b => b.started = true);
            waking.ForEach(b => b.Send("Awake"));
            // In this stub, Start goes to disabled scripts too; Unity calls Start only once a
            // script is enabled.
            waking.ForEach(b => b.Send("Start"));

            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            foreach (var b in behaviours.ToList())
                if (b.started && b && b.enabled && b.gameObject.activeInHierarchy)
                {
                    // FixedUpdate runs once per frame before Update, even at time scale 0. Unity
                    // runs it on its own fixed step and not at all while time is stopped.
                    b.Send("FixedUpdate");
                    b.Send("Update");
                }

            foreach (var call in invokes.Where(c => c.due <= time + 1e-6).OrderBy(c => c.due).ToList())
            {
                if (!invokes.Contains(call))
                    continue;
                if (call.repeat > 0)
                    call.due += call.repeat;
                else
                    invokes.Remove(call);
                if (call.target)
                    call.target.Send(call.method);
            }
            invokes.RemoveAll(c => !c.target);

            var colliders = Live.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).ToList();
            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius)
                        continue;
                    overlapping.Add((a, b));
                    // Unity also needs a Rigidbody on one of the two colliders before it sends
                    // OnTriggerEnter; this stub sends it without one.
                    if ((a.isTrigger || b.isTrigger) && !touching.Contains((a, b)))
                    {
                        TriggerEnter(a, b);
                        TriggerEnter(b, a);
                    }
                }
            touching = overlapping;

            keysUp.Clear();
            foreach (var d in destroys.Where(d => d.due <= time + 1e-6).ToList())
            {
                d.obj.destroyed = true;
                destroys.Remove(d);
            }
            if (sceneToLoad >= 0)
                LoadScene();
        }

        static void TriggerEnter(Collider self, Collider other)
        {
            if (self)
                foreach (var b in self.gameObject.GetComponents<MonoBehaviour>())
                    b.Send("OnTriggerEnter", other);
        }

        static void LoadScene()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
            activeScene = sceneToLoad;
            sceneToLoad = -1;
            Console.WriteLine($"Scene {activeScene} ({scenes[activeScene].name}) loaded");
            scenes[activeScene].build();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex;
    }

    // A load takes effect at the end of the frame.
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };

        public static void LoadScene(string sceneName) =>
            Load(Engine.scenes.FindIndex(s => s.name == sceneName), sceneName);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            Load(sceneBuildIndex, sceneBuildIndex.ToString());

        /// <summary>
        /// Returns nothing and loads as LoadScene does, unlike Unity, which returns an
        /// AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);

        static void Load(int index, string scene)
        {
            if (index >= 0 && index < Engine.scenes.Count)
                Engine.sceneToLoad = index;
            else
                Debug.LogError($"Scene '{scene}' couldn't be loaded because it has not been added to the build settings");
        }
    }
}

namespace UnityEngine.AI
{
    // Moves its object straight toward the destination at its speed, in place of a navigation mesh.
    public class NavMeshAgent : MonoBehaviour
    {
        Vector3? target;
        public float speed = 3.5f;

        public Vector3 destination { get => target ?? transform.position; set => target = value; }

        void Update()
        {
            if (!(target is Vector3 to))
                return;
            var way = to - transform.position;
            float reach = speed * Time.deltaTime;
            transform.position = way.magnitude <= reach ? to : transform.position + way.normalized * reach;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public class SliderEvent
        {
            internal Action<float> listeners;

            public void AddListener(Action<float> call) => listeners += call;
        }

        public readonly SliderEvent onValueChanged = new SliderEvent();
        float current;

        // A new value calls the listeners.
        public float value
        {
            get => current;
            // There is no clamping here; Unity's Slider keeps value between minValue and maxValue,
            // which are 0 and 1 by default.
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged.listeners?.Invoke(value);
            }
        }
    }
}
