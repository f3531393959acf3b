// Stands in for iTween: Hash and MoveTo (x/y/z, time, islocal), moved each frame by a component on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, elapsed;
    bool local;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        Transform t = target.transform;
        // Keys other than x, y, z, time and islocal, such as easetype, delay or oncomplete, are
        // ignored here, unlike iTween.
        tween.local = args["islocal"] is bool b && b;
        tween.from = tween.to = tween.local ? t.localPosition : t.position;
        if (args.ContainsKey("x")) tween.to.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) tween.to.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) tween.to.z = Convert.ToSingle(args["z"]);
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
        tween.elapsed = 0;
        tween.enabled = true;
    }

    // iTween's default curve, ease-out-expo.
    void Update()
    {
        elapsed += Time.deltaTime;
        float k = time > 0 ? Mathf.Min(elapsed / time, 1) : 1;
        Vector3 p = from + (to - from) * (k >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * k));
        if (local) transform.localPosition = p;
        else transform.position = p;
        if (k >= 1) enabled = false;
    }
}
