// Stand-in for the Unity engine, not the engine: the player loop, time, input, randomness, logging
// and scene loading. Engine, Input.Press/Release and SceneManager.sceneLoaded are the host's part:
// what the engine and the editor's settings would do, driven by example/ and tests/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static string sceneToLoad;

        // The scenes of the build settings, in order.
        public static string[] scenesInBuild = new string[0];

        // A prefab is kept out of the scene: Find doesn't see it and its behaviours never run.
        public static GameObject Prefab(string name, params Type[] components) => new GameObject(name, false, components);

        public static void Run(float seconds)
        {
            for (var frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--) Frame();
        }

        public static void Frame()
        {
            Time.frames++;
            var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => b.enabled && b.gameObject.activeSelf && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // Each frame runs FixedUpdate once and then Update once, whereas Unity may run
            // FixedUpdate zero or several times in a frame.
            foreach (var method in new[] { "FixedUpdate", "Update" })
                foreach (var behaviour in behaviours)
                    if (behaviour.enabled && behaviour.started && behaviour.gameObject.activeSelf) Call(behaviour, method);
            foreach (var waiting in routines.ToList())
                if (Time.time >= waiting.until - 1e-4f)
                {
                    routines.Remove(waiting);
                    Resume(waiting.owner, waiting.routine);
                }
            foreach (var obj in doomed)
            {
                objects.Remove(obj);
                routines.RemoveAll(r => r.owner.gameObject == obj);
            }
            doomed.Clear();
            Input.EndFrame();
            if (sceneToLoad == null) return;
            var sceneName = sceneToLoad;
            sceneToLoad = null;
            objects.Clear();
            routines.Clear();
            SceneManager.Activate(sceneName);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            // A yield other than WaitForSeconds is due at once, so a routine started in Start or
            // Update resumes later in the same frame. Unity resumes it in the next frame.
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        internal static void Call(MonoBehaviour behaviour, string methodName, object value = null)
        {
            var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null,
                method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        internal static int frames;
        /// <summary>
        /// Fixed at 0.02 s, so Time.time is exactly frames times 0.02; in Unity deltaTime varies
        /// from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => frames * deltaTime;
    }

    public enum KeyCode { Space, A, D, E, F, Q, LeftArrow, RightArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key)) up.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Any button name but Jump gives false here, whereas Unity throws for a name that is not
        /// set up.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);

        /// <summary>
        /// Keys give -1, 0 or 1 at once, without the smoothing of Unity's default input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axisName != "Horizontal" ? 0
            : (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);
        public static float value => (float)generator.NextDouble();
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
    }

    // Nothing is drawn.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        // The host builds a scene's objects here when it becomes active; they run from the next frame.
        public static Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // Carried out at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static void LoadScene(int sceneBuildIndex) => LoadScene(Engine.scenesInBuild[sceneBuildIndex]);

        internal static void Activate(string sceneName)
        {
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active);
        }
    }
}
