// Stand-in for UnityEngine (the Unity host): the player's side that a program or a test drives — the scene
// table, the frame loop, a reset, and the console commands that stand in for touches on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        // scene table: LoadLevel(name) destroys what is not DontDestroyOnLoad, then creates these objects (a path
        // "Root/Child" makes the child under the root), adds the components in order, fills serialized references,
        // and then runs Awake/OnEnable on the new objects
        public static void RegisterScene(string sceneName, params SceneObject[] objects) { Engine.s_scenes[sceneName] = objects; }

        // prefab table: Resources.Load(path) of a GameObject builds this prefab (paths under its root; "" is the root)
        public static void RegisterPrefab(string path, params SceneObject[] objects) { Engine.s_prefabs[path] = objects; }

        // one frame: Time, Start, FixedUpdate (0.02 s steps), Update, coroutines, Invoke, LateUpdate, destroys (then a LoadLevel asked for)
        public static void Step(float deltaTime) { Engine.Step(deltaTime); }

        // destroy every object, time 0, clear pending work (keeps the scene table)
        public static void Reset() { Engine.Reset(); }

        // console: "click <path>", "tap <path> | tap <x> <z>", "call <Component> <method> [args]", "input <path> <text>", "show [path]"
        public static string Command(string line)
        {
            // A null line is read as empty, so it gets the help text.
            line = (line ?? "").Trim();
            int sp = line.IndexOf(' ');
            string verb = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            // Commands run as if inside a frame. A LoadLevel asked for meanwhile waits for the
            // finally, or for the frame that is already running.
            bool saved = Engine.s_inFrame;
            Engine.s_inFrame = true;
            try
            {
                switch (verb)
                {
                    case "click": return Click(rest);
                    case "tap": return Tap(rest);
                    case "call": return CallMethod(rest);
                    case "input": return Input(rest);
                    case "show": return Show(rest);
                    default: return "commands: click <path> | tap <path> | tap <x> <z> | call <Component> <method> [args] | input <path> <text> | show [path]";
                }
            }
            finally
            {
                Engine.s_inFrame = saved;
                if (!saved) Engine.LoadPendingLevel();
            }
        }

        // what NGUI's camera does on a tap (a widget whose collider is off is not hit): OnPress(true), OnPress(false), its onClick delegate, OnClick
        static string Click(string path)
        {
            GameObject go = Engine.FindPath(path);
            if ((object)go == null) return "no active object " + path;
            if (go.GetComponent<Collider>() is Collider col && !col.enabled) return "not pressed (collider off): " + path;
            global::UICamera.selectedObject = go;   // NGUI's camera selects what is pressed
            go.SendMessage("OnPress", true);
            go.SendMessage("OnPress", false);
            global::UICamera.onClick?.Invoke(go);
            go.SendMessage("OnClick");
            return "clicked " + path;
        }

        // a touch on the world, on no widget (NGUI's camera selects nothing): on the object at its place, or at the point
        // x, z on the nearest tagged object with a collider within half a unit, else on the map (the object tagged
        // "TagMap"); the object needs a collider to be hit
        static string Tap(string rest)
        {
            string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            GameObject go = null;
            Vector3 point;
            if (words.Length == 2 && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float z))
            {
                point = new Vector3(x, 0, z);
                // Only objects within 0.5 on the x-z plane count. Of equal distances, the one met
                // last wins.
                float best = 0.5f;
                foreach (GameObject o in Engine.Objects())
                {
                    Vector3 d = o.transform.position - point;
                    d.y = 0;
                    if (o.activeInHierarchy && o.tag != "Untagged" && o.tag != "TagMap" && o.GetComponent<Collider>() != null && d.magnitude <= best)
                    {
                        best = d.magnitude;
                        go = o;
                    }
                }
                go = go ?? GameObject.FindGameObjectWithTag("TagMap");
            }
            else
            {
                go = Engine.FindPath(rest);
                point = (object)go == null ? Vector3.zero : go.transform.position;
            }
            if ((object)go == null || go.GetComponent<Collider>() == null) return "no collider to tap at " + rest;
            global::UICamera.selectedObject = null;
            UnityEngine.Input.s_tapObject = go;
            UnityEngine.Input.s_tapPoint = point;
            return "tapped " + go.name + " (" + go.tag + ") at " + point.x.ToString(CultureInfo.InvariantCulture) + " " + point.z.ToString(CultureInfo.InvariantCulture);
        }

        // "input <path> <text>": the longest leading part that names an active object is the path
        static string Input(string rest)
        {
            string[] words = rest.Split(' ');
            // The longest path is tried first: for "A B hello" it tries "A B hello", then "A B",
            // then "A", so a name with spaces wins.
            for (int n = words.Length; n >= 1; n--)
            {
                GameObject go = Engine.FindPath(string.Join(" ", words, 0, n));
                if ((object)go == null) continue;
                string text = string.Join(" ", words, n, words.Length - n);
                foreach (Component c in go.m_components.ToArray())
                    if (c.HostInput(text)) return "input " + go.name + " = " + text;
                return "no input field at " + go.name;
            }
            return "no active object " + rest;
        }

        // the first active instance of the component named (else an inactive one: a scene's button may call a
        // script on a hidden panel), its public method, the args converted
        static string CallMethod(string rest)
        {
            string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2) return "call <Component> <method> [args]";
            Component target = null, hidden = null;
            foreach (GameObject go in Engine.Objects())
            {
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && (c.GetType().Name == words[0] || c.GetType().FullName == words[0]))
                    {
                        if (!go.activeInHierarchy) { if (hidden == null) hidden = c; }
                        else if (target == null) target = c;
                    }
                if (target != null) break;
            }
            target = target ?? hidden;
            if (target == null) return "no " + words[0];
            int argc = words.Length - 2;
            string failed = null;
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != words[1]) continue;
                ParameterInfo[] ps = m.GetParameters();
                int required = 0;
                foreach (ParameterInfo p in ps) if (!p.IsOptional) required++;
                // Extra words go into a last string parameter: "call C M a b" on M(string s)
                // passes "a b".
                bool joinLast = ps.Length > 0 && argc > ps.Length && ps[ps.Length - 1].ParameterType == typeof(string);
                if (argc < required || (argc > ps.Length && !joinLast)) continue;
                object[] args = new object[ps.Length];
                try
                {
                    for (int i = 0; i < ps.Length; i++)
                    {
                        if (i >= argc) { args[i] = ps[i].DefaultValue; continue; }
                        string text = joinLast && i == ps.Length - 1 ? string.Join(" ", words, 2 + i, argc - i) : words[2 + i];
                        args[i] = Convert(text, ps[i].ParameterType);
                    }
                }
                catch (FormatException e) { failed = e.Message; continue; }
                try
                {
                    object result = m.Invoke(target, args);
                    return result == null ? "ok" : result.ToString();
                }
                catch (TargetInvocationException e) { return "error: " + (e.InnerException ?? e); }
            }
            return failed ?? "no public method " + words[1] + " with " + argc + " args on " + words[0];
        }

        // an object parameter (as a scene button's delegate passes one, active or not) is named by its path, "path:Component"
        // for a component of it
        static object Convert(string text, Type t)
        {
            if (t == typeof(string)) return text;
            if (t == typeof(object) || typeof(Object).IsAssignableFrom(t))
            {
                int colon = text.LastIndexOf(':');
                GameObject go = Engine.FindPath(colon < 0 ? text : text.Substring(0, colon), true);
                if ((object)go == null) throw new FormatException("no object " + text);
                if (colon >= 0)
                {
                    foreach (Component c in go.m_components)
                        if (c.GetType().Name == text.Substring(colon + 1)) return c;
                    throw new FormatException("no " + text.Substring(colon + 1) + " on " + go.name);
                }
                if (typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
                return go;
            }
            if (t == typeof(bool)) return text == "1" ? true : text == "0" ? false : bool.Parse(text);
            if (t.IsEnum) return Enum.Parse(t, text, true);
            return System.Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }

        // the active objects as an indented tree, with the text each shows (what a panel at alpha 0 holds is left out)
        static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path.Length > 0)
            {
                GameObject go = Engine.FindPath(path);
                if ((object)go == null) return "no active object " + path;
                Write(go, 0, sb);
            }
            else
                foreach (GameObject go in Engine.Objects())
                    if (go.transform.m_parent == null && go.activeSelf && !Hidden(go)) Write(go, 0, sb);
            return sb.ToString().TrimEnd('\n');
        }

        static bool Hidden(GameObject go)
        {
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && c.HostHidden()) return true;
            return false;
        }

        static void Write(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.m_components)
            {
                string text = c.m_destroyed ? null : c.HostText();
                if (text != null) sb.Append("  \"").Append(text.Replace("\n", "\\n")).Append('"');
            }
            sb.Append('\n');
            foreach (Transform child in go.transform.m_children)
                if (child.m_go.activeSelf && !Hidden(child.m_go)) Write(child.m_go, depth + 1, sb);
        }
    }

    // one object of a registered scene: its path and the components Unity would find on it
    public class SceneObject
    {
        internal readonly string m_path;
        internal readonly Type[] m_components;
        public string tag;      // e.g. "MainCamera" for Camera.main
        public Vector3? position;   // local position, as the scene file places the object

        public SceneObject(string path, params Type[] components)
        {
            m_path = path;
            m_components = components;
        }

        // the object's activeSelf as the scene saved it
        public bool active = true;
        // values the scene holds for the scripts on this object: "field=value"; for an object reference the value is
        // the path of an object of the scene (it, or its component of the field's type), for an array or List the
        // paths joined by ',', for an asset (a TextAsset...) its path under Resources, for NGUI's onClick list the call bound
        // (as the console's call: "<Component> <method> [args]")
        public string[] fields;
    }
}
