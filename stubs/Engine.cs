// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host call.
// Objects live in a plain scene tree; a frame runs Start, Update, FixedUpdate, coroutines, a plain
// physics step (overlaps only, no collision response) and then pending destroys. Nothing is drawn.
// The host's hooks are the Engine class: run a frame, feed a tap, mark a prefab, clear everything.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>A destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Copies the whole hierarchy, names the copy "name(Clone)" and points the copy's fields that
        /// referred inside the original at the copy's own objects; Awake runs at once.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            List<Component> copied = new List<Component>();
            GameObject copy = Copy(source, null, copies, copied);
            copy.name = source.name + "(Clone)";
            // The rotation argument is ignored; Unity applies it.
            copy.transform.position = position;
            foreach (Component component in copied)
            {
                for (System.Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = field.GetValue(component) as Object, mapped;
                        if ((object)value != null && copies.TryGetValue(value, out mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            foreach (MonoBehaviour behaviour in copied.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy))
            {
                Engine.Send(behaviour, "Awake");
            }
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies, List<Component> copied)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                // A shallow copy: a list or array field stays shared by original and copy, and
                // references inside it are not remapped; Unity gives the copy its own.
                Component clone = (Component)component.MemberwiseClone();
                clone.id = ++nextId;
                clone.gameObject = copy;
                if (clone is MonoBehaviour)
                {
                    ((MonoBehaviour)clone).started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
                copied.Add(clone);
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies, copied);
            }
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>Acts at the end of the frame in which t seconds of scaled time have passed.</summary>
        public static void Destroy(Object obj, float t) { Engine.destroys.Add(new Engine.Pending { target = obj, time = t }); }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform root = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            // Here a child marks its whole root kept; Unity applies DontDestroyOnLoad only to root
            // objects.
            root.gameObject.keep = true;
        }

        public static Object[] FindObjectsOfType(System.Type type)
        {
            // Only components are searched, so asking for GameObject finds none, unlike Unity.
            return Engine.Live().SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        /// <summary>
        /// Any string is taken; Unity throws when assigned a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            components.Add(new RectTransform { gameObject = this });
            Engine.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Sends no Awake, OnEnable or OnDisable; Unity sends them when activation changes.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour && activeInHierarchy)
            {
                Engine.Send((MonoBehaviour)(Component)component, "Awake");
            }
            return component;
        }

        public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(go => go.name == name); }
        public static GameObject FindWithTag(string tag) { return Engine.Live().FirstOrDefault(go => go.tag == tag); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield now; the rest runs in the frames' coroutine step.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.routines.Add(new Engine.Routine { owner = this, routine = routine, wait = Engine.Seconds(routine.Current) });
            }
        }
    }

    /// <summary>Every transform is a RectTransform: position is the parent's position plus localPosition.</summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if ((object)parentTransform == null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
                parentTransform = value;
                if ((object)value == null) Engine.roots.Add(gameObject); else value.children.Add(this);
                position = world;
            }
        }

        public Vector3 InverseTransformPoint(Vector3 position) { return position - this.position; }
    }

    public class RectTransform : Transform
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public bool simulated = true;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Every frame lasts a fixed 0.02 s of unscaled time; in Unity deltaTime is the measured
        /// frame time.
        /// </summary>
        public static float deltaTime { get { return 0.02f * timeScale; } }
        public static float unscaledDeltaTime { get { return 0.02f; } }
    }

    /// <summary>Reports the tap the host feeds, for one frame.</summary>
    public static class Input
    {
        internal static bool tapped;
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonUp(int button) { return tapped && button == 0; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { System.Console.WriteLine("Open URL: " + url); }
    }

    /// <summary>Kept in a file, loaded at first use and written by Save; the host sets the file's path.</summary>
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, string> values;

        public static string path { set { file = value; values = null; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                    {
                        int equals = line.IndexOf('=');
                        values[line.Substring(0, equals)] = line.Substring(equals + 1);
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key) { int value; int.TryParse(GetString(key), out value); return value; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static string GetString(string key) { string value; return Values.TryGetValue(key, out value) ? value : ""; }
        public static void SetString(string key, string value) { Values[key] = value; }
        /// <summary>
        /// Nothing is written unless Save is called; Unity also writes the preferences on quit.
        /// </summary>
        public static void Save() { File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value)); }
    }

    /// <summary>A blank placeholder.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A silent placeholder.</summary>
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing and makes no object; Unity creates a temporary AudioSource to play the
        /// clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    /// <summary>Draws nothing; Simulate advances the effect's time.</summary>
    public class ParticleSystem : Component
    {
        public float time;

        public void Simulate(float t, bool withChildren, bool restart) { time = (restart ? 0 : time) + t; }
    }

    /// <summary>The host's side of the engine.</summary>
    public static class Engine
    {
        internal class Pending { public Object target; public float time; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator routine; public float wait; }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Pending> destroys = new List<Pending>();
        internal static List<Routine> routines = new List<Routine>();
        static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();
        static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        /// <summary>The next frame reports a lifted finger at screen point x, y.</summary>
        public static void Tap(float x, float y)
        {
            Input.tapped = true;
            Input.mousePosition = new Vector3(x, y, 0);
        }

        /// <summary>Takes a root object out of the scene, to be copied with Instantiate only.</summary>
        public static void Prefab(GameObject prefab) { roots.Remove(prefab); }

        /// <summary>Destroys every object, those kept across scene loads too, and restores time.</summary>
        public static void Reset()
        {
            Unload(true);
            destroys.Clear();
            routines.Clear();
            touching.Clear();
            Time.timeScale = 1f;
        }

        public static void Frame()
        {
            // Update runs before FixedUpdate and physics here; Unity steps FixedUpdate and physics
            // before Update, possibly several times a frame.
            Call("Update");
            Call("FixedUpdate");
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if ((routine.wait -= Time.deltaTime) <= 0)
                {
                    if (routine.routine.MoveNext()) routine.wait = Seconds(routine.routine.Current); else routines.Remove(routine);
                }
            }
            Call(null);
            Physics();
            foreach (Pending pending in destroys.ToList())
            {
                if ((pending.time -= Time.deltaTime) <= 0)
                {
                    destroys.Remove(pending);
                    DestroyNow(pending.target);
                }
            }
            Input.tapped = false;
        }

        internal static float Seconds(object yielded)
        {
            WaitForSeconds wait = yielded as WaitForSeconds;
            return wait == null ? 0 : wait.seconds;
        }

        internal static List<GameObject> Live()
        {
            List<GameObject> live = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                Collect(root, live);
            }
            return live;
        }

        static void Collect(GameObject go, List<GameObject> live)
        {
            if (!go.activeSelf)
            {
                return;
            }
            live.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, live);
            }
        }

        /// <summary>Starts the behaviours not yet started, parents first, then sends them the message.</summary>
        static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
            {
                if (behaviour == null || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                if (message != null)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>Calls the behaviour's method of that name, private or public; an exception is logged.</summary>
        internal static void Send(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method;
            if (!methods.TryGetValue((behaviour.GetType(), name), out method))
            {
                methods[(behaviour.GetType(), name)] = method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                if (method != null) method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>
        /// Moves the simulated bodies, then tells each pair of active colliders that overlap: a trigger
        /// pair gets OnTrigger*2D with the other collider, any other pair OnCollision*2D.
        /// </summary>
        static void Physics()
        {
            List<GameObject> live = Live();
            foreach (Rigidbody2D body in live.SelectMany(go => go.components.OfType<Rigidbody2D>()))
            {
                if (body.simulated && !body.isKinematic)
                {
                    // No gravity: a body moves only by its velocity, while a Unity dynamic body
                    // also falls under gravity by default.
                    body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);
                }
            }
            List<Collider2D> colliders = live.SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            Vector2[] centre = colliders.Select(c => (Vector2)c.transform.position).ToArray();
            Vector2[] half = colliders.Select(c => c is BoxCollider2D ? ((BoxCollider2D)c).size * 0.5f : Vector2.zero).ToArray();
            float[] radius = colliders.Select(c => c is CircleCollider2D ? ((CircleCollider2D)c).radius : 0).ToArray();
            Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
            // Sorted by left edge, each collider is checked only against those that start before it ends.
            int[] order = Enumerable.Range(0, colliders.Count).OrderBy(k => centre[k].x - half[k].x - radius[k]).ToArray();
            for (int p = 0; p < order.Length; p++)
            {
                for (int q = p + 1; q < order.Length; q++)
                {
                    int i = order[p], j = order[q];
                    if (centre[j].x - half[j].x - radius[j] >= centre[i].x + half[i].x + radius[i])
                    {
                        break;
                    }
                    // Colliders are boxes (half size) with rounded corners (radius): a circle is a point box.
                    Vector2 d = centre[i] - centre[j];
                    float sx = System.Math.Abs(d.x) - half[i].x - half[j].x, sy = System.Math.Abs(d.y) - half[i].y - half[j].y;
                    Vector2 gap = new Vector2(System.Math.Max(sx, 0) * System.Math.Sign(d.x), System.Math.Max(sy, 0) * System.Math.Sign(d.y));
                    float reach = radius[i] + radius[j];
                    if ((sx < 0 && sy < 0) || gap.sqrMagnitude < reach * reach)
                    {
                        Collider2D a = colliders[i], b = colliders[j];
                        (Collider2D, Collider2D) pair = a.id < b.id ? (a, b) : (b, a);
                        // Every overlapping pair is reported, even with no Rigidbody2D on either;
                        // Unity reports contacts only where one of the two has a Rigidbody2D.
                        now[pair] = a.isTrigger || b.isTrigger;
                        Report(a, b, now[pair], touching.ContainsKey(pair) ? "Stay" : "Enter", (gap == Vector2.zero ? d : gap).normalized);
                    }
                }
            }
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in touching.Where(p => !now.ContainsKey(p.Key)))
            {
                Report(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit", Vector2.zero);
            }
            touching = now;
        }

        static void Report(Collider2D a, Collider2D b, bool trigger, string phase, Vector2 normal)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Tell(a, message, trigger ? (object)b : new Collision2D { gameObject = b.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } });
            Tell(b, message, trigger ? (object)a : new Collision2D { gameObject = a.gameObject, contacts = new[] { new ContactPoint2D { normal = normal * -1 } } });
        }

        static void Tell(Collider2D to, string message, object other)
        {
            if (to == null || !to.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in to.gameObject.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.enabled)
                {
                    Send(behaviour, message, other);
                }
            }
        }

        /// <summary>Destroys every root object, or all but those kept with DontDestroyOnLoad.</summary>
        internal static void Unload(bool all)
        {
            foreach (GameObject root in roots.Where(r => all || !r.keep).ToList())
            {
                DestroyNow(root);
            }
        }

        static void DestroyNow(Object target)
        {
            // Destroying a component does nothing here; Unity removes it.
            GameObject go = target as GameObject;
            if (target == null || go == null)
            {
                return;
            }
            if (go.transform.parent == null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
            // No OnDisable or OnDestroy is sent; Unity calls them.
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }
    }
}
