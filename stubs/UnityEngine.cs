// Stand-in for the Unity engine (UnityEngine), which can't run here. It is not the engine: a plain
// scene of GameObjects and a player loop that the start (example/) and the tests drive frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public string name
        {
            get { return this is Component component ? component.gameObject.name : objectName; }
            set { objectName = value; }
        }

        public static void Destroy(Object obj)
        {
            // A component passed here removes nothing, and a GameObject leaves the scene at once;
            // Unity destroys components too, and only after the current frame's updates.
            Engine.scene.Remove(obj as GameObject);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        bool active;

        public GameObject(string name)
        {
            this.name = name;
            active = true;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only sets the flag: unlike Unity, activating an object later runs no Awake or OnEnable
        /// for scripts added while it was inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        // Awake runs when a script is added to an active object.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script && activeInHierarchy)
            {
                script.Call("Awake");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Calls the method, whatever its access, on each script of this object.
        public void SendMessage(string methodName, params object[] args)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                // Calls each method of that name with any number of arguments and is silent when
                // none exists; Unity passes at most one argument and logs an error when no script
                // receives the message.
                script.Call(methodName, args);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.Find(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.scene.Find(go => go.tag == tag && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length)
            {
                return;
            }
            try
            {
                ParameterInfo[] parameters = method.GetParameters();
                method.Invoke(this, args.Select((arg, i) => arg is string && parameters[i].ParameterType != typeof(string) ? Convert.ChangeType(arg, parameters[i].ParameterType, CultureInfo.InvariantCulture) : arg).ToArray());
            }
            catch (Exception e)
            {
                // As in Unity, an exception in a script is logged and the game goes on.
                Exception cause = e.InnerException ?? e;
                Debug.Log(cause.GetType().Name + ": " + cause.Message);
            }
        }

        // The coroutine runs to its first yield at once.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.Schedule(routine.Current is WaitForSeconds wait ? wait.seconds : 0, () => StartCoroutine(routine));
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(time, () => Call(methodName));
        }
    }

    // The player loop: Start once before the first Update, Update for active and enabled scripts,
    // then due Invokes and coroutines, then trigger checks.
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(double due, int frame, Action action)> waiting = new List<(double, int, Action)>();
        static double now;
        static int frame;

        public static void Reset()
        {
            scene.Clear();
            waiting.Clear();
            now = 0;
        }

        internal static void Schedule(float delay, Action action)
        {
            waiting.Add((now + delay, frame, action));
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (string message in new[] { "Start", "Update" })
            {
                foreach (MonoBehaviour script in scene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
                {
                    if (script.enabled && script.gameObject.activeInHierarchy)
                    {
                        if (!script.started)
                        {
                            script.started = true;
                            script.Call("Start");
                        }
                        if (message == "Update")
                        {
                            script.Call("Update");
                        }
                    }
                }
            }
            for (;;)
            {
                var due = waiting.Where(entry => entry.frame < frame && entry.due <= now + 1e-6).OrderBy(entry => entry.due).Take(1).ToList();
                if (due.Count == 0)
                {
                    break;
                }
                waiting.Remove(due[0]);
                due[0].action();
            }
            Physics.CheckTriggers();
            Input.released.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    /// <summary>
    /// Only four keys exist here, unlike Unity's full KeyCode.
    /// </summary>
    public enum KeyCode { C, LeftShift, P, X }

    public static class Input
    {
        // The keys the start released for the frame it runs.
        public static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key);
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position is not tied to the parent, so moving a parent leaves its children where they
        /// are, unlike Unity; forward is a stored value that only LookAt changes, not one taken
        /// from a rotation.
        /// </summary>
        public Vector3 position;
        public Vector3 forward = new Vector3(0, 0, 1);
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Vector3 worldPosition)
        {
            forward = (worldPosition - position).normalized;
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

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : this; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x}, {y}, {z})");
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static readonly Color red = new Color(1, 0, 0, 1);
        public static readonly Color green = new Color(0, 1, 0, 1);
        public static readonly Color white = new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing, whereas Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state = "";

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays set here, since no transition consumes it as one would in Unity.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }

        // Enters the state, as the controller's transitions would.
        public void Play(string stateName)
        {
            state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        public AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// No clip plays: isPlaying stays true until Stop, while in Unity it also ends when the
        /// clip does.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public override string ToString()
        {
            return name + string.Concat(floats.Select(pair => FormattableString.Invariant($" {pair.Key} {pair.Value}")));
        }
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
}
