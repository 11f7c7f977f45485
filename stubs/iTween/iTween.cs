// A small replacement of the iTween library, written for this project from its callers: moves an
// object's x or fades its renderer's alpha over a time, after a delay, through the engine's loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool fade, toward, running;
    float from, to, time, delay, elapsed;

    public static void FadeFrom(GameObject target, Hashtable args) { Add(target, args, true, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Add(target, args, false, false); }
    public static void MoveTo(GameObject target, Hashtable args) { Add(target, args, false, true); }

    // A "from" tween shows the given value at once and returns to the current one; a "to" tween
    // starts from wherever the object is when its delay ends.
    static void Add(GameObject target, Hashtable args, bool fade, bool toward)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.fade = fade;
        tween.toward = toward;
        tween.time = Get(args, "time", 1f);
        tween.delay = Get(args, "delay", 0f);
        float value = Get(args, fade ? "alpha" : "x", 0f);
        if (toward)
        {
            tween.to = value;
        }
        else
        {
            tween.from = value;
            tween.to = tween.Current;
            tween.Apply(value);
        }
    }

    static float Get(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    float Current
    {
        get { return fade ? renderer.material.color.a : transform.position.x; }
    }

    void Apply(float value)
    {
        if (fade)
        {
            Color c = renderer.material.color;
            c.a = value;
            renderer.material.color = c;
        }
        else
        {
            Vector3 p = transform.position;
            p.x = value;
            transform.position = p;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!running)
        {
            running = true;
            if (toward) from = Current;
        }
        float done = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
        Apply(from + (to - from) * done);
        if (done >= 1f) Destroy(this);
    }
}
