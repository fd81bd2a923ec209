// The host: loads the menu, then runs typed commands (call, press, aim, wait, get, set, add, show) on frames of 1/30 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Reads commands from standard input, skips blank lines and lines starting with "#", and runs each
/// trimmed line. Types are looked up in the game's assembly by full or short name, objects through
/// GameObject.Find, and members by reflection over a type and its base types.
/// </summary>
public static class Host
{
    /// <summary>
    /// Wait turns seconds into steps of this length: "wait 1.5" runs 45 frames.
    /// </summary>
    const float FrameTime = 1f / 30f;
    /// <summary>
    /// DeclaredOnly returns only a type's own members, so each member comes back once. Members
    /// climbs BaseType itself, which also reaches private members of base classes that an inherited
    /// lookup would skip.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
    static readonly Assembly Game = typeof(MenuHandler).Assembly;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Start can run more than once, but the scenes and prefabs are registered only the first time;
    /// the reset and the menu load happen on every call.
    /// </summary>
    static bool s_Registered;
    /// <summary>
    /// The game time, in seconds, when Wait next delivers the attack event; it grows by one per
    /// delivery.
    /// </summary>
    static double s_NextAttack;

    /// <summary>
    /// Marks expected command errors: Run prints only their message, while any other exception goes
    /// through Report with its type and first stack frame.
    /// </summary>
    class HostError : Exception { public HostError(string m) : base(m) { } }

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
                Run(line.Trim());
    }

    /// <summary>Registers the scenes and prefabs (once), clears the engine and loads "0_Menu".</summary>
    public static void Start()
    {
        if (!s_Registered)
        {
            MenuScenes.Register();
            GameScenes.Register();
            s_Registered = true;
        }
        EngineHost.Reset();
        s_NextAttack = 1;
        EngineHost.LoadScene("0_Menu");
    }

    /// <summary>Runs frames for that long; each second of game time the attack clip's event reaches attacking dinos.</summary>
    public static void Wait(float seconds)
    {
        // The frame count is computed once; zero or negative seconds run no frames.
        for (int i = 0, n = (int)Math.Round(seconds * 30); i < n; i++)
        {
            // The try is inside the loop, so an exception in one frame is reported and the
            // remaining frames still run.
            try
            {
                EngineHost.Step(FrameTime);
                // If one step crosses several whole seconds, the loop catches up and delivers once
                // for each second passed. Only dinos in the Attack state with an enabled Animator
                // receive it.
                for (; Time.timeAsDouble >= s_NextAttack; s_NextAttack++)
                    foreach (DinoBehaviourHandler d in Object.FindObjectsOfType<DinoBehaviourHandler>())
                        if (d.m_DinoState == DinoBehaviourHandler.e_DinoState.Attack && d.m_Animator != null && d.m_Animator.enabled)
                            d.SendMessage("DamagetoPlayer");
            }
            catch (Exception e) { Report(e); }
        }
    }

    /// <summary>Runs one command, echoed first; errors print one line starting with "!".</summary>
    public static void Run(string line)
    {
        // The echo comes before parsing, so every error line follows its command in the output.
        Console.WriteLine("> " + line);
        // A null separator splits on any whitespace; RemoveEmptyEntries drops the gaps between
        // repeated spaces.
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        try
        {
            // The position in this array sets the minimum word count: show needs 1; press, aim,
            // wait and add need 2; call and get need 3; set needs 4. Reordering the array changes
            // these limits.
            int need = Array.IndexOf(new[] { "show", "press", "aim", "wait", "add", "call", "get", "set" }, a[0]);
            if (need < 0) throw new HostError("unknown command " + a[0]);
            if (a.Length < (need == 0 ? 1 : need < 5 ? 2 : need < 7 ? 3 : 4)) throw new HostError("missing arguments");
            switch (a[0])
            {
                case "call": Call(a[1], a[2], a.Skip(3).ToArray()); break;
                case "press": Press(FindObj(a[1])); break;
                case "aim":
                    GameObject go = FindObj(a[1]);
                    Collider col = go.GetComponent<Collider>();
                    if (Camera.main == null) throw new HostError("no main camera");
                    // Aims at the centre of an enabled collider, otherwise at the object's pivot.
                    Camera.main.transform.LookAt(col != null && col.enabled ? col.bounds.center : go.transform.position);
                    break;
                case "wait":
                    // The invariant culture makes "0.5" parse the same on every machine.
                    if (!float.TryParse(a[1], NumberStyles.Float, Inv, out float t)) throw new HostError("not a number: " + a[1]);
                    Wait(t);
                    break;
                case "get": Get(a[1], a[2], null); break;
                // The rest of the line is rejoined with single spaces, so a value can contain
                // spaces, but runs of spaces shrink to one.
                case "set": Get(a[1], a[2], string.Join(" ", a.Skip(3))); break;
                case "add":
                    Type type = Comp(FindType(a[1]));
                    new GameObject(type.Name).AddComponent(type);
                    break;
                case "show": Show(); break;
            }
        }
        catch (HostError e) { Console.WriteLine("! " + e.Message); }
        catch (Exception e) { Report(e); }
    }

    /// <summary>
    /// Reflection wraps the game's own exceptions in TargetInvocationException; unwrapping them
    /// shows the real type and message.
    /// </summary>
    static void Report(Exception e)
    {
        while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        string at = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
        Console.WriteLine("! " + e.GetType().Name + ": " + e.Message + at);
    }

    static Type FindType(string name)
    {
        // The namespace-qualified name is tried first. If several types share a short name,
        // whichever GetTypes lists first wins.
        Type t = Game.GetType(name) ?? Game.GetTypes().FirstOrDefault(x => x.Name == name);
        if (t == null) throw new HostError("unknown type " + name);
        return t;
    }

    static Type Comp(Type t)
    {
        if (!typeof(Component).IsAssignableFrom(t)) throw new HostError(t.Name + " is not a component");
        return t;
    }

    /// <summary>"Type" = the active component of that type (an enabled one first); "Type@object" = the one on that object.</summary>
    static Component Target(string spec, Type type)
    {
        int at = spec.IndexOf('@');
        // Without "@", enabled Behaviours (and components that are not Behaviours) sort before
        // disabled ones. OrderBy is stable, so ties keep the order the find returned them in.
        Component c = at >= 0 ? FindObj(spec.Substring(at + 1)).GetComponent(Comp(type))
            : Object.FindObjectsOfType(Comp(type)).Cast<Component>().OrderBy(x => x is Behaviour b && !b.enabled ? 1 : 0).FirstOrDefault();
        if (c == null) throw new HostError("no active " + spec);
        return c;
    }

    /// <summary>An active object by name or by a path of names ("Dino_1/Head").</summary>
    static GameObject FindObj(string path)
    {
        return GameObject.Find(path) ?? throw new HostError("no active object " + path);
    }

    static IEnumerable<MemberInfo> Members(Type type, string name)
    {
        // Types are walked from most to least derived, so a member of the type itself comes before
        // a base member with the same name.
        for (Type t = type; t != null; t = t.BaseType)
            foreach (MemberInfo m in t.GetMembers(All))
                if (m.Name == name) yield return m;
    }

    static void Call(string spec, string name, string[] args)
    {
        Type type = FindType(spec.Split('@')[0]);
        var ms = Members(type, name).OfType<MethodInfo>().ToList();
        MethodInfo mi = ms.FirstOrDefault(m => m.GetParameters().Length == args.Length)
            ?? ms.FirstOrDefault(m => m.GetParameters().Length > args.Length && m.GetParameters()[args.Length].IsOptional);
        if (mi == null) throw new HostError("no method " + type.Name + "." + name + " with " + args.Length + " argument(s)");
        // Static methods run without an instance, so they need no live component.
        Component target = mi.IsStatic ? null : Target(spec, type);
        ParameterInfo[] ps = mi.GetParameters();
        object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : Type.Missing).ToArray();
        object result = mi.Invoke(target, values);
        // An iterator method's body runs only when it is enumerated, so its result is started as a
        // coroutine on the target instead of being printed.
        if (result is IEnumerator routine && target is MonoBehaviour mb)
            mb.StartCoroutine(routine);
        else if (mi.ReturnType != typeof(void))
            Console.WriteLine("= " + Fmt(result));
    }

    /// <summary>
    /// Enum names are matched ignoring case. Other types go through ChangeType with the invariant
    /// culture, so "1.5" becomes a float. Bad input throws, and Run reports the exception.
    /// </summary>
    static object Convert(string s, Type to)
    {
        if (to == typeof(string)) return s;
        if (to.IsEnum) return Enum.Parse(to, s, true);
        if (to == typeof(bool)) return bool.Parse(s);
        return System.Convert.ChangeType(s, to, Inv);
    }

    static void Press(GameObject go)
    {
        var data = new PointerEventData(EventSystem.current);
        // Calls every down handler, then every up handler, on that object directly with one shared
        // event, without raycasting.
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
    }

    /// <summary>Prints a field or property; with a value, sets it first.</summary>
    static void Get(string spec, string name, string value)
    {
        Type type = FindType(spec.Split('@')[0]);
        MemberInfo m = Members(type, name).FirstOrDefault(x => x is FieldInfo || x is PropertyInfo);
        if (m == null) throw new HostError("no member " + type.Name + "." + name);
        var f = m as FieldInfo;
        var p = m as PropertyInfo;
        // A property counts as static when its getter is static.
        object target = (f != null ? f.IsStatic : p.GetMethod.IsStatic) ? null : Target(spec, type);
        if (value != null)
        {
            if (f != null) f.SetValue(target, Convert(value, f.FieldType));
            else p.SetValue(target, Convert(value, p.PropertyType));
        }
        // The member is read back after a set, so the output shows the value actually stored.
        object v = f != null ? f.GetValue(target) : p.GetValue(target);
        Console.WriteLine(type.Name + "." + name + " = " + Fmt(v));
    }

    static string Fmt(object v)
    {
        // Unity's overloaded == makes a destroyed object equal null, so it prints "null" even
        // though the reference itself is not null.
        if (v is Object o)
            return o == null ? "null" : o is GameObject g ? g.name + (g.activeInHierarchy ? " (active)" : " (inactive)") : o is Text t ? "\"" + t.text + "\"" : o.name;
        if (v == null) return "null";
        // Strings are checked before IEnumerable; otherwise they would print as a list of
        // characters.
        if (v is string s) return s;
        if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Fmt)) + "]";
        // Numbers use the invariant culture, so floats print with a dot.
        return v is IFormattable f ? f.ToString(null, Inv) : v.ToString();
    }

    /// <summary>Each active object holding a Text: its path from the scene root's child, then the text.</summary>
    static void Show()
    {
        foreach (Text t in Object.FindObjectsOfType<Text>())
        {
            string path = t.name;
            // The loop stops below the root, so the top object's name is left out:
            // Canvas/Panel/Title prints as "Panel/Title".
            for (Transform x = t.transform.parent; x != null && x.parent != null; x = x.parent) path = x.name + "/" + path;
            // Newlines are escaped so each text stays on one output line.
            Console.WriteLine(path + ": " + t.text.Replace("\n", "\\n"));
        }
    }
}
