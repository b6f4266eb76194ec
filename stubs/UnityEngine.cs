// Stand-in for the Unity engine: only the members that the project's scripts call, and Host, which
// plays the player's part. A bundle is a zip of its assets; the manifest, text: "name hash deps...".
using System.Collections;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed_;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool a_gone = (object)a == null || a.destroyed_, b_gone = (object)b == null || b.destroyed_;
            return a_gone || b_gone ? a_gone && b_gone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destroys at once, together with children and components; Unity waits until after the
        /// current frame's Update loop.
        /// </summary>
        public static void Destroy(Object obj) => obj.Destroyed();
        /// <summary>
        /// Does nothing in this stub, which loads no scenes.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }
        internal virtual void Destroyed() => destroyed_ = true;
    }

    public class GameObject : Object
    {
        internal List<Component> components_ = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }
        /// <summary>
        /// Only sets the flag. No OnEnable or OnDisable is sent, and Host still messages the
        /// children of an inactive object, unlike Unity, where they stop with it.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        // Awake runs at once.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components_.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.behaviours_.Add(behaviour);
                Host.Send(behaviour, "Awake");
            }
            return component;
        }
        public T GetComponent<T>() where T : Component => components_.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Includes components on inactive objects, unlike Unity's default, which skips them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component =>
            components_.OfType<T>().Concat(transform.children_.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

        internal override void Destroyed()
        {
            foreach (Transform child in transform.children_)
                child.gameObject.Destroyed();
            foreach (Component component in components_.ToArray())
                component.Destroyed();
            base.Destroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal override void Destroyed()
        {
            base.Destroyed();
            gameObject.components_.Remove(this);
            Host.behaviours_.Remove(this as MonoBehaviour);
        }
    }

    public class Transform : Component
    {
        private Transform parent_;
        internal List<Transform> children_ = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;

        public Transform parent
        {
            get => parent_;
            set { parent_?.children_.Remove(this); parent_ = value; value?.children_.Add(this); }
        }
        // Parents don't move their children here: the world position is the local one.
        public Vector3 position { get => localPosition; set => localPosition = value; }
        /// <summary>
        /// Matches direct children by name only, while Unity's Find also takes a path such as
        /// "a/b".
        /// </summary>
        public Transform Find(string name) => children_.Find(child => child.gameObject.name == name);
    }

    public class MonoBehaviour : Component
    {
        internal bool started_;
        internal List<Coroutine> coroutines_ = new List<Coroutine>();

        // The first part runs at once; Host steps the rest.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine_ = routine, done_ = !routine.MoveNext() };
            coroutines_.Add(coroutine);
            return coroutine;
        }
    }

    public class YieldInstruction { internal virtual bool keepWaiting => false; }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine_;
        internal bool done_;
        internal override bool keepWaiting => !done_;
    }

    // The player's loop, driven by the example and the tests. Messages go by name to active objects.
    public static class Host
    {
        internal static List<MonoBehaviour> behaviours_ = new List<MonoBehaviour>();

        // A yielded instruction holds its coroutine until it is done; anything else, one frame.
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            // Coroutines resume before Start and Update here; Unity resumes those that yielded
            // null after Update.
            foreach (MonoBehaviour behaviour in Active())
            {
                foreach (Coroutine coroutine in behaviour.coroutines_.ToArray())
                    if (!(coroutine.routine_.Current is YieldInstruction wait && wait.keepWaiting))
                        coroutine.done_ = !coroutine.routine_.MoveNext();
                behaviour.coroutines_.RemoveAll(coroutine => coroutine.done_);
            }
            foreach (MonoBehaviour behaviour in Active())
            {
                if (!behaviour.started_)
                {
                    behaviour.started_ = true;
                    Send(behaviour, "Start");
                }
                Send(behaviour, "Update");
            }
        }

        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour behaviour in Active())
                Send(behaviour, "OnApplicationFocus", focus);
        }

        static IEnumerable<MonoBehaviour> Active() => behaviours_.ToArray().Where(b => !b.destroyed_ && b.gameObject.activeSelf);

        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
        }
    }

    public class Material
    {
        public Vector2 mainTextureScale;
        private Dictionary<string, Vector2> offsets_ = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets_[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets_[name];
    }

    /// <summary>
    /// A plain field here, while Unity's material property copies the shared material on first
    /// access.
    /// </summary>
    public class Renderer : Component { public Material material = new Material(); }
    public class ParticleSystemRenderer : Renderer { public float lengthScale; }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public void Normalize()
        {
            float m = magnitude;
            this = m > 1e-5f ? new Vector3(x / m, y / m, z / m) : new Vector3();
        }
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        // The shortest turn from one direction to the other: about from × to, by the angle between them
        // (none here for opposite directions).
        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            float dot = from.x * to.x + from.y * to.y + from.z * to.z;
            Quaternion q = new Quaternion { x = from.y * to.z - from.z * to.y, y = from.z * to.x - from.x * to.z, z = from.x * to.y - from.y * to.x, w = from.magnitude * to.magnitude + dot };
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n > 0 ? new Quaternion { x = q.x / n, y = q.y / n, z = q.z / n, w = q.w / n } : new Quaternion { w = 1 };
        }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Time { public static float time, deltaTime; }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
    public static class Screen { public static int sleepTimeout; }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, so code that checks for Android never takes that branch; Unity
        /// reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        // Set by the host, as a player sets them from where it is installed.
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "Persistent");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string identifier => "com.example.standin";
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Task task_;
        internal override bool keepWaiting => !task_.IsCompleted;
    }

    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle => ((Task<AssetBundle>)task_).Result; }

    public class AssetBundle : Object
    {
        private Dictionary<string, byte[]> assets_;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
                return null;
            using (ZipArchive zip = ZipFile.OpenRead(path))
                return new AssetBundle { assets_ = zip.Entries.ToDictionary(e => e.FullName, e => new BinaryReader(e.Open()).ReadBytes((int)e.Length)) };
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { task_ = Task.Run(() => LoadFromFile(path)) };

        public T LoadAsset<T>(string name) where T : Object
        {
            if (!assets_.TryGetValue(name, out byte[] bytes))
                return null;
            return typeof(T) == typeof(AssetBundleManifest) ? new AssetBundleManifest(Encoding.UTF8.GetString(bytes)) as T : new TextAsset { bytes = bytes } as T;
        }
        public void Unload(bool unloadAllLoadedObjects) => assets_.Clear();
    }

    public class AssetBundleManifest : Object
    {
        private Dictionary<string, string[]> bundles_;
        internal AssetBundleManifest(string text) =>
            bundles_ = text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(line => line.Split(' ')).ToDictionary(words => words[0]);

        public string[] GetAllAssetBundles() => bundles_.Keys.ToArray();
        /// <summary>
        /// Gives only the names on the bundle's own line, while Unity's GetAllDependencies also
        /// includes the dependencies of dependencies.
        /// </summary>
        public string[] GetAllDependencies(string name) => bundles_.TryGetValue(name, out string[] words) ? words.Skip(2).ToArray() : new string[0];
        public Hash128 GetAssetBundleHash(string name) => new Hash128 { value_ = bundles_.TryGetValue(name, out string[] words) ? words[1] : null };
    }

    public struct Hash128 { internal string value_; }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => Encoding.UTF8.GetString(bytes);
    }

    // Reads file:// URLs ("file:///" and an absolute path too) from disk, others through WebClient.
    public class WWW : AsyncOperation
    {
        public WWW(string url) => task_ = Task.Run(() => url.StartsWith("file://") ? File.ReadAllBytes(LocalPath(url)) : new WebClient().DownloadData(url));
        public byte[] bytes => ((Task<byte[]>)task_).Result;
        public string error => task_.Exception?.InnerException.Message;

        static string LocalPath(string url)
        {
            string path = url.Substring(7).TrimStart('/');
            return Path.IsPathRooted(path) ? path : "/" + path;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}
