// Stand-in for the Unity engine, which can't be had here and is not rebuilt: a scene is a flat list
// of game objects, and EngineLoop.Frame runs one frame of it for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// The first component of that type on an active object of the current scene, else null.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject obj in EngineLoop.objects)
                if (obj.activeSelf)
                    foreach (Component component in obj.components)
                        if (type.IsInstanceOfType(component))
                            return component;
            return null;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        // There is no hierarchy here, so an object is active in it exactly when it is active itself.
        public bool activeInHierarchy { get { return activeSelf; } }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.name = name;
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.Find(component => component is T) as T;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineLoop.objects.Find(obj => obj.activeSelf && obj.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.Resume(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.Schedule(this, time, () => EngineLoop.Call(this, methodName));
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        // Static, so it lasts across scene loads as in Unity.
        public static float timeScale = 1;
    }

    /// <summary>
    /// Kept in memory for the whole run; an unset key reads 0.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            ints.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class Application
    {
        // A scene's build index is the order in which it was first loaded, so the host loads the
        // menu first to make it scene 0.
        static readonly List<string> levels = new List<string>();

        public static string loadedLevelName { get; private set; }
        public static int loadedLevel { get { return levels.IndexOf(loadedLevelName); } }
        // There is no browser here, so the last address opened is kept and printed.
        public static string openedURL { get; private set; }

        public static void LoadLevel(int index)
        {
            LoadLevel(levels[index]);
        }

        public static void LoadLevel(string name)
        {
            if (!levels.Contains(name))
                levels.Add(name);
            loadedLevelName = name;
            Console.WriteLine("Scene loaded: " + name);
            EngineLoop.Load(name);
        }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("Opened " + url);
        }
    }

    /// <summary>
    /// Stand-in for the achievement service, which is not rebuilt: progress is kept by id and every
    /// report succeeds.
    /// </summary>
    public static class Social
    {
        public static readonly Dictionary<string, double> reported = new Dictionary<string, double>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reported[achievementID] = progress;
            Console.WriteLine("Achievement " + achievementID + " at " + progress);
            callback(true);
        }
    }

    /// <summary>
    /// The host's entry: the current scene's objects, what loads a scene's objects, and one frame.
    /// </summary>
    public static class EngineLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        // Called by every scene load to create that scene's objects.
        public static Action<string> sceneLoaded;

        class Timer
        {
            public double due;
            public int frame;
            public Action run;
        }

        static readonly List<Timer> timers = new List<Timer>();
        static double time;
        static int frame;
        static int loads;

        /// <summary>
        /// Start for each behaviour not yet started, Update for each, then the coroutines and
        /// invokes that are due; the rest of the frame is dropped once one of them loads a scene.
        /// </summary>
        public static void Frame(float realStep)
        {
            int scene = loads;
            frame++;
            Time.deltaTime = realStep * Time.timeScale;
            time += Time.deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject obj in objects)
                if (obj.activeSelf)
                    foreach (Component component in obj.components)
                        if (component is MonoBehaviour)
                            behaviours.Add((MonoBehaviour)component);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started)
                    continue;
                behaviour.started = true;
                Call(behaviour, "Start");
                if (loads != scene)
                    return;
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "Update");
                if (loads != scene)
                    return;
            }
            foreach (Timer timer in timers.ToArray())
            {
                if (timer.due > time || timer.frame > frame)
                    continue;
                timers.Remove(timer);
                timer.run();
                if (loads != scene)
                    return;
            }
        }

        internal static void Load(string name)
        {
            objects.Clear();
            timers.Clear();
            loads++;
            if (sceneLoaded != null)
                sceneLoaded(name);
        }

        internal static void Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(behaviour, null);
        }

        // Runs the coroutine to its next yield: null resumes it next frame, WaitForSeconds after
        // that much scaled time.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext())
                return;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            Schedule(owner, wait == null ? 0 : wait.seconds, () => Resume(owner, routine));
        }

        internal static void Schedule(MonoBehaviour owner, float delay, Action run)
        {
            // What an object of an unloaded scene leaves running is dropped with it.
            if (objects.Contains(owner.gameObject))
                timers.Add(new Timer { due = time + delay, frame = frame + 1, run = run });
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
}
