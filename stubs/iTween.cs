// Stand-in for the iTween tween plug-in: MoveTo along a path of points, eased, once or there and
// back for ever ("pingPong"), and the named paths that iTweenPath keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuad }

    Vector3[] path;
    float time, elapsed;
    EaseType easeType;
    bool pingPong;

    /// <summary>Moves target along args "path" in args "time" seconds a leg.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.path = (Vector3[])args["path"];
        tween.time = Convert.ToSingle(args["time"]);
        tween.easeType = args.ContainsKey("easeType") ? (EaseType)args["easeType"] : EaseType.linear;
        tween.pingPong = "pingPong".Equals(args["loopType"]);
        target.transform.position = tween.path[0];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float legs = elapsed / time;
        int leg = (int)legs;
        float factor = legs - leg;
        if (!pingPong && leg >= 1)
        {
            factor = 1f;
            enabled = false;
        }
        else if (leg % 2 == 1) factor = 1f - factor;
        if (easeType == EaseType.easeInOutQuad)
            factor = factor < 0.5f ? 2f * factor * factor : 1f - (2f - 2f * factor) * (2f - 2f * factor) / 2f;
        transform.position = PointAt(factor);
    }

    /// <summary>The point at the given fraction of the path's length.</summary>
    Vector3 PointAt(float fraction)
    {
        float total = 0;
        for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
        float left = fraction * total;
        for (int i = 1; i < path.Length; i++)
        {
            float length = Vector3.Distance(path[i - 1], path[i]);
            if (left <= length && length > 0) return path[i - 1] + (path[i] - path[i - 1]) * (left / length);
            left -= length;
        }
        return path[path.Length - 1];
    }
}

public class iTweenPath : MonoBehaviour
{
    public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

    void OnDestroy()
    {
        string key = pathName.ToLower();
        if (paths.TryGetValue(key, out iTweenPath path) && path == this) paths.Remove(key);
    }
}
