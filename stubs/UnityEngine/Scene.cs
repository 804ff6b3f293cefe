// Stand-in for UnityEngine (the Unity host): what the player does with scene and prefab data — loading a scene
// from the table the host registers, filling serialized references with blank objects (standing in for the
// wiring a scene file holds), and Instantiate as a copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal const int FillDepth = 2;   // blank objects made by filling are filled this many levels deep
        internal const int FillCount = 3;   // an array or List field gets at least this many blank children

        internal static readonly Dictionary<string, SceneObject[]> s_scenes = new Dictionary<string, SceneObject[]>();
        internal static readonly Dictionary<string, SceneObject[]> s_prefabs = new Dictionary<string, SceneObject[]>();

        // ---- scenes ----
        internal static void LoadLevel(string name)
        {
            if (!s_scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered by the host");
                return;
            }
            if (s_inFrame) s_pendingLevel = name;   // at the end of the frame, as Unity does
            else LoadNow(name);
        }

        internal static void LoadNow(string name)
        {
            foreach (GameObject go in Objects())
                if (go.transform.m_parent == null && !go.m_keepOnLoad) DestroyNow(go);
            Application.s_loadedLevelName = name;
            Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
            List<GameObject> roots = new List<GameObject>();
            List<Component> added = new List<Component>();
            s_loading = true;
            try
            {
                foreach (SceneObject so in s_scenes[name])
                {
                    GameObject go = MakePath(so.m_path, made, roots);
                    SetUp(go, so, added);
                    go.m_activeSelf = so.active;
                }
                foreach (SceneObject so in s_scenes[name])
                    if (so.fields != null) SetFields(made[so.m_path], so.fields, made);
                foreach (Component c in added) Fill(c, 0);
            }
            finally { s_loading = false; }
            bool saved = s_inFrame;
            s_inFrame = true;   // a LoadLevel from an Awake waits until this scene is up
            try { foreach (GameObject root in roots) Refresh(root); }
            finally { s_inFrame = saved; }
            if (!s_inFrame) LoadPendingLevel();
        }

        // a prefab from the host's table: an asset tree, its components added and its references filled
        internal static GameObject MakePrefab(string name, SceneObject[] objects)
        {
            GameObject root = MakeAsset(name);
            Dictionary<string, GameObject> made = new Dictionary<string, GameObject> { [""] = root };
            List<Component> added = new List<Component>();
            foreach (SceneObject so in objects) SetUp(MakePath(so.m_path, made, null), so, added);
            foreach (Component c in added) Fill(c, 0);
            return root;
        }

        // the object of a path and its parents; roots null: the parts of a prefab (assets under its root "")
        static GameObject MakePath(string path, Dictionary<string, GameObject> made, List<GameObject> roots)
        {
            if (made.TryGetValue(path, out GameObject go)) return go;
            int cut = path.LastIndexOf('/');
            go = new GameObject(path.Substring(cut + 1));
            if (roots == null) s_objects.Remove(go);
            if (cut < 0 && roots != null) roots.Add(go);
            else Attach(go, MakePath(cut < 0 ? "" : path.Substring(0, cut), made, roots).transform);
            made[path] = go;
            return go;
        }

        // what the table gives an object: its tag, its place and its components (one it already has is reused)
        static void SetUp(GameObject go, SceneObject so, List<Component> added)
        {
            if (so.tag != null) go.tag = so.tag;
            if (so.position != null) go.transform.m_localPosition = so.position.Value;
            foreach (Type t in so.m_components)
            {
                Component c = go.GetComponent(t);
                if (c == null || t == typeof(Transform)) c = AddComponent(go, t);
                if (c != null) added.Add(c);
            }
        }

        static void Attach(GameObject child, Transform parent)
        {
            child.transform.m_parent = parent;
            parent.m_children.Add(child.transform);
        }

        // the values a scene holds for an object's scripts: "field=value", an object reference given by its path
        // (references to a component take that component of the object)
        static void SetFields(GameObject go, string[] values, Dictionary<string, GameObject> made)
        {
            foreach (string v in values)
            {
                int eq = v.IndexOf('=');
                string field = v.Substring(0, eq), text = v.Substring(eq + 1);
                foreach (Component c in go.m_components)
                    foreach (FieldInfo f in Fields(c.GetType(), false))
                    {
                        if (f.Name != field) continue;
                        Type t = f.FieldType;
                        if (t.IsGenericType && t.GetGenericArguments()[0].GetConstructor(new[] { typeof(string) }) is ConstructorInfo make)
                        {
                            // a call bound in the inspector (NGUI's EventDelegate), given as its text
                            IList l = (IList)Activator.CreateInstance(t);
                            l.Add(make.Invoke(new object[] { text }));
                            f.SetValue(c, l);
                        }
                        else if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                        {
                            // an array or List of references: the paths joined by ','
                            string[] paths = text.Split(',');
                            Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                            Array a = Array.CreateInstance(et, paths.Length);
                            for (int i = 0; i < paths.Length; i++) a.SetValue(Ref(made[paths[i]], et), i);
                            f.SetValue(c, t.IsArray ? a : Activator.CreateInstance(t, a));
                        }
                        else if (IsRef(t)) f.SetValue(c, Ref(made[text], t));
                        else if (typeof(Object).IsAssignableFrom(t)) f.SetValue(c, Resources.Load(text, t));   // an asset: its Resources path
                        else if (t.IsEnum) f.SetValue(c, Enum.Parse(t, text));
                        else f.SetValue(c, Convert.ChangeType(text, t, System.Globalization.CultureInfo.InvariantCulture));
                    }
            }
        }

        static object Ref(GameObject go, Type t) { return t == typeof(GameObject) ? go : (object)go.GetComponent(t); }

        // ---- serialized references ----
        internal static bool IsGameType(Type t) { return t.Assembly != typeof(Object).Assembly; }

        static bool IsRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        // a field Unity would serialize
        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        // the serialized fields of a type and its bases; in the stand-ins (this assembly) the state kept behind a
        // public auto-property counts too, as the real engine and libraries serialize that state
        static IEnumerable<FieldInfo> Fields(Type type, bool gameOnly)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                if (gameOnly && !IsGameType(t)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) || (!IsGameType(t) && PublicAutoProperty(t, f))) yield return f;
            }
        }

        static bool PublicAutoProperty(Type t, FieldInfo f)
        {
            if (!f.Name.StartsWith("<") || !f.Name.EndsWith(">k__BackingField")) return false;
            PropertyInfo p = t.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            return p != null;
        }

        // Each serialized GameObject/Component field (or array/List of them) of a game script that is still null
        // gets the child named after the field, or the scene's instance of a game script type, or a blank child.
        internal static void Fill(Component c, int depth)
        {
            if (depth > FillDepth || c.m_destroyed) return;
            // Unity's serializer never leaves a string null
            foreach (FieldInfo f in Fields(c.GetType(), false))
                if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
            foreach (FieldInfo f in Fields(c.GetType(), true))
            {
                if (f.IsDefined(typeof(HideInInspector), true)) continue;
                Type ft = f.FieldType;
                if (IsRef(ft))
                {
                    if (!Object.IsNull(f.GetValue(c) as Object)) continue;
                    object v = MakeRef(c, f.Name, ft, depth, true);
                    if (v != null) f.SetValue(c, v);
                }
                else if (ft.IsArray && ft.GetArrayRank() == 1 && IsRef(ft.GetElementType()))
                {
                    Type et = ft.GetElementType();
                    Array a = f.GetValue(c) as Array;
                    if (a == null || a.Length == 0) a = Array.CreateInstance(et, Math.Max(FillCount, Named(c, f.Name)));
                    for (int i = 0; i < a.Length; i++)
                        if (Object.IsNull(a.GetValue(i) as Object)) a.SetValue(MakeRef(c, f.Name + "[" + i + "]", et, depth, false), i);
                    f.SetValue(c, a);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsRef(ft.GetGenericArguments()[0]))
                {
                    Type et = ft.GetGenericArguments()[0];
                    IList l = f.GetValue(c) as IList ?? (IList)Activator.CreateInstance(ft);
                    if (l.Count == 0)
                        for (int i = Math.Max(FillCount, Named(c, f.Name)); i > 0; i--) l.Add(null);
                    for (int i = 0; i < l.Count; i++)
                        if (Object.IsNull(l[i] as Object)) l[i] = MakeRef(c, f.Name + "[" + i + "]", et, depth, false);
                    f.SetValue(c, l);
                }
            }
        }

        // one more than the highest index of the children "name[i]" the object already has
        static int Named(Component c, string name)
        {
            int n = 0;
            foreach (Transform t in c.transform.m_children)
            {
                string s = t.m_go.name;
                if (s.StartsWith(name + "[") && s.EndsWith("]") && int.TryParse(s.Substring(name.Length + 1, s.Length - name.Length - 2), out int i))
                    n = Math.Max(n, i + 1);
            }
            return n;
        }

        static object MakeRef(Component owner, string childName, Type t, int depth, bool reuse)
        {
            Transform child = owner.transform.Find(childName);
            if (child == null && reuse && IsGameType(t) && typeof(MonoBehaviour).IsAssignableFrom(t))
            {
                foreach (GameObject go in Objects())
                    foreach (Component c in go.m_components)
                        if (!c.m_destroyed && t.IsInstanceOfType(c)) return c;
            }
            bool made = false;
            if (child == null)
            {
                if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
                GameObject blank = new GameObject(childName);
                if (!InScene(owner.m_go)) s_objects.Remove(blank);
                Attach(blank, owner.transform);
                child = blank.transform;
                made = true;
            }
            if (t == typeof(GameObject)) return child.m_go;
            if (t == typeof(Transform)) return child;
            Component comp = child.m_go.GetComponent(t);
            if (comp == null && !t.IsAbstract)
            {
                comp = AddComponent(child.m_go, t);
                made = true;
            }
            if (made && comp != null) Fill(comp, depth + 1);
            return comp;
        }

        // ---- Instantiate ----
        // position and rotation: where the copy stands (null: where the original stands)
        internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            if (original is GameObject go) return CloneTree(go, position, rotation, null);
            if (original is Component c)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                CloneTree(c.m_go, position, rotation, map);
                return map[c];
            }
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return original.Copy();
        }

        // copies the tree (objects, transforms, scripts and their serialized fields); references to objects inside
        // the copied tree point to the copies, others stay as they are
        static GameObject CloneTree(GameObject src, Vector3? position, Quaternion? rotation, Dictionary<Object, Object> map)
        {
            if (map == null) map = new Dictionary<Object, Object>();
            bool saved = s_loading;
            s_loading = true;
            GameObject root;
            try
            {
                root = CopyObjects(src, null, map);
                root.name = src.name + "(Clone)";
                root.transform.m_localPosition = position ?? src.transform.position;
                root.transform.m_localRotation = rotation ?? src.transform.rotation;
                root.transform.m_localScale = src.transform.lossyScale;
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, 0);
            }
            finally { s_loading = saved; }
            Refresh(root);
            return root;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.m_activeSelf = src.m_activeSelf;
            dst.transform.m_localPosition = src.transform.m_localPosition;
            dst.transform.m_localRotation = src.transform.m_localRotation;
            dst.transform.m_localScale = src.transform.m_localScale;
            if (parent != null) Attach(dst, parent);
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component copy = NewComponent(dst, c.GetType());
                dst.m_components.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_children) CopyObjects(child.m_go, dst.transform, map);
            return dst;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType(), false))
                if (Copyable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        // the kinds of value Unity serializes
        static bool Copyable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]);
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return t.IsSerializable && IsGameType(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.Namespace == "UnityEngine") return v;
            if (depth > 7) return null;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList l)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in l) copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            object obj = t.IsValueType ? v : Activator.CreateInstance(t, true);
            CopyFields(v, obj, map, depth + 1);
            return obj;
        }
    }
}
