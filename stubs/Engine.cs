// Stand-in for the Unity engine's player loop, clock, touch input and application: the part of
// the engine that runs frames. Engine is not a Unity class: it is how the start and the tests
// register scenes, load the first one, run frames, set the fingers and reset everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame, pendingScene = -1;
        static AsyncOperation loading;

        /// <summary>
        /// Set by Application.Quit: the start takes no more steps.
        /// </summary>
        public static bool quit { get; internal set; }

        public static IEnumerable<GameObject> Objects => objects;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frame;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                Object.Destroy(go);
            scenes.Clear();
            routines.Clear();
            invokes.Clear();
            activeScene = pendingScene = -1;
            frame = 0;
            Time.now = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.touches = new Touch[0];
            PlayerPrefs.values.Clear();
            Random.generator = new System.Random(1);
            Advertisement.ready = true;
            Advertisement.result = ShowResult.Finished;
            SoundManager.Reset();
            SimplePool.Reset();
            quit = false;
        }

        /// <summary>
        /// Scenes take build indexes in the order they are added.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        public static void LoadFirstScene()
        {
            LoadScene(0);
            FinishLoad();
        }

        public static void SetFingers(params Touch[] fingers)
        {
            Input.touches = fingers;
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the body step run once per frame at the frame's scaled
                // deltaTime, and not at all while timeScale is 0; Unity runs them on its own fixed
                // timestep, zero or more times a frame.
                Call("FixedUpdate");
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.activeInHierarchy)
                        go.GetComponent<Rigidbody2D>()?.Step(Time.deltaTime);
                }
            }
            Call("Update");
            Resume(r => r.wait is double due ? Time.now + 1e-6 >= due
                : r.wait is AsyncOperation op ? op.isDone : r.wait == null && r.frame < frame);
            foreach (var invoke in invokes.ToArray())
            {
                if (Time.now + 1e-6 < invoke.due)
                    continue;
                invokes.Remove(invoke);
                if (invoke.target != null)
                    Send(invoke.target, invoke.method);
            }
            Call("LateUpdate");
            Resume(r => r.wait is WaitForEndOfFrame);
            if (pendingScene >= 0)
                FinishLoad();
        }

        internal static AsyncOperation LoadScene(int index)
        {
            pendingScene = index;
            return loading = new AsyncOperation();
        }

        /// <summary>
        /// Every object of the old scene goes, then the new scene's code builds its objects.
        /// </summary>
        static void FinishLoad()
        {
            foreach (GameObject go in objects.ToArray())
                Object.Destroy(go);
            routines.Clear();
            invokes.Clear();
            activeScene = pendingScene;
            pendingScene = -1;
            scenes[activeScene].build();
            loading.isDone = true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
                routines.Add(routine);
        }

        internal static void StopCoroutinesOfInactive()
        {
            routines.RemoveAll(r => r.owner == null || !r.owner.gameObject.activeInHierarchy);
        }

        static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            object current = routine.body.Current;
            routine.wait = current is WaitForSeconds wait ? Time.now + wait.seconds : current;
            routine.frame = frame;
            return true;
        }

        static void Resume(Predicate<Routine> ready)
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && ready(routine) && !Advance(routine))
                    routines.Remove(routine);
            }
        }

        /// <summary>
        /// Calls the named method on every behaviour of an active object, Start first on its
        /// first call.
        /// </summary>
        static void Call(string method)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour behaviour) || !go.activeInHierarchy || behaviour.destroyed)
                        continue;
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                    Send(behaviour, method);
                }
            }
        }

        static void Send(MonoBehaviour target, string method)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo info))
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception from a script leaves Frame here and skips the rest of the frame; Unity
            // logs it and goes on with the other scripts.
            info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float time => (float)now;
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;

        /// <summary>
        /// The first finger, as on a phone.
        /// </summary>
        public static Vector3 mousePosition => touchCount > 0 ? (Vector3)touches[0].position : Vector3.zero;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    /// <summary>
    /// Only position and phase here; Unity's Touch also carries fingerId, deltaPosition, tapCount
    /// and more.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public static class Application
    {
        public static void Quit()
        {
            Debug.Log("Application.Quit: the game ends");
            Engine.quit = true;
        }
    }
}
