// Stand-in for the Unity engine's player loop. EngineHost is not a Unity API: it is the frame driver that the host
// program calls (scenes and prefabs registered by the host, one Step a frame), and it runs the life cycle as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class PendingInvoke { internal MonoBehaviour m_Owner; internal string m_Method; internal double m_Due; }

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        internal static readonly Dictionary<string, Object> s_Prefabs = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> s_Routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
        static string s_PendingScene;

        public static int Frame { get; private set; }
        public static string SceneName { get; private set; } = "";

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void RegisterPrefab(string name, Object prefab) { s_Prefabs[name] = prefab; }

        /// <summary>A root kept outside the scene: no life cycle, survives scene loads; an original for Instantiate.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.m_Asset = true;
            return go;
        }

        /// <summary>Destroys everything but the prefabs and brings the clock back to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Roots.ToArray())
                if (!go.m_Asset) DestroyNow(go);
            s_Invokes.Clear();
            s_Routines.Clear();
            s_Destroys.Clear();
            s_PendingScene = null;
            Time.s_Time = 0;
            Time.timeScale = 1f;
            Frame = 0;
            SceneName = "";
        }

        internal static void RequestScene(string name) { s_PendingScene = name; }

        /// <summary>Unloads the scene (all but DontDestroyOnLoad objects) and builds the named one at once.</summary>
        public static void LoadScene(string name)
        {
            s_PendingScene = null;
            if (!s_Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in s_Roots.ToArray())
                if (!go.m_Asset && !go.m_Persistent) DestroyNow(go);
            SceneName = name;
            build();
        }

        /// <summary>One frame of dt seconds in Unity's order, then any scene load that was asked for.</summary>
        public static void Step(float dt)
        {
            Frame++;
            // deltaTime is dt times timeScale with no upper cap, unlike Unity, which clamps it to
            // Time.maximumDeltaTime.
            Time.deltaTime = dt * Time.timeScale;
            Time.s_Time += Time.deltaTime;

            List<Component> live = LiveComponents();
            foreach (Component c in live)
                if (c is MonoBehaviour mb && mb.m_EnableCalled && !mb.m_Started && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    if (Invoke(mb, "Start", null) is IEnumerator routine) StartRoutine(mb, routine);
                }
            // Physics advances exactly once per Step and no FixedUpdate message is ever sent,
            // unlike Unity, which calls FixedUpdate and steps physics at a fixed timestep, zero or
            // more times a frame.
            Physics.Simulate(live);
            Message(live, "Update");
            foreach (Component c in live)
                if (!c.m_Destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
                    Guard(c.EngineUpdate);
            RunInvokes();
            RunRoutines();
            Message(live, "LateUpdate");
            foreach (var d in s_Destroys.ToArray())
                if (d.Value <= Time.s_Time)
                {
                    s_Destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            if (s_PendingScene != null)
                LoadScene(s_PendingScene);
        }

        static void Message(List<Component> live, string message)
        {
            foreach (Component c in live)
                if (c is MonoBehaviour mb && mb.m_EnableCalled && mb.m_Started && !mb.m_Destroyed)
                    Invoke(mb, message, null);
        }

        /// <summary>Every component of every object that is active in the hierarchy, parents before children.</summary>
        internal static List<Component> LiveComponents()
        {
            var list = new List<Component>();
            foreach (GameObject root in s_Roots.ToArray())
                Gather(root, list);
            return list;
        }

        static void Gather(GameObject go, List<Component> list)
        {
            if (!go.activeInHierarchy) return;
            list.AddRange(go.m_Components);
            foreach (Transform child in go.transform.m_Children)
                Gather(child.gameObject, list);
        }

        // ---------- activation ----------

        internal static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (go.activeInHierarchy != active) return;
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    if (active) Wake(mb);
                    else Sleep(mb, true);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf && go.activeInHierarchy == active)
                    Propagate(child.gameObject, active);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Invoke(mb, "Awake", null);
            }
            if (mb.enabled && !mb.m_EnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_EnableCalled = true;
                Invoke(mb, "OnEnable", null);
            }
        }

        internal static void Sleep(MonoBehaviour mb, bool stopRoutines)
        {
            if (stopRoutines) StopRoutines(mb);
            if (!mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            Invoke(mb, "OnDisable", null);
        }

        // ---------- destroy ----------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj != null) s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Propagate(go, false);
                Kill(go);
                Transform p = go.transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.transform); else s_Roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                // OnDestroy runs here even when Awake never did, unlike Unity, which calls it only
                // on scripts whose object has been active; Kill below does check m_Awoken.
                if (c is MonoBehaviour mb) { Sleep(mb, true); Invoke(mb, "OnDestroy", null); }
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray())
                Kill(child.gameObject);
            foreach (Component c in go.m_Components)
            {
                if (c is MonoBehaviour mb && mb.m_Awoken) Invoke(mb, "OnDestroy", null);
                c.m_Destroyed = true;
            }
            s_Invokes.RemoveAll(i => i.m_Owner.m_GameObject == go);
            go.m_Destroyed = true;
        }

        // ---------- reflection calls ----------

        static MethodInfo[] Methods(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return s_Methods[(type, name)] = list.ToArray();
        }

        /// <summary>Calls a method by name (any visibility, no parameter or one) as Unity's messages do; exceptions are logged.</summary>
        internal static object Invoke(Component target, string name, object arg)
        {
            Call(target, name, arg, out object result);
            return result;
        }

        internal static bool Call(Component target, string name, object arg)
        {
            return Call(target, name, arg, out object _);
        }

        static bool Call(Component target, string name, object arg, out object result)
        {
            result = null;
            MethodInfo[] ms = Methods(target.GetType(), name);
            MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == (arg != null ? 1 : 0)) ?? (ms.Length > 0 ? ms[0] : null);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        static object Convert(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value)) return value;
            if (to.IsEnum) return Enum.ToObject(to, value);
            return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
        }

        // ---------- Invoke ----------

        static void RunInvokes()
        {
            foreach (PendingInvoke i in s_Invokes.ToArray())
            {
                if (i.m_Due > Time.s_Time || !s_Invokes.Contains(i)) continue;
                s_Invokes.Remove(i);
                if (i.m_Owner.m_Destroyed) continue;
                if (!Call(i.m_Owner, i.m_Method, null))
                    Debug.LogError("Trying to Invoke method: " + i.m_Owner.GetType().Name + "." + i.m_Method + " couldn't be called.");
            }
        }

        // ---------- coroutines ----------

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Routines)
                if (co.m_Owner == owner) co.m_Stopped = true;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { LogException(e); co.m_Stopped = true; more = false; }
            if (more)
            {
                object y = co.m_Routine.Current;
                co.m_Wait = y;
                co.m_WaitFrame = Frame;
                // Only WaitForSeconds delays a routine; any other yielded value, a Coroutine
                // included, resumes it on the next Step, unlike Unity, which waits for a yielded
                // Coroutine to finish.
                if (y is WaitForSeconds w) co.m_ResumeAt = Time.s_Time + w.m_Seconds;
            }
            if (!more || co.m_Stopped) s_Routines.Remove(co);
        }

        static void RunRoutines()
        {
            foreach (Coroutine co in s_Routines.ToArray())
            {
                if (co.m_Stopped || co.m_Owner.m_Destroyed) { s_Routines.Remove(co); co.m_Stopped = true; continue; }
                if (co.m_WaitFrame >= Frame) continue;
                if (co.m_Wait is WaitForSeconds && co.m_ResumeAt > Time.s_Time) continue;
                Advance(co);
            }
        }

        // ---------- Instantiate ----------

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.m_Asset = true;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, from.GetType(), map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.m_Asset = false;
            if (copy.activeInHierarchy) Propagate(copy, true);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            go.m_ActiveSelf = source.m_ActiveSelf;
            if (parent != null) { s_Roots.Remove(go); go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            Transform st = source.transform, ct = go.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[source] = go;
            map[st] = ct;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(cc);
                if (c is Behaviour b) ((Behaviour)cc).m_Enabled = b.m_Enabled;
                map[c] = cc;
            }
            foreach (Transform child in st.m_Children)
                CopyTree(child.gameObject, ct, map);
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            // Every instance field below Behaviour, serialized or not, is copied onto the clone,
            // unlike Unity's Instantiate, which copies only serialized fields and leaves the rest
            // at their initial values.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (value is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) nl.Add(Remap(item, map));
                return nl;
            }
            if (type.Assembly == typeof(Object).Assembly && type.IsSerializable)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }

        // ---------- serialization defaults ----------

        /// <summary>As Unity's serializer leaves them: null serialized lists, arrays, strings and [Serializable] classes become empty.</summary>
        internal static void ApplyDefaults(object target, int depth)
        {
            // Nesting deeper than six levels is left null, a shallower limit than Unity's
            // serializer, which goes to a depth of ten.
            if (depth > 6) return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsInitOnly || f.IsNotSerialized || f.GetValue(target) != null)
                        continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && ft.Assembly == typeof(Object).Assembly && !typeof(Object).IsAssignableFrom(ft))
                    {
                        object inner = Activator.CreateInstance(ft, true);
                        ApplyDefaults(inner, depth + 1);
                        f.SetValue(target, inner);
                    }
                }
        }
    }
}
