// Stand-in for the Unity engine, not the engine: game objects, components and the frame loop that
// the host runs. No rendering and no physics forces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity promises no order among matches; this stub returns the first match in creation
        /// order.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Components of the loaded scene's active objects, in the order the objects were made.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, this stub calls no Awake or OnEnable; a script first hears from the
            // engine in the Start pass of the next RunFrame.
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 TransformVector(Vector3 vector) => rotation * vector;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    /// <summary>The engine's part, run by the host: one call is one frame.</summary>
    public static class Engine
    {
        public static void RunFrame()
        {
            SceneManager.LoadRequested();
            List<MonoBehaviour> behaviours = SceneManager.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.gameObject.activeSelf)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            foreach (var method in new[] { "Update", "LateUpdate" })
            {
                foreach (var behaviour in behaviours)
                {
                    if (behaviour.started && behaviour.gameObject.activeSelf) behaviour.Call(method);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime; // set by the host each frame
    }

    public enum KeyCode { W, A, S, D, Space }

    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(); // set by the host
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("Log: " + message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static bool quitRequested; // read by the host
        /// <summary>
        /// This stub only sets the flag; Unity's Quit ends the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action<string> sceneBuilder; // the host makes a scene's objects by name
        public static string loadedScene;
        static string requestedScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();

        public static void LoadScene(string sceneName) => requestedScene = sceneName;

        internal static void LoadRequested()
        {
            if (requestedScene == null) return;
            objects.Clear();
            loadedScene = requestedScene;
            requestedScene = null;
            sceneBuilder(loadedScene);
        }
    }
}
