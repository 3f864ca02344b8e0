// Stand-in for iTween, the tweening plug-in, which no registry serves: linear MoveTo, RotateTo and ScaleTo,
// each a component on the object it moves, so it runs only while that object is active and ends with it.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    string kind;
    Hashtable args;
    Vector3 from, to;
    float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("x", position.x, "y", position.y, "z", position.z, "time", time));
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
    public static void RotateTo(GameObject target, Vector3 rotation, float time) => RotateTo(target, Hash("x", rotation.x, "y", rotation.y, "z", rotation.z, "time", time));
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "rotate", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);

    // A new tween replaces the running one of its kind, unless all its arguments equal that one's.
    static void Launch(GameObject target, string kind, Hashtable args)
    {
        var running = target.components.OfType<iTween>().FirstOrDefault(t => t.kind == kind);
        if (running != null)
        {
            if (running.args.Count == args.Count && args.Keys.Cast<object>().All(k => Equals(args[k], running.args[k]))) return;
            Destroy(running);
        }
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.from = tween.to = tween.Value;
        if (args.ContainsKey("x")) tween.to.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) tween.to.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) tween.to.z = Convert.ToSingle(args["z"]);
    }

    Vector3 Value
    {
        get => kind == "move" ? transform.position : kind == "rotate" ? transform.eulerAngles : transform.localScale;
        set
        {
            if (kind == "move") transform.position = value;
            else if (kind == "rotate") transform.eulerAngles = value;
            else transform.localScale = value;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = elapsed / Convert.ToSingle(args["time"]);
        Value = t < 1 ? from + (to - from) * t : to;
        if (t < 1) return;
        Destroy(this);
        if (args["oncomplete"] is string message)
            ((GameObject)(args["oncompletetarget"] ?? gameObject)).SendMessage(message, args["oncompleteparams"]);
    }
}
