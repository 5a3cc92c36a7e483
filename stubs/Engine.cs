// Stand-in for the Unity engine: the frame loop (Awake, OnEnable, Start, FixedUpdate, Update),
// coroutines, destroys, scene loads, and the few calls by which a host (example/ and the tests)
// does the engine's part: stepping frames, pressing keys, reporting contacts, setting fields.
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
        private class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public int frame;
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<(Object target, double time)> doomed = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static double fixedTime;
        private static int frame;

        /// <summary>
        /// Clears every object and the clock, and makes the named scene the active one.
        /// </summary>
        public static void Reset(string scene)
        {
            objects.ToList().ForEach(Kill);
            routines.Clear();
            doomed.Clear();
            SceneManager.Reset(scene);
            Time.now = fixedTime = 0;
            Time.timeScale = 1;
            Input.pressed.Clear();
        }

        /// <summary>
        /// One frame of dt seconds: FixedUpdate once per fixedDeltaTime of game time, Update,
        /// coroutines, then end-of-frame waits, the scene load and due destroys.
        /// </summary>
        public static void Step(float dt = 1 / 60f)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (var behaviour in Running(false))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            for (; fixedTime + Time.fixedDeltaTime <= Time.now + 1e-9; fixedTime += Time.fixedDeltaTime)
                foreach (var behaviour in Running(true)) Call(behaviour, "FixedUpdate");
            foreach (var behaviour in Running(true)) Call(behaviour, "Update");
            Resume(false);
            Resume(true);
            if (SceneManager.pending != null) LoadScene();
            foreach (var item in doomed.Where(d => d.time <= Time.now + 1e-9).ToList())
            {
                doomed.Remove(item);
                Kill(item.target);
            }
            Input.pressed.Clear();
        }

        public static void Run(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds * 60); i++) Step();
        }

        /// <summary>
        /// The key is down in the next frame only.
        /// </summary>
        public static void Press(KeyCode key) => Input.pressed.Add(key);

        /// <summary>
        /// Takes an object out of the scene, as a prefab asset that Instantiate copies.
        /// </summary>
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>
        /// Reports a trigger contact to both objects, each with the other's collider.
        /// </summary>
        public static void Trigger(GameObject a, GameObject b)
        {
            a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
            b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
        }

        /// <summary>
        /// Reports OnCollisionEnter, Stay or Exit to both objects; normal points toward a.
        /// </summary>
        public static void Collide(string message, GameObject a, GameObject b, Vector3 relativeVelocity, Vector3 normal)
        {
            Collider colliderA = a.GetComponent<Collider>(), colliderB = b.GetComponent<Collider>();
            a.SendMessage(message, new Collision(colliderB, relativeVelocity, new ContactPoint(normal, colliderA)));
            b.SendMessage(message, new Collision(colliderA, -relativeVelocity, new ContactPoint(-normal, colliderB)));
        }

        /// <summary>
        /// Sets a field, serialized or public, as a scene file would.
        /// </summary>
        public static T Set<T>(this T target, string field, object value)
        {
            var info = target.GetType().GetField(field, Members) ?? throw new MissingFieldException(target.GetType().Name, field);
            info.SetValue(target, value);
            return target;
        }

        /// <summary>
        /// The behaviours that run now, each checked again when reached, as an earlier one may have
        /// disabled or destroyed it.
        /// </summary>
        private static IEnumerable<MonoBehaviour> Running(bool started) => objects.SelectMany(o => o.components.OfType<MonoBehaviour>())
            .Where(b => b.started == started).ToList().Where(Runs);

        private static bool Runs(MonoBehaviour behaviour) =>
            !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
                methods[(type, name)] = method = type.GetMethods(Members).FirstOrDefault(m => m.Name == name);
            return method;
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            var method = Method(behaviour.GetType(), name);
            if (method != null && method.GetParameters().Length == 0) Call(behaviour, method, null);
        }

        /// <summary>
        /// An exception in a script is logged and the game goes on, as in Unity.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (Runs(behaviour)) Call(behaviour, "OnEnable");
        }

        /// <summary>
        /// Wakes a component that finds itself active: a MonoBehaviour's Awake and OnEnable, a
        /// particle system's play on awake.
        /// </summary>
        internal static void Awaken(Component component)
        {
            if (component is MonoBehaviour behaviour) Wake(behaviour);
            else if (component is ParticleSystem particles) particles.Play();
        }

        internal static void Activate(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy) return;
            gameObject.components.ToList().ForEach(Awaken);
            foreach (var child in gameObject.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = false };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    if (type != typeof(MonoBehaviour))
                        foreach (var field in type.GetFields(Members | BindingFlags.DeclaredOnly)) field.SetValue(clone, field.GetValue(component));
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children) Clone(child.gameObject, copy.transform);
            copy.activeSelf = original.activeSelf;
            return copy;
        }

        internal static void Destroy(Object target, float seconds) => doomed.Add((target, Time.now + seconds));

        private static void Kill(Object target)
        {
            if (target is null || target.destroyed) return;
            target.destroyed = true;
            if (target is GameObject gameObject)
            {
                objects.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
                gameObject.transform.children.ToList().ForEach(child => Kill(child.gameObject));
                gameObject.transform.parentTransform?.children.Remove(gameObject.transform);
            }
            else if (target is Component component) component.gameObject.components.Remove(component);
        }

        /// <summary>
        /// Everything not kept by DontDestroyOnLoad goes; the host then builds the new scene.
        /// </summary>
        private static void LoadScene()
        {
            objects.Where(o => !o.kept && o.transform.parent == null).ToList().ForEach(Kill);
            SceneManager.Loaded();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner };
            routine.stack.Push(body);
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        internal static void StopInactiveCoroutines() => routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);

        private static void Resume(bool endOfFrame)
        {
            foreach (var routine in routines.ToList())
            {
                if (!routines.Contains(routine)) continue;
                if (routine.owner.destroyed) routines.Remove(routine);
                else if (endOfFrame ? routine.wait is WaitForEndOfFrame
                         : routine.frame < frame && !(routine.wait is WaitForEndOfFrame) && (!(routine.wait is double time) || Time.now + 1e-9 >= time))
                    Advance(routine);
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield; a yielded IEnumerator runs to its end first.
        /// </summary>
        private static void Advance(Routine routine)
        {
            while (routine.stack.Count > 0)
            {
                bool more;
                try
                {
                    more = routine.stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (!more)
                {
                    routine.stack.Pop();
                    continue;
                }
                var yielded = routine.stack.Peek().Current;
                if (yielded is IEnumerator inner)
                {
                    routine.stack.Push(inner);
                    continue;
                }
                routine.wait = yielded is WaitForSeconds seconds ? Time.now + seconds.seconds : yielded;
                routine.frame = frame;
                return;
            }
            routines.Remove(routine);
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale = 1;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public enum KeyCode
    {
        Space
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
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
        internal static string active, pending;

        /// <summary>
        /// Told after a load, once the old scene's objects are gone, so the host can build the new one.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void Loaded()
        {
            active = pending;
            pending = null;
            sceneLoaded?.Invoke(GetActiveScene());
        }

        internal static void Reset(string scene)
        {
            active = scene;
            pending = null;
            sceneLoaded = null;
        }
    }
}
