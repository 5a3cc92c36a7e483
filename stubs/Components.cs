// Stand-in for the Unity engine: the components, physics queries, resources, UI and input types
// that src/ calls. Bodies keep what scripts set (no simulation), sound is only recorded, and
// Resources reads the project's Resources/ folder copied beside the build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyInterpolation interpolation;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
        }
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate,
        Extrapolate
    }

    public class Collider : Component
    {
    }

    public struct ContactPoint
    {
        public Vector3 normal;
        public Collider thisCollider;

        public ContactPoint(Vector3 normal, Collider thisCollider)
        {
            this.normal = normal;
            this.thisCollider = thisCollider;
        }
    }

    public class Collision
    {
        public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
        public ContactPoint GetContact(int index) => contacts[index];
    }

    public static class Physics
    {
        /// <summary>
        /// Colliders of active objects on the mask's layers whose position lies within the radius.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => Engine.objects
            .Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0 && Vector3.Distance(o.transform.position, position) <= radius)
            .SelectMany(o => o.components.OfType<Collider>()).ToArray();

        /// <summary>
        /// Nothing to do: with no simulation, no contact is reported unless the host reports it.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
        }
    }

    public static class LayerMask
    {
        private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Interactable" };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    /// <summary>
    /// Keeps the parameters that scripts set; a trigger reads back as a true bool.
    /// </summary>
    public class Animator : Component
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => bools[name] = true;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    /// <summary>
    /// Plays on awake, as by default.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>
    /// Plays nothing; remembers the last clip played and its volume.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip played;
        public float playedVolume;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            played = clip;
            playedVolume = volumeScale;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class Projector : Behaviour
    {
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object[]> folders = new Dictionary<string, Object[]>();

        public static T Load<T>(string path) where T : Object =>
            LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(asset => asset.name == Path.GetFileName(path));

        /// <summary>
        /// Assets of the folder under Resources/, each named after its file without extension.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (!folders.TryGetValue(path, out var assets))
            {
                var folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                folders[path] = assets = Directory.Exists(folder) ? Directory.GetFiles(folder).Select(Asset).Where(a => a != null).ToArray() : new Object[0];
            }
            return assets.OfType<T>().ToArray();
        }

        private static Object Asset(string file)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav":
                    return new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file)) };
                case ".png":
                    return new Sprite { name = name };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Size of the "data" chunk over the header's byte rate.
        /// </summary>
        private static float WavLength(byte[] wav)
        {
            var byteRate = BitConverter.ToInt32(wav, 28);
            for (var i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
                if (Encoding.ASCII.GetString(wav, i, 4) == "data") return BitConverter.ToInt32(wav, i + 4) / (float)byteRate;
            return 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The value of an input action, handed to the On{Action} message.
    /// </summary>
    public class InputValue
    {
        private readonly object value;

        public InputValue(object value)
        {
            this.value = value;
        }

        public T Get<T>() => (T)value;
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
