// Stand-in for the Unity engine (UnityEngine): the members the game's scripts call, and the loop
// (frames, messages, Invoke, coroutines, scene loading) that the example and the tests drive through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        internal Object CloneRaw()
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// Destroys the object at once and, for a Component, its whole GameObject; Unity waits
        /// until the end of the frame and removes only the given component.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject)
            {
                Engine.Destroy((GameObject)o);
            }
            else if (o is Component)
            {
                Engine.Destroy(((Component)o).gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component ? ((Component)o).gameObject : (GameObject)o;
            while (go.transform.parent != null)
            {
                go = go.transform.parent.gameObject;
            }
            go.persistent = true;
        }

        /// <summary>
        /// Only GameObjects and Components can be cloned here; Unity also clones other Objects,
        /// such as assets.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeValue = true;
        internal bool persistent;
        public Transform transform;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every object gets a RectTransform here; in Unity a new GameObject has a plain
            // Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeValue; }
        }

        public bool activeInHierarchy
        {
            get { return activeValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            Engine.SetActive(this, value);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && Engine.Call((MonoBehaviour)c, methodName, value == null ? new object[0] : new object[] { value }))
                {
                    received = true;
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.name == path[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        /// <summary>
        /// Runs the routine to its first yield at once, as Unity does, but even on an inactive
        /// object, where Unity logs an error and starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.stack.Push(routine);
            coroutines.Add(c);
            Engine.Step(this, c);
            return c;
        }
    }

    public class YieldInstruction
    {
    }

    public class CustomYieldInstruction : YieldInstruction
    {
        /// <summary>
        /// Abstract in Unity; here it defaults to false, so a subclass that does not override it
        /// resumes on the next frame.
        /// </summary>
        public virtual bool keepWaiting
        {
            get { return false; }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal object waiting;
        internal bool done;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        /// <summary>
        /// worldPositionStays is ignored: local position, scale and rotation stay as they were,
        /// whereas Unity with true adjusts them to keep the world placement.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            parentValue = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }

        public void SetAsLastSibling()
        {
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
                parentValue.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public static class Time
    {
        /// <summary>
        /// These change only when Engine.Frame or Engine.Reset sets them; Unity advances them
        /// itself every frame.
        /// </summary>
        public static float time;
        public static float unscaledTime;
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        /// <summary>
        /// max is never returned here, since NextDouble stays below 1; Unity's float Range includes
        /// both ends.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Engine.Print("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            string at = e.TargetSite == null ? "" : " (at " + e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name + ")";
            Engine.Print(e.GetType().Name + ": " + e.Message + at);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in a JSON file with this name, relative to the working directory; Unity
        /// keeps them in a per-platform store such as the Windows registry.
        /// </summary>
        static string file = "playerprefs.json";
        static Dictionary<string, object> values;

        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(file) ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Writes the whole file on every set; Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(file, Newtonsoft.Json.JsonConvert.SerializeObject(Values));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, object>();
            Save();
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Looks for a file with this name and any extension in a Resources folder beside the
        /// program, not in built assets. A .png becomes a Sprite with no image data, and any other
        /// file becomes a TextAsset holding its text.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                Object o = null;
                if (typeof(T).IsAssignableFrom(typeof(Sprite)) && f.EndsWith(".png"))
                {
                    o = new Sprite();
                }
                else if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && !f.EndsWith(".png"))
                {
                    TextAsset asset = new TextAsset();
                    asset.text = File.ReadAllText(f);
                    o = asset;
                }
                if (o != null)
                {
                    o.name = Path.GetFileName(path);
                    return (T)o;
                }
            }
            return null;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Holds only Euler angles; Unity's Quaternion has x, y, z and w components, so nothing
        /// here rotates or combines rotations.
        /// </summary>
        public Vector3 euler;

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }

        public static Quaternion Euler(Vector3 euler)
        {
            Quaternion q = new Quaternion();
            q.euler = euler;
            return q;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black { get { return new Color(0f, 0f, 0f); } }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            t = t < 0f ? 0f : (t > 1f ? 1f : t);
            return a + (b - a) * t;
        }

        /// <summary>
        /// For a negative t the remainder is negative, so the result can fall below 0: t = -1 and
        /// length = 2 give m = -1 and 2 - 3 = -1. Unity wraps t with Repeat, giving 1 and staying
        /// within 0 to length.
        /// </summary>
        public static float PingPong(float t, float length)
        {
            float m = t % (length * 2f);
            return length - Math.Abs(m - length);
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + Math.Sign(target - current) * maxDelta;
        }
    }

    // The host's side of the engine: scenes, frames and the world the example and tests drive.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static List<Action> later = new List<Action>();
        static HashSet<string> lastFrameLines = new HashSet<string>();
        static HashSet<string> frameLines;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int pendingScene = -1;
        static bool building;

        public static int sceneIndex = -1;
        public static TextWriter output = Console.Out;
        public static List<string> log = new List<string>();

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        public static void LoadScene(int index)
        {
            pendingScene = index;
        }

        // Runs an action at the start of the next frame, as a service's answer arrives.
        public static void Later(Action action)
        {
            lock (later)
            {
                later.Add(action);
            }
        }

        internal static void Print(string line)
        {
            lock (log)
            {
                // While Update runs, a line already printed in this frame or in the previous
                // frame's Update is dropped, so a message logged every frame appears only once;
                // Unity logs each call.
                if (frameLines != null && !frameLines.Add(line) || frameLines != null && lastFrameLines.Contains(line))
                {
                    return;
                }
                log.Add(line);
                output.WriteLine(line);
            }
        }

        /// <summary>
        /// Each frame runs the queued actions, Start, Update, due Invokes and ready coroutines,
        /// then any pending scene load; LateUpdate and FixedUpdate, which Unity also calls, never
        /// run here.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.unscaledTime += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Action[] actions;
            lock (later)
            {
                actions = later.ToArray();
                later.Clear();
            }
            foreach (Action a in actions)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", new object[0]);
                }
            }
            frameLines = new HashSet<string>();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b) && b.started)
                {
                    Call(b, "Update", new object[0]);
                }
            }
            lastFrameLines = frameLines;
            frameLines = null;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                foreach (KeyValuePair<float, string> i in b.invokes.ToArray())
                {
                    if (i.Key <= Time.time && !b.destroyed && b.invokes.Remove(i))
                    {
                        Call(b, i.Value, new object[0]);
                    }
                }
                foreach (Coroutine c in b.coroutines.ToArray())
                {
                    if (Live(b) && Ready(c))
                    {
                        Step(b, c);
                    }
                }
            }
            if (pendingScene >= 0)
            {
                Load(pendingScene);
            }
        }

        // Runs frames for that many seconds of real time.
        public static void Wait(float seconds)
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            float last = 0f;
            do
            {
                System.Threading.Thread.Sleep(15);
                float now = (float)watch.Elapsed.TotalSeconds;
                Frame(now - last);
                last = now;
            }
            while (last < seconds);
        }

        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                Destroy(go);
            }
            lock (later)
            {
                later.Clear();
            }
            pendingScene = -1;
            sceneIndex = -1;
            Time.time = 0f;
            Time.unscaledTime = 0f;
            Time.timeScale = 1f;
            log.Clear();
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Load(int index)
        {
            pendingScene = -1;
            foreach (GameObject go in Objects)
            {
                if (go.transform.parent == null && !go.persistent)
                {
                    Destroy(go);
                }
            }
            sceneIndex = index;
            building = true;
            try
            {
                scenes[index]();
            }
            finally
            {
                building = false;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                Wake(b);
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b))
                {
                    Call(b, "OnLevelWasLoaded", new object[] { index });
                }
            }
        }

        // Sends a message to every active behaviour, as Photon and the host do.
        public static void Broadcast(string methodName, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b))
                {
                    Call(b, methodName, args);
                }
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake", new object[0]);
                if (Live(b))
                {
                    Call(b, "OnEnable", new object[0]);
                }
            }
        }

        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                behaviours.Add(b);
                if (!building)
                {
                    Wake(b);
                }
            }
        }

        static List<GameObject> Tree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Tree(child.gameObject, list);
            }
            return list;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            List<GameObject> tree = Tree(go, new List<GameObject>());
            List<bool> before = new List<bool>();
            foreach (GameObject o in tree)
            {
                before.Add(o.activeInHierarchy);
            }
            go.activeValue = value;
            for (int i = 0; i < tree.Count && !building; i++)
            {
                if (before[i] == tree[i].activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in tree[i].components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.destroyed)
                    {
                        continue;
                    }
                    if (value && !b.awoken)
                    {
                        Wake(b);
                    }
                    else if (value && Live(b))
                    {
                        Call(b, "OnEnable", new object[0]);
                    }
                    else if (!value && b.awoken && b.enabled)
                    {
                        b.coroutines.Clear();
                        Call(b, "OnDisable", new object[0]);
                    }
                }
            }
        }

        internal static void Destroy(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (GameObject o in Tree(go, new List<GameObject>()))
            {
                bool active = o.activeInHierarchy;
                foreach (Component c in o.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken)
                    {
                        if (active && b.enabled)
                        {
                            Call(b, "OnDisable", new object[0]);
                        }
                        Call(b, "OnDestroy", new object[0]);
                    }
                }
            }
            go.transform.SetParent(null);
            foreach (GameObject o in Tree(go, new List<GameObject>()))
            {
                o.destroyed = true;
                objects.Remove(o);
                foreach (Component c in o.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour)
                    {
                        behaviours.Remove((MonoBehaviour)c);
                    }
                }
            }
        }

        static MethodInfo Find(Type type, string name, int count)
        {
            string key = type.FullName + "." + name + "/" + count;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && (m.GetParameters().Length == count || found == null && m.GetParameters().Length == 0))
                        {
                            found = m;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        // Calls a message on a behaviour; what it throws is logged and the loop goes on, as in Unity.
        internal static bool Call(MonoBehaviour b, string name, object[] args)
        {
            MethodInfo m = Find(b.GetType(), name, args.Length);
            if (m == null)
            {
                return false;
            }
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? new object[0] : args);
                if (result is IEnumerator)
                {
                    b.StartCoroutine((IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static bool Ready(Coroutine c)
        {
            if (c.waiting is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)c.waiting).keepWaiting;
            }
            if (c.waiting is Coroutine)
            {
                return ((Coroutine)c.waiting).done;
            }
            return Time.time >= c.resumeAt;
        }

        internal static void Step(MonoBehaviour b, Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    c.stack.Clear();
                }
                if (!more)
                {
                    if (c.stack.Count > 0)
                    {
                        c.stack.Pop();
                    }
                    continue;
                }
                c.waiting = top.Current;
                c.resumeAt = top.Current is WaitForSeconds ? Time.time + ((WaitForSeconds)top.Current).seconds : 0f;
                if (top.Current is IEnumerator)
                {
                    c.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                return;
            }
            c.done = true;
            b.coroutines.Remove(c);
        }

        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original is GameObject ? original as GameObject : (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = Copy(source, map);
            building = wasBuilding;
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component && !(pair.Value is Transform))
                {
                    Remap(pair.Value, map);
                }
            }
            if (!building)
            {
                foreach (GameObject o in Tree(copy, new List<GameObject>()))
                {
                    foreach (Component c in o.components.ToArray())
                    {
                        if (c is MonoBehaviour)
                        {
                            Wake((MonoBehaviour)c);
                        }
                    }
                }
            }
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.activeValue = source.activeValue;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // Copies every field, private and unserialized ones included, and shares lists and
                // other referenced objects with the original; Unity copies only serialized fields
                // and gives the clone its own lists.
                Component copy = (Component)c.CloneRaw();
                copy.gameObject = go;
                MonoBehaviour b = copy as MonoBehaviour;
                if (b != null)
                {
                    b.awoken = false;
                    b.started = false;
                    b.invokes = new List<KeyValuePair<float, string>>();
                    b.coroutines = new List<Coroutine>();
                }
                go.components.Add(copy);
                map[c] = copy;
                Added(copy);
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, map).transform.SetParent(go.transform);
            }
            return go;
        }

        static void Remap(Object target, Dictionary<Object, Object> map)
        {
            for (Type t = target.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(target);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                    {
                        f.SetValue(target, mapped);
                    }
                    else if (value is Object[])
                    {
                        // Only arrays are remapped, so a List field that refers to objects in the
                        // copied hierarchy still points at the originals, where Unity would point
                        // it at the copies.
                        Array copy = (Array)((Array)value).Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            Object item = (Object)copy.GetValue(i);
                            if (item != null && map.TryGetValue(item, out mapped))
                            {
                                copy.SetValue(mapped, i);
                            }
                        }
                        f.SetValue(target, copy);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }
    }
}
