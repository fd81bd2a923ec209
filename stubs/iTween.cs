// Stand-in for the iTween tweening asset: the calls the game makes (ValueTo, ScaleTo, MoveFrom, MoveAdd, PunchScale, Stop), working on scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring, easeOutBounce }

    enum Kind { Value, Scale, Move, Punch }

    Kind kind;
    Hashtable args;
    EaseType ease;
    bool add;
    int state;              // 0 waiting for its delay, 1 running, 2 done or stopped
    float time = 1f, delay, elapsed, from, to;
    Vector3 a, b;           // start and end (scale/move), or base scale and amount (punch)

    public static Hashtable Hash(params object[] pairs)
    {
        Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < pairs.Length; i += 2)
            h[pairs[i]] = pairs[i + 1];
        return h;
    }

    /// <summary>Tweens a number from "from" to "to", sending each step to "onupdate" on "onupdatetarget".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Value);
        t.from = F(t.args, "from", 0f);
        t.to = F(t.args, "to", 0f);
    }

    /// <summary>Scales to "scale" (or "x"/"y"/"z") from the scale the object has when the tween starts.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    /// <summary>Puts the object at once at the absolute world "x"/"y"/"z" given and tweens it back to where it was.</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.Move);
        Vector3 home = target.transform.position;
        // A move still running on the object ends at its real place, so a repeated call does not drift.
        foreach (iTween o in target.GetComponents<iTween>())
            if (o != t && o.state == 1 && o.kind == Kind.Move)
                home = o.b;
        t.a = V(t.args, home);
        t.b = home;
        target.transform.position = t.a;
    }

    /// <summary>Moves the world position by "x"/"y"/"z" from where it is when the tween starts.</summary>
    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move).add = true;
    }

    /// <summary>Shakes the scale by "x"/"y"/"z" and ends on the original scale.</summary>
    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Punch);
    }

    /// <summary>Stops and removes every tween on the object, without calling oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        if (target)
            foreach (iTween t in target.GetComponents<iTween>())
                t.Kill();
    }

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        t.time = F(t.args, "time", 1f);
        t.delay = F(t.args, "delay", 0f);
        if (t.args["easetype"] is EaseType et)
            t.ease = et;
        return t;
    }

    void Update()
    {
        if (state == 2)
            return;
        elapsed += Time.deltaTime;
        if (elapsed < delay)
            return;
        if (state == 0)
            Begin();
        float p = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        Apply(p);
        if (p < 1f || state == 2)
            return;
        state = 2;
        Send("oncomplete", null);
        Destroy(this);
    }

    // Runs when the delay is over: a newer scale/move/punch replaces an older one of its kind; ValueTo tweens run side by side.
    void Begin()
    {
        state = 1;
        if (kind != Kind.Move)
            a = transform.localScale;
        else if (add)
            a = transform.position;     // MoveFrom set a and b when called
        foreach (iTween o in GetComponents<iTween>())
        {
            if (o == this || o.state != 1 || o.kind != kind || kind == Kind.Value)
                continue;
            if (kind == Kind.Punch)
                a = o.a;    // keep the true base scale, not the middle of the older shake
            o.Kill();
        }
        if (kind == Kind.Scale)
            b = V(args, args["scale"] is Vector3 s ? s : a);
        else if (kind == Kind.Punch)
            b = V(args, Vector3.zero);
        else if (add)
            b = a + V(args, Vector3.zero);
    }

    void Apply(float p)
    {
        float e = p >= 1f ? 1f : Ease(ease, p);
        switch (kind)
        {
            case Kind.Value:
                Send("onupdate", p >= 1f ? to : from + (to - from) * e);
                break;
            case Kind.Scale:
                transform.localScale = a + (b - a) * e;
                break;
            case Kind.Move:
                transform.position = a + (b - a) * e;
                break;
            case Kind.Punch:
                transform.localScale = a + b * (p >= 1f ? 0f : Mathf.Sin(p * Mathf.PI * 4f) * (1f - p) * (1f - p));
                break;
        }
    }

    void Send(string key, object value)
    {
        string method = args[key] as string;
        object o = args[key + "target"];
        GameObject go = o == null ? gameObject : o as GameObject;
        if (!string.IsNullOrEmpty(method) && go)
            go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    void Kill()
    {
        if (state == 2)
            return;
        state = 2;
        Destroy(this);
    }

    static float Ease(EaseType t, float p)
    {
        switch (t)
        {
            case EaseType.spring:
                return 1f - (float)Math.Exp(-6f * p) * Mathf.Cos(p * Mathf.PI * 3.5f);
            case EaseType.easeOutBounce:
                if (p < 1f / 2.75f) return 7.5625f * p * p;
                if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
                if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
                p -= 2.625f / 2.75f;
                return 7.5625f * p * p + 0.984375f;
            default: return p;
        }
    }

    static float F(Hashtable h, string key, float d)
    {
        object o = h[key];
        return o == null ? d : Convert.ToSingle(o);
    }

    // v with any "x"/"y"/"z" given replacing that axis.
    static Vector3 V(Hashtable h, Vector3 v)
    {
        if (h.Contains("x")) v.x = F(h, "x", 0f);
        if (h.Contains("y")) v.y = F(h, "y", 0f);
        if (h.Contains("z")) v.z = F(h, "z", 0f);
        return v;
    }
}
