// Stand-in for UnityEngine (the Unity host): the player's inner loop — the list of scene objects, the lifecycle
// messages (Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnDestroy) found by reflection, Invoke,
// coroutines, Destroy at the end of the frame, and lookups over the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static GameObject s_newOwner;      // the object a component being constructed belongs to
        internal static bool s_loading;             // a scene or a copy is being built: lifecycle waits
        internal static bool s_inFrame;             // inside Step or a console command: LoadLevel waits
        internal static int s_frame;
        internal static string s_pendingLevel;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> s_invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();

        class InvokeCall { public MonoBehaviour owner; public string name; public double time; public float repeat; }

        // ---- objects ----
        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static bool InScene(GameObject go)
        {
            if (go.m_destroyed) return false;
            for (Transform t = go.transform; t != null; t = t.m_parent)
                if (t.m_go.m_asset) return false;
            return true;
        }

        // live scene objects, in creation order (a copy: callers may change the scene)
        internal static List<GameObject> Objects()
        {
            List<GameObject> list = new List<GameObject>(s_objects.Count);
            foreach (GameObject go in s_objects) if (InScene(go)) list.Add(go);
            return list;
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects())
                foreach (Component c in go.m_components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static GameObject MakeAsset(string name)
        {
            GameObject go = new GameObject(name);
            go.m_asset = true;
            s_objects.Remove(go);
            return go;
        }

        internal static Component NewComponent(GameObject go, Type type)
        {
            GameObject saved = s_newOwner;
            s_newOwner = go;
            try { return (Component)Activator.CreateInstance(type, true); }
            finally { s_newOwner = saved; }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: can't add " + type.Name + " to " + go.name);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            Component c = NewComponent(go, type);
            go.m_components.Add(c);
            if (c is MonoBehaviour mb) RefreshOne(mb);
            return c;
        }

        // ---- lifecycle ----
        // After a change of activation or parent: Awake the first time an object is active, then OnEnable /
        // OnDisable as each script's object and enabled flag say. Coroutines stop when the object goes inactive.
        internal static void Refresh(GameObject go)
        {
            if (s_loading || go.m_destroyed) return;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb) RefreshOne(mb);
            foreach (Transform child in go.transform.m_children.ToArray()) Refresh(child.m_go);
        }

        internal static void RefreshOne(MonoBehaviour mb)
        {
            if (s_loading || mb.m_destroyed || (object)mb.m_go == null) return;
            bool active = mb.m_go.activeInHierarchy;
            if (active && !mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(mb, "Awake", null, false);
                if (mb.m_destroyed) return;
                active = mb.m_go.activeInHierarchy;
            }
            bool want = active && mb.m_enabled;
            if (want && !mb.m_live) { mb.m_live = true; Call(mb, "OnEnable", null, false); }
            else if (!want && mb.m_live) { mb.m_live = false; Call(mb, "OnDisable", null, false); }
            if (!mb.m_go.activeInHierarchy) StopCoroutines(mb, null);
        }

        // one frame: Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, then the destroys that are due
        internal static void Step(float deltaTime)
        {
            bool saved = s_inFrame;
            s_inFrame = true;
            try
            {
                Time.s_deltaTime = deltaTime;
                Time.s_time += deltaTime;
                s_frame++;
                bool started = true;
                while (started)
                {
                    started = false;
                    foreach (MonoBehaviour mb in Behaviours())
                        if (mb.m_live && !mb.m_started && !mb.m_destroyed)
                        {
                            mb.m_started = true;
                            started = true;
                            Call(mb, "Start", null, false);
                        }
                }
                // FixedUpdate on a fixed 0.02 s clock, as many times as the frame's time covers
                while (Time.Reached(Time.s_fixedTime + Time.FixedStep))
                {
                    // Catch-up has no cap here, so a long frame runs one FixedUpdate for every
                    // 0.02 s step it covers. Unity limits a frame's time by Time.maximumDeltaTime.
                    Time.s_fixedTime += Time.FixedStep;
                    Time.s_deltaTime = Time.FixedStep;
                    CallStarted("FixedUpdate");
                    Time.s_deltaTime = deltaTime;
                }
                CallStarted("Update");
                RunCoroutines();
                RunInvokes();
                CallStarted("LateUpdate");
                RunDestroys();
                Input.s_tapObject = null;   // the touch has ended
            }
            finally { s_inFrame = saved; }
            if (!s_inFrame) LoadPendingLevel();
        }

        // a per-frame message to every live script that has had its Start
        static void CallStarted(string name)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.m_live && mb.m_started && !mb.m_destroyed) Call(mb, name, null, false);
        }

        internal static void LoadPendingLevel()
        {
            while (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                LoadNow(level);
            }
        }

        // ---- messages by name ----
        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            if (s_methods.TryGetValue(key, out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract) list.Add(m);
            found = list.ToArray();
            s_methods[key] = found;
            return found;
        }

        static MethodInfo Pick(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Methods(mb.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                    return m;
                if (ps.Length == 0 && none == null) none = m;
            }
            return none;
        }

        // calls the method by name if the script has it; a method that returns IEnumerator runs as a coroutine
        internal static object Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo m = Pick(mb, name, arg, hasArg);
            if (m == null) return null;
            object result = Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            // Any message run here, Awake, Update, LateUpdate and Invoke targets included, turns
            // an IEnumerator result into a coroutine. Unity runs Start and some event messages as
            // coroutines, but not Awake, OnEnable, Update, FixedUpdate or LateUpdate.
            if (result is IEnumerator routine && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                StartCoroutine(mb, routine, null);
            return result;
        }

        internal static object CallForResult(MonoBehaviour mb, string name)
        {
            MethodInfo m = Pick(mb, name, null, false);
            return m == null ? null : Invoke(mb, m, null);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb.GetType().Name + "." + m.Name);
                return null;
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            s_invokes.Add(new InvokeCall { owner = mb, name = name, time = Time.s_time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in s_invokes.ToArray())
            {
                if (call.owner.m_destroyed) { s_invokes.Remove(call); continue; }
                if (!Time.Reached(call.time)) continue;
                if (call.repeat > 0) call.time += call.repeat;
                else s_invokes.Remove(call);
                Call(call.owner, call.name, null, false);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (!mb.m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_owner = mb, m_routine = routine, m_name = name };
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.m_waitFor = null;
            co.m_timed = false;
            bool more;
            try { more = co.m_routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e, co.m_owner.GetType().Name + " coroutine"); more = false; }
            if (!more || co.m_done) { co.m_done = true; return; }
            object y = co.m_routine.Current;
            if (y is WaitForSeconds w) { co.m_timed = true; co.m_waitUntil = Time.s_time + w.m_Seconds; }
            else if (y is Coroutine inner) co.m_waitFor = inner;
            else if (y is IEnumerator nested) co.m_waitFor = StartCoroutine(co.m_owner, nested, null);
            co.m_waitFrame = s_frame;   // null and anything else: the next frame
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_owner.m_destroyed) co.m_done = true;
                if (co.m_done) continue;
                if (co.m_waitFor != null) { if (!co.m_waitFor.m_done) continue; }
                else if (co.m_timed) { if (!Time.Reached(co.m_waitUntil)) continue; }
                else if (co.m_waitFrame >= s_frame) continue;
                Advance(co);
            }
            s_coroutines.RemoveAll(co => co.m_done);
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (Coroutine co in s_coroutines)
                if (co.m_owner == (object)mb && (name == null || co.m_name == name)) co.m_done = true;
        }

        // ---- destroy ----
        internal static void DestroyLater(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            s_destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> d in s_destroys.ToArray())
                if (Time.Reached(d.Value))
                {
                    s_destroys.Remove(d);
                    DestroyNow(d.Key);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                go.m_activeSelf = false;   // as Unity: the whole tree is disabled (OnDisable) before any OnDestroy
                Refresh(go);
                DestroyTree(go);
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.m_go.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_destroyed) return;
            foreach (Transform child in go.transform.m_children.ToArray()) DestroyTree(child.m_go);
            foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
            go.m_destroyed = true;
            s_objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_live) { mb.m_live = false; Call(mb, "OnDisable", null, false); }
                if (mb.m_awoken) Call(mb, "OnDestroy", null, false);
                StopCoroutines(mb, null);
                s_invokes.RemoveAll(i => i.owner == (object)mb);
            }
            c.m_destroyed = true;
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_go;
            if ((object)go == null) return;
            Transform t = go.transform;
            while (t.m_parent != null) t = t.m_parent;
            t.m_go.m_keepOnLoad = true;
        }

        // destroys every object and forgets all pending work
        internal static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.transform.m_parent == null) DestroyNow(go);
            s_objects.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_pendingLevel = null;
            s_loading = false;
            Input.s_tapObject = null;
            s_frame = 0;
            Time.s_time = 0;
            Time.s_fixedTime = 0;
            Time.s_deltaTime = 0;
            Application.s_loadedLevelName = "";
            Resources.s_cache.Clear();
        }

        // ---- lookups ----
        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        // "A/B/C" over active objects (or over all, as a scene reference names one); the first name may be any
        // object, or a root when the path starts with "/"
        internal static GameObject FindPath(string path, bool inactive = false)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool fromRoot = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in Objects())
            {
                if (go.name != parts[0] || !(inactive || go.activeInHierarchy)) continue;
                if (fromRoot && go.transform.m_parent != null) continue;
                GameObject hit = Descend(go, parts, 1, inactive);
                if ((object)hit != null) return hit;
            }
            return null;
        }

        static GameObject Descend(GameObject go, string[] parts, int i, bool inactive)
        {
            if (i == parts.Length) return go;
            // "name[N]" where no child has that name: the N-th (from 0) of the children of that name (clones of one prefab)
            string name = parts[i];
            int n = -1, b = name.LastIndexOf('[');
            if (b > 0 && name.EndsWith("]") && !go.transform.m_children.Exists(c => c.m_go.name == name) && int.TryParse(name.Substring(b + 1, name.Length - b - 2), out n))
                name = name.Substring(0, b);
            foreach (Transform c in go.transform.m_children)
            {
                if (c.m_go.name != name || !(inactive || c.m_go.activeSelf) || n-- > 0) continue;
                GameObject hit = Descend(c.m_go, parts, i + 1, inactive);
                if ((object)hit != null) return hit;
            }
            return null;
        }
    }
}
