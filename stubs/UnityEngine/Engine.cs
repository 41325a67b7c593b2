// Sostituisce Unity (stand-in semplice del motore): fotogrammi, tempo, input, scene e servizi statici
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Cio' che serve all'host per fare la parte del motore
    public static class Engine
    {
        internal static List<Component> pending; //I componenti in attesa di Awake mentre si carica una scena

        // Un fotogramma: Start, poi FixedUpdate e fisica se il tempo scorre, poi Update
        public static void Step()
        {
            Each("Start");
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            Each("Update");
            Input.last = new HashSet<KeyCode>(Input.held);
        }

        // Start solo per chi non e' partito, il resto solo per chi e' partito
        private static void Each(string method)
        {
            foreach (var b in Active<MonoBehaviour>())
            {
                if (b.gameObject.activeInHierarchy && b.started != (method == "Start"))
                {
                    b.started = true;
                    Call(b, method);
                }
            }
        }

        internal static List<T> Active<T>()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        // Come Unity, chiama i metodi per nome, anche privati
        internal static void Call(Component target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Send(GameObject target, string method, object arg)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>())
            {
                Call(b, method, arg);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => timeScale / 60f;
    }

    public static class Input
    {
        public static HashSet<KeyCode> held = new HashSet<KeyCode>(); //I tasti premuti, scelti dall'host
        internal static HashSet<KeyCode> last = new HashSet<KeyCode>();
        public static Dictionary<string, (KeyCode negative, KeyCode positive)> axes = new Dictionary<string, (KeyCode, KeyCode)>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !last.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !held.Contains(key) && last.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            var axis = axes[axisName];
            return (GetKey(axis.positive) ? 1f : 0f) - (GetKey(axis.negative) ? 1f : 0f);
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    // La console di Unity e' lo standard error
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene active;
        public static Action<string> build; //L'host costruisce la scena per nome

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Distrugge la scena, fa costruire la nuova, poi Awake in ordine di creazione
        public static void LoadScene(string sceneName)
        {
            foreach (var g in GameObject.all.ToList())
            {
                Object.Destroy(g);
            }
            active = new Scene { name = sceneName };
            Engine.pending = new List<Component>();
            build(sceneName);
            var awake = Engine.pending;
            Engine.pending = null;
            foreach (var c in awake.Where(c => c.gameObject.activeInHierarchy))
            {
                Engine.Call(c, "Awake");
            }
        }
    }
}
