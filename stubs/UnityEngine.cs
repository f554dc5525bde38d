// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI). Unity is a
// whole engine and is not here: this is a plain host that lets the game's scripts run, with only the
// members they call. Objects, transforms (position only: no rotation or scale), components,
// MonoBehaviour messages, input, time, box contacts and blank placeholders for art; no rendering,
// physics, sound or device. Engine, Input.Press/MoveTo/Release and SceneManager.LoadScene are the
// host's part, which Unity does and the example and tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Clones a GameObject with its children under the parent.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject copy = ((GameObject)original).Clone();
            copy.name += "(Clone)";
            copy.transform.parent = parent;
            return copy;
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, inScene;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        /// <summary>A new object in the current scene.</summary>
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            this.inScene = inScene;
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Kept => kept || (transform.parent != null && transform.parent.gameObject.Kept);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Adds the component; a MonoBehaviour added to an active object gets Awake.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Send("Awake");
            }
            return component;
        }

        /// <summary>The first active object of that name; a name with '/' is a path down the hierarchy.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/', 2);
            foreach (GameObject candidate in Engine.objects)
            {
                if (candidate.name != path[0] || !candidate.activeInHierarchy)
                {
                    continue;
                }
                Transform found = path.Length == 1 ? candidate.transform : candidate.transform.Find(path[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone().transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        /// <summary>The parent's position plus localPosition.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>The child of that name, or down a path such as "Sphere/posui".</summary>
        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found.children.FirstOrDefault(child => child.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public void Translate(Vector3 translation) => localPosition = localPosition + translation;
        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Calls the (private) method methodName after time seconds.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Animator : Behaviour { }

    public class Animation : Behaviour
    {
        private string playing;
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
        public bool IsPlaying(string name) => playing == name;
    }

    public class AudioSource : Behaviour
    {
        // How often Play was called: there is no sound here.
        public int playCount;
        public void Play() => playCount++;
    }

    /// <summary>A box of size around its object's position.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>A plain orthographic view: the camera's position at the screen's centre, screen z the depth.</summary>
    public class Camera : Behaviour
    {
        public const float unitsPerPixel = 0.02f;
        public Color backgroundColor;

        public static Camera main => Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / unitsPerPixel + Screen.width / 2f, d.y / unitsPerPixel + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position +
            new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition { get; private set; }
        private static bool down, up;

        /// <summary>True only in the frame the button went down.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        // The host's part: the player's finger, seen by the scripts in the next frame.
        public static void Press(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            down = true;
        }
        public static void MoveTo(float x, float y) => mousePosition = new Vector3(x, y, 0);
        public static void Release() => up = true;
        internal static void EndFrame() => down = up = false;
    }

    public static class Screen
    {
        public static int width = 640, height = 1136;
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept for the process.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>
    /// The game's art and prefabs are not in this repository: a load gives a blank placeholder named
    /// after the path's file, as Unity names an asset (a prefab is an empty GameObject kept outside the scene).
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path) => new GameObject(FileName(path), false);
        public static T Load<T>(string path) where T : Object, new() => new T { name = FileName(path) };
        private static string FileName(string path) => path.Substring(path.LastIndexOf('/') + 1);
    }

    /// <summary>The host's part: the frame loop and the scene's objects.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// One frame: Start where due, Update on every active MonoBehaviour, due Invokes, then contacts:
        /// boxes that begin to overlap get OnTriggerEnter when either is a trigger, else OnCollisionEnter.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.enabled && b.started))
            {
                behaviour.Send("Update");
            }
            foreach (var call in invokes.Where(call => call.due <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.target.gameObject.inScene)
                {
                    call.target.Send(call.method);
                }
            }
            List<Collider> colliders = Live<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 d = colliders[i].transform.position - colliders[j].transform.position;
                    Vector3 reach = (colliders[i].size + colliders[j].size) * 0.5f;
                    if (Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z)
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now.Where(pair => !touching.Contains(pair)))
            {
                Touch(a, b);
                Touch(b, a);
            }
            touching = now;
            Input.EndFrame();
        }

        /// <summary>The application quits: every object goes, with OnDestroy, those kept across loads too.</summary>
        public static void Quit() => Unload(true);

        internal static void Unload(bool everything)
        {
            foreach (GameObject gone in objects.Where(o => everything || !o.Kept).ToList())
            {
                objects.Remove(gone);
                gone.inScene = false;
                foreach (MonoBehaviour behaviour in gone.components.OfType<MonoBehaviour>())
                {
                    behaviour.Send("OnDestroy");
                }
            }
            touching.Clear();
        }

        private static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        private static void Touch(Collider self, Collider other)
        {
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (self.isTrigger || other.isTrigger)
                {
                    behaviour.Send("OnTriggerEnter", other);
                }
                else
                {
                    behaviour.Send("OnCollisionEnter", new Collision { gameObject = other.gameObject });
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene active;
        public static Scene GetActiveScene() => active;

        /// <summary>The old scene's objects go, with OnDestroy, except those kept by DontDestroyOnLoad.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.Unload(false);
            active.name = sceneName;
        }
    }
}

// MoveScript imports it; none of its members are used.
namespace UnityEngine.UI { }
