// A plain stand-in for the Unity engine, which is not rebuilt here: the frame loop, the build
// settings and scene loads, time, input and the other static services the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's entry points: it registers the build settings, runs frames and starts anew.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroys = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene active;
        static readonly List<Routine> routines = new List<Routine>();
        static int pendingLoad = -1;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
        }

        public static IEnumerable<GameObject> Objects => objects;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>
        /// Keeps the object outside the scene (not updated, not seen by physics) until it is cloned.
        /// </summary>
        public static void Prefab(GameObject original)
        {
            objects.Remove(original);
            foreach (Transform child in original.transform.children)
            {
                Prefab(child.gameObject);
            }
        }

        /// <summary>
        /// Drops every object, routine, scene and input, so the host starts from nothing.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Remove(go);
            }
            destroys.Clear();
            routines.Clear();
            scenes.Clear();
            Physics2D.contacts.Clear();
            Input.axes.Clear();
            pendingLoad = -1;
            Time.frameCount = 0;
            Application.hasQuit = false;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            MonoBehaviour[] scripts = Live<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts.Where(s => !s.awake))
            {
                script.awake = true;
                Call(script, "Awake");
            }
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            Physics2D.Step();
            foreach (MonoBehaviour script in Live<MonoBehaviour>().Where(s => s.enabled && s.started))
            {
                Call(script, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner == null || (Time.Reached(routine.until) && !Advance(routine)))
                {
                    routines.Remove(routine);
                }
            }
            foreach (Animator animator in Live<Animator>())
            {
                animator.Step();
            }
            foreach (GameObject go in destroys.ToArray())
            {
                Remove(go);
            }
            destroys.Clear();
            LoadPending();
        }

        internal static T[] Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Calls an engine message by name on every script of the object. A script's exception is
        /// logged and the frame goes on, as in the engine.
        /// </summary>
        internal static void Send(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToArray())
            {
                Call(script, message, args);
            }
        }

        static void Call(MonoBehaviour script, string message, params object[] args)
        {
            try
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
        }

        static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                return false;
            }
            routine.until = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
            return true;
        }

        internal static void Load(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                throw new ArgumentException("Scene " + index + " is not in the build settings");
            }
            pendingLoad = index;
        }

        /// <summary>
        /// Every object not kept by DontDestroyOnLoad goes, then the scene's builder runs.
        /// </summary>
        static void LoadPending()
        {
            int index = pendingLoad;
            if (index < 0)
            {
                return;
            }
            pendingLoad = -1;
            foreach (GameObject go in objects.ToArray().Where(o => !Kept(o)))
            {
                Remove(go);
            }
            active = new Scene(scenes[index].name, index);
            scenes[index].build();
        }

        static bool Kept(GameObject go) => go.kept || (go.transform.parent != null && Kept(go.transform.parent.gameObject));

        static void Remove(GameObject go)
        {
            if (go.isDestroyed)
            {
                return;
            }
            go.isDestroyed = true;
            objects.Remove(go);
            go.transform.Attach(null);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
        }
    }

    public static class Time
    {
        internal static int frameCount;

        public static float deltaTime => 0.02f;

        public static float time => frameCount * deltaTime;

        /// <summary>
        /// Whether a moment has come, allowing for float rounding of the frame times.
        /// </summary>
        internal static bool Reached(float moment) => time >= moment - 0.001f;
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit: the host should stop.
        /// </summary>
        public static bool hasQuit { get; internal set; }

        public static void Quit() => hasQuit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        public static int width => 1920;

        public static int height => 1080;
    }

    /// <summary>
    /// Axes and the pointer hold what the host set.
    /// </summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }

        public int buildIndex { get; }
    }

    /// <summary>
    /// A load takes effect at the end of the frame. A scene not in the build settings is an error.
    /// </summary>
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.scenes.Count;

        public static Scene GetActiveScene() => Host.active;

        public static void LoadScene(int sceneBuildIndex) => Host.Load(sceneBuildIndex);

        public static void LoadScene(string sceneName)
        {
            int index = Host.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + sceneName + "' is not in the build settings");
            }
            Host.Load(index);
        }
    }
}
