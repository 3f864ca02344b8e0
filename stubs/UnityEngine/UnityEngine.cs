// Stand-in for the Unity engine (UnityEngine.dll), which cannot run here and no registry serves:
// only the members that the scene's scripts call, plain and 2D, with the frame loop and mouse in Engine.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI { }

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        /// <summary>
        /// Takes effect at once, so the object equals null right after this call; Unity delays
        /// destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.parent = null;
                Engine.objects.Remove(go);
                foreach (var c in go.components) c.destroyed = true;
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a is { destroyed: false } ? a : null, b is { destroyed: false } ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        // Turning active sends OnEnable, which restarts what the object plays, as a particle effect starts again.
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            // Only activation is reported; Unity also sends OnDisable when an object becomes
            // inactive, which this stub never does.
            if (!was && activeInHierarchy) foreach (var b in components.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray()) Engine.Call(b, "OnEnable");
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            foreach (RequireComponentAttribute r in typeof(T).GetCustomAttributes(typeof(RequireComponentAttribute), true))
                if (!components.Any(r.requiredComponent.IsInstanceOfType)) Add((Component)Activator.CreateInstance(r.requiredComponent));
            return (T)Add(new T());
        }

        Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is skipped silently; Unity logs an error when
            // SendMessage finds no receiver.
            foreach (var c in components.ToArray()) Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored; Unity applies both.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Bounds
    {
        public Vector3 min, max;
        public Bounds(Vector3 center, Vector3 size) { min = center - size * 0.5f; max = center + size * 0.5f; }
        public bool Contains(Vector3 p) => min.x <= p.x && p.x <= max.x && min.y <= p.y && p.y <= max.y && min.z <= p.z && p.z <= max.z;
        public bool Intersects(Bounds o) => min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// Built from position and size only, ignoring the object's scale, unlike Unity's
        /// world-space bounds.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class MeshRenderer : Behaviour { }
    public class AudioSource : Behaviour { }
    public class Animator : Behaviour { }

    // An orthographic camera looking down z: screen (0, 0) is the bottom left corner.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, pixelWidth = 800, pixelHeight = 600;
        /// <summary>
        /// Takes the first camera on any object; Unity's Camera.main takes the first enabled one
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        float PixelsPerUnit => pixelHeight / (2 * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x * PixelsPerUnit + pixelWidth / 2, d.y * PixelsPerUnit + pixelHeight / 2, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - pixelWidth / 2) / PixelsPerUnit, (p.y - pixelHeight / 2) / PixelsPerUnit, p.z);
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<System.Collections.IEnumerator> coroutines = new List<System.Collections.IEnumerator>();

        public void StartCoroutine(string methodName, object value)
        {
            var routine = (System.Collections.IEnumerator)Engine.Call(this, methodName, value);
            if (routine.MoveNext()) coroutines.Add(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float until;
        public WaitForSeconds(float seconds) => until = Time.time + seconds;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : Attribute
    {
        public readonly Type requiredComponent;
        public RequireComponentAttribute(Type requiredComponent) => this.requiredComponent = requiredComponent;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// A fixed 0.02 s per frame here; Unity's deltaTime follows each frame's real length.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        // Ends every object that DontDestroyOnLoad did not keep; the level itself has no scene file here.
        public static void LoadLevel(string name)
        {
            foreach (var o in Engine.objects.ToArray()) if (o.transform.parent == null && !o.kept) Object.Destroy(o);
            loadedLevelName = name;
        }
    }
}
