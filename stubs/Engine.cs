// A stand-in for the Unity engine, not Unity itself: the members that the project's scripts call, and
// the engine's own part that they rely on (objects and components, Awake/OnEnable/Start/Update,
// coroutines, frames, scene loading, PlayerPrefs). Engine is the part that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; like Unity's, it tests as false when null.
    /// </summary>
    public class Object
    {
        public string name;

        public static implicit operator bool(Object value)
        {
            // Only a null reference tests false here; Unity also gives false for an object that
            // has been destroyed.
            return !ReferenceEquals(value, null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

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
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }
    }

    public class Transform : Component
    {
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    /// <summary>
    /// An object of the loaded scene with its components. Its parent is handed to the constructor;
    /// it is active in the hierarchy when it and all its parents are active.
    /// </summary>
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private readonly List<GameObject> _children = new List<GameObject>();
        private bool _active = true;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
            // Every object gets a RectTransform as its first component, which transform reads by
            // index; Unity gives a new GameObject a plain Transform and takes no parent in the
            // constructor.
            AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public GameObject parent { get; private set; }

        public IReadOnlyList<GameObject> children { get { return _children; } }

        public IReadOnlyList<Component> components { get { return _components; } }

        public Transform transform { get { return (Transform)_components[0]; } }

        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy { get { return _active && (parent == null || parent.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            component.name = name;
            _components.Add(component);
            if (Engine.running && activeInHierarchy)
            {
                Engine.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in _components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (_active == value)
            {
                return;
            }
            var was = activeInHierarchy;
            _active = value;
            // Only a change to active is acted on: going inactive sends no OnDisable here, though
            // Unity sends it, and the object's coroutines end only at the next Frame rather than
            // at once.
            if (!was && activeInHierarchy && Engine.running)
            {
                Engine.Activate(this);
            }
        }
    }

    /// <summary>
    /// A running coroutine: stepped once a frame; it waits on a yielded AsyncOperation or Coroutine
    /// and runs a yielded IEnumerator as a nested routine.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _stack.Push(routine);
        }

        internal bool waitingOnNetwork { get { return _wait is AsyncOperation operation && !operation.isDone; } }

        internal void Step()
        {
            if (waitingOnNetwork || (_wait is Coroutine inner && !inner.done))
            {
                return;
            }
            _wait = null;
            while (!done && _stack.Count > 0)
            {
                var top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _wait = top.Current;
                return;
            }
            done = true;
        }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// A plain operation counts as finished at once here; in Unity isDone turns true only when
        /// the work is complete.
        /// </summary>
        public virtual bool isDone { get { return true; } }
    }

    /// <summary>
    /// The host's side of the engine: registers scene builders, loads scenes, runs frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static string _pendingScene;

        internal static bool running;

        /// <summary>
        /// Where the stand-in writes what a player would see outside the scene (links, screenshots).
        /// </summary>
        public static TextWriter Out = Console.Out;

        public static bool Quit { get; internal set; }

        public static string SceneName { get; private set; }

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        public static bool Busy { get { return _coroutines.Count > 0; } }

        public static bool WaitingOnNetwork { get { return _coroutines.Exists(c => c.waitingOnNetwork); } }

        public static void RegisterScene(string scene, Action build)
        {
            _scenes[scene] = build;
        }

        /// <summary>
        /// Drops the old scene, builds the new one, then wakes its active objects in build order.
        /// </summary>
        public static void LoadScene(string scene)
        {
            _pendingScene = null;
            _coroutines.Clear();
            objects.Clear();
            running = false;
            _scenes[scene]();
            SceneName = scene;
            running = true;
            foreach (var root in objects.ToArray())
            {
                if (root.parent == null && root.activeSelf)
                {
                    Activate(root);
                }
            }
        }

        internal static void RequestLoad(string scene)
        {
            _pendingScene = scene;
        }

        public static void Frame()
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (var gameObject in objects)
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (var component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.enabled && behaviour.awoken)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            foreach (var behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var coroutine in _coroutines.ToArray())
            {
                if (!coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                if (!coroutine.done)
                {
                    coroutine.Step();
                }
            }
            _coroutines.RemoveAll(c => c.done);
            Time.time += Time.deltaTime;
            if (_pendingScene != null)
            {
                LoadScene(_pendingScene);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            coroutine.Step();
            if (!coroutine.done)
            {
                _coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static void Activate(GameObject gameObject)
        {
            foreach (var component in gameObject.components)
            {
                Wake(component);
            }
            foreach (var child in gameObject.children)
            {
                if (child.activeSelf)
                {
                    Activate(child);
                }
            }
        }

        internal static void Wake(Component component)
        {
            if (!(component is MonoBehaviour behaviour))
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled)
            {
                Call(behaviour, "OnEnable");
            }
        }

        /// <summary>
        /// Calls a message method as Unity does: the most derived one, public or private.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string message)
        {
            var key = behaviour.GetType().FullName + "." + message;
            if (!_methods.TryGetValue(key, out var method))
            {
                for (var type = behaviour.GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _methods[key] = method;
            }
            try
            {
                // A message that returns IEnumerator, such as a coroutine Start, is invoked but
                // none of its body runs, as the returned iterator is dropped; Unity runs such a
                // Start as a coroutine.
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame counts as exactly one sixtieth of a second, and Frame adds it to time, so
        /// after 60 frames time has grown by 1; Unity measures real frame times and keeps time
        /// read-only.
        /// </summary>
        public static float deltaTime { get { return 1.0f / 60.0f; } }
        public static float time;
    }

    /// <summary>
    /// Kept in memory; Save writes them to one JSON file, which is read at first use.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static string _path = "playerprefs.json";

        public static string Path
        {
            get { return _path; }
            set { _path = value; _values = null; }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(_path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var value) && int.TryParse(value, out var number) ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static void Save()
        {
            // Nothing reaches the file without this call; Unity also writes the prefs when the
            // application quits.
            File.WriteAllText(_path, JsonSerializer.Serialize(Values));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("warning: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// As in Unity, the scene is loaded at the end of the frame.
        /// </summary>
        public static void LoadScene(string scene)
        {
            Engine.RequestLoad(scene);
        }
    }
}
