// Stand-in for the iTween library, which cannot be had here: MoveTo really moves the object over
// game time, along straight lines; DrawLine and DrawPath are editor gizmos and draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutExpo }

    List<Vector3> points;
    float duration, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Begin(target, new List<Vector3> { target.transform.position, position }, time, 0);
    }

    /// <summary>Reads x/y/z or path (Transform[]), time or speed (units a second), and movetopath.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var from = target.transform.position;
        var points = new List<Vector3> { from };
        if (args["path"] is Transform[] path)
        {
            if (!(args["movetopath"] is bool toPath && toPath)) points.Clear();
            points.AddRange(path.Select(p => p.position));
        }
        else
            points.Add(new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z)));
        Begin(target, points, Number(args, "time", 1), Number(args, "speed", 0));
    }

    public static void DrawLine(Transform[] line, Color color) { }

    public static void DrawPath(Transform[] path, Color color) { }

    static float Number(Hashtable args, string key, float missing)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : missing;
    }

    /// <summary>A newer move replaces the running one; a zero time puts the object there at once.</summary>
    static void Begin(GameObject target, List<Vector3> points, float time, float speed)
    {
        var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.points = points;
        tween.elapsed = 0;
        tween.duration = speed > 0 ? Length(points) / speed : time;
        if (tween.duration <= 0) tween.Move();
    }

    static float Length(List<Vector3> points)
    {
        float length = 0;
        for (int i = 1; i < points.Count; i++) length += Vector3.Distance(points[i - 1], points[i]);
        return length;
    }

    void Update()
    {
        if (points == null) return;
        elapsed += Time.deltaTime;
        Move();
    }

    void Move()
    {
        var left = duration <= 0 ? float.MaxValue : Length(points) * Math.Min(1, elapsed / duration);
        for (int i = 1; i < points.Count; i++)
        {
            var step = Vector3.Distance(points[i - 1], points[i]);
            if (left < step)
            {
                transform.position = points[i - 1] + Vector3.Times(points[i] - points[i - 1], left / step);
                return;
            }
            left -= step;
        }
        transform.position = points[points.Count - 1];
        points = null;
    }
}
