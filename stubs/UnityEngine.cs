// Stand-in for the Unity engine, a host program that is not rebuilt here. It holds only what the
// game's scripts and the example call: objects, components, messages, Invoke, a frame loop of fixed
// steps (Engine), PlayerPrefs kept in a file, a UI slider and text, and scene loading. What the
// engine would show or play is one log line; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// An object counts as true here whenever the reference is not null; Unity's operator also
        /// gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public bool activeSelf { get; private set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                // In this stub, Awake waits for the next Engine.Run frame. Unity calls Awake on an
                // active object's new MonoBehaviour before AddComponent returns.
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            // The Transform is not in this list, so GetComponent<Transform>() gives null in this
            // stub, while Unity returns the object's Transform.
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the named method, private or public, on each MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // In this stub, an object with no method of that name ignores the message; Unity's
            // SendMessage by default logs an error when nothing receives it.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position and facing only: there is no rotation or scale.
    /// </summary>
    public class Transform : Component
    {
        Transform mParent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Vector3 forward { get; private set; } = new Vector3(0, 0, 1);

        public Transform parent
        {
            get => mParent;
            set
            {
                mParent?.children.Remove(this);
                mParent = value;
                mParent?.children.Add(this);
            }
        }

        public Transform root => mParent == null ? this : mParent.root;

        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.position + localPosition;
            set => localPosition = mParent == null ? value : value - mParent.position;
        }

        public Transform Find(string name)
        {
            // Only a direct child whose name matches exactly is found here; Unity's Transform.Find
            // also takes a slash-separated path to deeper children.
            return children.FirstOrDefault(child => child.gameObject.name == name);
        }

        public void LookAt(Vector3 worldPosition)
        {
            forward = (worldPosition - position).normalized;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.now + time));
        }

        public bool IsInvoking()
        {
            return Engine.invokes.Any(pending => pending.behaviour == this);
        }

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    /// <summary>
    /// The engine's frame loop, stand-in only.
    /// </summary>
    public static class Engine
    {
        public const double Step = 0.02;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour behaviour, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double now;

        /// <summary>
        /// Runs frames of Step for that much game time: Awake, then Start, then Update, then the
        /// Invokes that fall due once time has moved on by Step × timeScale.
        /// </summary>
        public static void Run(double seconds)
        {
            for (long frame = (long)Math.Round(seconds / Step); frame > 0; frame--)
            {
                foreach (MonoBehaviour behaviour in behaviours.ToList())
                {
                    if (!behaviour.awake && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.awake = true;
                        behaviour.Call("Awake");
                    }
                }
                foreach (MonoBehaviour behaviour in behaviours.ToList())
                {
                    if (behaviour.awake && !behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.started = true;
                        behaviour.Call("Start");
                    }
                }
                Time.deltaTime = (float)Step * Time.timeScale;
                foreach (MonoBehaviour behaviour in behaviours.ToList())
                {
                    if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.Call("Update");
                    }
                }
                now += Step * Time.timeScale;
                while (invokes.Count > 0 && invokes.Min(pending => pending.due) <= now + 1e-9)
                {
                    var pending = invokes.OrderBy(invoke => invoke.due).First();
                    invokes.Remove(pending);
                    pending.behaviour.Call(pending.method);
                }
            }
        }

        internal static void Clear()
        {
            behaviours.Clear();
            invokes.Clear();
        }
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

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => magnitude > 0 ? new Vector3(x / magnitude, y / magnitude, z / magnitude) : this;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    /// <summary>
    /// What a collision hands each side: the other object and the speed they met at.
    /// </summary>
    public class Collision
    {
        public readonly GameObject gameObject;
        public readonly Vector3 relativeVelocity;

        public Collision(GameObject other, Vector3 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
        }

        public Transform transform => gameObject.transform;
    }

    public class Collider : Component
    {
    }

    public class Camera : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
            Debug.Log("sound: " + gameObject.name);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class Animator : Behaviour
    {
        /// <summary>The last trigger set, so that the host can tell a shown screen.</summary>
        public string trigger;

        public void SetTrigger(string name)
        {
            trigger = name;
            Debug.Log(gameObject.name + ": animator trigger " + name);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Saved data, kept in one file in the working directory and written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                    {
                        foreach (string[] pair in File.ReadAllLines(FileName).Select(line => line.Split('\t', 2)))
                        {
                            values[pair[0]] = pair[1];
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(FileName, values.Select(pair => pair.Key + "\t" + pair.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FileName);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public class SliderEvent
        {
            Action<float> listeners;

            public void AddListener(Action<float> call)
            {
                listeners += call;
            }

            internal void Invoke(float value)
            {
                listeners?.Invoke(value);
            }
        }

        public float minValue = 0, maxValue = 1;
        public readonly SliderEvent onValueChanged = new SliderEvent();
        float mValue;

        /// <summary>Always within minValue and maxValue; a real change raises onValueChanged.</summary>
        public float value
        {
            get => mValue;
            set
            {
                float clamped = Math.Clamp(value, minValue, maxValue);
                if (clamped != mValue)
                {
                    mValue = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static Scene active;

        /// <summary>Raised once a scene is made active, for the host to build its objects.</summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>Drops the current scene's objects and their pending Invokes.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Debug.Log("scene " + sceneBuildIndex + " loaded");
            Engine.Clear();
            active = new Scene { buildIndex = sceneBuildIndex };
            // The scene is built and active before LoadScene returns in this stub; Unity completes
            // the load on the next frame and passes a LoadSceneMode with sceneLoaded.
            sceneLoaded?.Invoke(active);
        }
    }
}
