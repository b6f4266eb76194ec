// Stand-in for the Unity engine: not the engine, only the members that the project's scripts call,
// and Host, which plays the Unity player's part of running a scene frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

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
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => obj.Destroyed();
        // The host runs one scene, so nothing is unloaded anyway.
        public static void DontDestroyOnLoad(Object obj) { }
        internal virtual void Destroyed() => destroyed_ = true;
    }

    public class GameObject : Object
    {
        internal List<Component> components_ = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }
        public void SetActive(bool value) => activeSelf = value;

        // Awake runs at once, as in Unity.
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
        public T[] GetComponentsInChildren<T>() where T : Component =>
            components_.OfType<T>().Concat(transform.children_.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

        internal override void Destroyed()
        {
            foreach (Transform child in transform.children_.ToArray())
                child.gameObject.Destroyed();
            transform.parent = null;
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
        // Parents only move their children here; their rotation and scale are not applied.
        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.position + localPosition;
            set => localPosition = parent_ == null ? value : value - parent_.position;
        }
        public Transform Find(string name) => children_.Find(child => child.gameObject.name == name);
    }

    public class MonoBehaviour : Component
    {
        internal bool started_;
        internal List<Coroutine> coroutines_ = new List<Coroutine>();

        // The first part runs at once, as in Unity; the rest is stepped by Host.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine_ = routine, done_ = !routine.MoveNext() };
            coroutines_.Add(coroutine);
            return coroutine;
        }
    }

    public class YieldInstruction
    {
        internal virtual bool keepWaiting => false;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine_;
        internal bool done_;
        internal override bool keepWaiting => !done_;
    }

    /// <summary>
    /// The Unity player's loop, driven by the example and the tests: Step runs one frame, Focus
    /// reports a focus change. Messages are sent by name, as Unity sends them, to active objects.
    /// </summary>
    public static class Host
    {
        internal static List<MonoBehaviour> behaviours_ = new List<MonoBehaviour>();

        // A yielded instruction holds its coroutine until it is done; anything else, one frame.
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (MonoBehaviour behaviour in Active())
            {
                foreach (Coroutine coroutine in behaviour.coroutines_.ToArray())
                {
                    if (!coroutine.done_ && !(coroutine.routine_.Current is YieldInstruction wait && wait.keepWaiting))
                        coroutine.done_ = !coroutine.routine_.MoveNext();
                }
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

        static IEnumerable<MonoBehaviour> Active() => behaviours_.ToArray().Where(b => !b.destroyed_ && b.gameObject.activeInHierarchy);

        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Material
    {
        public Vector2 mainTextureScale;
        private Dictionary<string, Vector2> offsets_ = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets_[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets_[name];
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale;
    }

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
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        // The shortest turn from one direction to the other: about from × to, by the angle between them.
        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            float lengths = from.magnitude * to.magnitude, dot = from.x * to.x + from.y * to.y + from.z * to.z;
            Quaternion q = new Quaternion { x = from.y * to.z - from.z * to.y, y = from.z * to.x - from.x * to.z, z = from.x * to.y - from.y * to.x, w = lengths + dot };
            if (q.w < 1e-6f * lengths) // opposite directions: half a turn about any axis across from
                q = Math.Abs(from.x) > Math.Abs(from.z) ? new Quaternion { x = -from.y, y = from.x } : new Quaternion { y = -from.z, z = from.y };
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

    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        // Set by the host before the scripts run, as a player sets them from where it is installed.
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "Persistent");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
