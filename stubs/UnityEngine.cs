// Stand-in for Unity's UnityEngine, the engine that runs H3VR, which can't be had here.
// Only what the plug-in and the example call: objects and components, the frame loop
// (Engine.RunFrame) and scene loading, as Unity runs them; no rendering, physics or sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object target) => target != null && !target.destroyed;

        // Copies the prefab's components with their public field values; fields that point at the
        // prefab's own components point at the copy's.
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            var map = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
            foreach (Component c in original.components.Skip(1))
                map[c] = copy.AddComponent(c.GetType());
            foreach (var pair in map.Where(p => p.Key is Component))
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(pair.Key);
                    field.SetValue(pair.Value, value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                }
            return copy;
        }

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static T[] FindObjectsOfType<T>() =>
            GameObject.InScene.SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component { }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> InScene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public Transform transform { get; }

        // asset: a prefab held by an asset bundle, never in a scene and never updated
        public GameObject(string name, bool asset = false)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (!asset) InScene.Add(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal void Destroy()
        {
            destroyed = true;
            InScene.Remove(this);
            foreach (Component c in components)
            {
                c.destroyed = true;
                Engine.Call(c, "OnDestroy");
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localPosition;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    // Unity's player loop: Start once on each new behaviour before its first Update, then Update on
    // every live behaviour, in the order they were made. An exception is logged and the loop goes on.
    public static class Engine
    {
        static readonly HashSet<Component> started = new HashSet<Component>();

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            var behaviours = GameObject.InScene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
                if (b && started.Add(b)) Call(b, "Start");
            foreach (MonoBehaviour b in behaviours)
                if (b) Call(b, "Update");
        }

        internal static void Call(Component target, string method)
        {
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public static class Application
    {
        // The game ends: every object, kept ones too, is destroyed.
        public static void Quit()
        {
            foreach (GameObject go in GameObject.InScene.ToList()) go.Destroy();
        }
    }

    public class AudioClip : Object { }

    // The sound device: it says which clip it plays.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("AudioSource: plays " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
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

        public static Scene GetActiveScene() => active;

        // Loads at once: the scene's objects are destroyed, those kept across scenes stay.
        public static void LoadScene(string sceneName)
        {
            active.name = sceneName;
            Time.timeSinceLevelLoad = 0f;
            foreach (GameObject go in GameObject.InScene.Where(g => !g.kept).ToList()) go.Destroy();
        }
    }
}
