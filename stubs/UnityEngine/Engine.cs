// Stand-in for the Unity engine's player loop and mouse, which the start (example/) and the tests drive in Unity's place.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly System.Collections.Generic.List<GameObject> objects = new System.Collections.Generic.List<GameObject>();
        static GameObject pressed;

        // Calls a message by name, private or public, as Unity does; a missing one is skipped.
        internal static object Call(Component target, string name, object value = null)
        {
            var method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return null;
            return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        // Ends every object, kept ones too, and starts the clock again: a fresh start for the next run.
        public static void Reset()
        {
            foreach (var o in objects.ToArray()) Object.Destroy(o);
            Time.time = 0;
            pressed = null;
        }

        // One frame: Start before a behaviour's first Update, Update for enabled behaviours on active objects, then coroutines.
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            var behaviours = objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in behaviours.Where(Runs)) if (!b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours.Where(Runs)) Call(b, "Update");
            foreach (var b in behaviours.Where(Runs))
                foreach (var routine in b.coroutines.ToArray())
                    if (!(routine.Current is WaitForSeconds wait && Time.time < wait.until) && !routine.MoveNext()) b.coroutines.Remove(routine);
        }

        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end;) Frame();
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        // A press sends OnMouseDown to the active object whose BoxCollider holds the point, the last made where several do.
        public static void MouseDown(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            var p = Camera.main.ScreenToWorldPoint(screenPoint);
            p.z = 0;
            pressed = objects.LastOrDefault(o => o.activeInHierarchy && o.GetComponent<BoxCollider>() is BoxCollider c && c.bounds.Contains(p));
            pressed?.SendMessage("OnMouseDown");
            Frame();
        }

        public static void MouseMove(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            if (pressed != null) pressed.SendMessage("OnMouseDrag");
            Frame();
        }

        public static void MouseUp()
        {
            if (pressed != null) pressed.SendMessage("OnMouseUp");
            pressed = null;
            Frame();
        }
    }
}
