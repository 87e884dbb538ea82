// Stand-in for the Unity engine's player loop: messages, coroutines, time, input, scene loading,
// and a text screen in place of the renderer. The host (example/ or a test) registers the scene
// builders, feeds input and calls Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames over every live object, and prints what a player would see.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;

        internal const BindingFlags AnyMember = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pendingScene;
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        private static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static double now, fixedClock;

        /// <summary>
        /// One frame of 1/60 s: pending Starts, fixed steps with physics, Updates, coroutine waits,
        /// destroys, then a pending scene load.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = Time.timeScale / 60f;
            now += Time.deltaTime;
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            for (fixedClock += Time.deltaTime; fixedClock > Time.fixedDeltaTime - 1e-6; fixedClock -= Time.fixedDeltaTime)
            {
                Call("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Call("Update");
            foreach (var waiting in routines.Where(r => r.wake < now + 1e-6).ToList())
            {
                routines.Remove(waiting);
                if (waiting.owner && waiting.owner.gameObject.activeInHierarchy)
                {
                    Run(waiting.owner, waiting.routine);
                }
            }
            doomed.ForEach(Remove);
            doomed.Clear();
            if (pendingScene != null)
            {
                objects.ToList().ForEach(Remove);
                routines.Clear();
                sceneName = pendingScene;
                pendingScene = null;
                scenes[sceneName]();
            }
            Input.down.Clear();
        }

        /// <summary>
        /// The scene, the time, the camera, and a line for each active object that shows something;
        /// identical lines once with a count.
        /// </summary>
        public static string Screen()
        {
            var lines = new List<string>();
            foreach (var shown in objects.Where(o => o.activeInHierarchy))
            {
                var sprite = shown.GetComponent<SpriteRenderer>()?.sprite;
                var text = shown.GetComponent<TMP_Text>();
                var image = shown.GetComponent<Image>();
                string looks = (sprite != null ? " sprite " + sprite.name : "") + (text != null ? $" text \"{text.text}\" {text.color}" : "")
                    + (image != null ? " image " + image.color : "");
                Vector2 at = shown.transform.position;
                if (looks != "")
                {
                    lines.Add($"  {shown.name} at ({at.x:0.0}, {at.y:0.0}):{looks}");
                }
            }
            var camera = objects.FirstOrDefault(o => o.name == "Main Camera");
            return $"== {sceneName}  t={now:0.00}s  camera {camera?.transform.position}\n"
                + string.Concat(lines.GroupBy(l => l).Select(g => g.Key + (g.Count() > 1 ? $"  x{g.Count()}" : "") + "\n"));
        }

        internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>
        /// Awake, once, then OnEnable, for the components of an object that has become active.
        /// </summary>
        internal static void Wake(GameObject gameObject)
        {
            gameObject.components.ForEach(Wake);
            gameObject.transform.children.Where(c => c.gameObject.activeInHierarchy).ToList().ForEach(c => Wake(c.gameObject));
        }

        internal static void Wake(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (!behaviour.awake)
                {
                    behaviour.awake = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.enabled)
                {
                    Send(behaviour, "OnEnable");
                }
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield; a WaitForSeconds holds it for that much scaled time.
        /// </summary>
        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                {
                    routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        internal static void Destroy(GameObject gameObject)
        {
            if (gameObject != null && !doomed.Contains(gameObject))
            {
                doomed.Add(gameObject);
            }
        }

        private static void Remove(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }
            gameObject.transform.children.ToList().ForEach(c => Remove(c.gameObject));
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awake))
            {
                if (behaviour.enabled && gameObject.activeInHierarchy)
                {
                    Send(behaviour, "OnDisable");
                }
                Send(behaviour, "OnDestroy");
            }
            gameObject.destroyed = true;
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            objects.Remove(gameObject);
        }

        /// <summary>
        /// Copies a whole hierarchy with its public and serialized fields; references into it are
        /// pointed at the copy, others shared. The copy wakes once it is whole.
        /// </summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var root = Clone(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(AnyMember).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object inside && map.TryGetValue(inside, out var copy) ? copy : value);
                    }
                }
            }
            root.name += "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            root.SetActive(true);
            return root;
        }

        private static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(parent != null && original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localAngle = original.transform.localAngle;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Skip(1))
            {
                map[component] = copy.Add(component.GetType());
            }
            original.transform.children.ForEach(c => Clone(c.gameObject, copy.transform, map));
            return copy;
        }

        private static void Call(string message) => Live<MonoBehaviour>().Where(b => b.enabled && b.started).ToList().ForEach(b => Send(b, message));

        internal static void Send(GameObject gameObject, string message, object argument)
        {
            gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, argument));
        }

        /// <summary>
        /// Calls the message's method by name, private ones included, the most derived first; an
        /// exception is printed, as the engine logs it, and the frame goes on.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            var key = (behaviour.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethod(message, AnyMember);
                }
                methods[key] = method;
            }
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    /// <summary>
    /// Frame time, scaled by timeScale, and the fixed step.
    /// </summary>
    public static class Time
    {
        public static float deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
    }

    /// <summary>
    /// The keys the scripts read.
    /// </summary>
    public enum KeyCode
    {
        None,
        Return,
        Escape,
        F
    }

    /// <summary>
    /// Keys and axes, fed by the host: a pressed key is down for one frame and held until released.
    /// </summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    /// <summary>
    /// Holds a coroutine for that much scaled time.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The console, on standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration) => Console.WriteLine($"DrawRay from {start} along {direction}");
    }

    /// <summary>
    /// Quit tells the host, which ends the run.
    /// </summary>
    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads a scene at the end of the frame with the builder the host registered under its name.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
