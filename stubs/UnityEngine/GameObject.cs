// Stand-in for UnityEngine (the Unity host): GameObject, Component and Behaviour — the object tree, tags,
// activation, component lookup and messages by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_asset;          // Resources 占位预制体: 不在场景里, 不跑生命周期
        internal bool m_keepOnLoad;
        readonly Transform m_transform;

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = (Transform)Engine.NewComponent(this, typeof(Transform));
            m_components.Add(m_transform);
            Engine.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_asset || m_destroyed) return false;
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_go.m_activeSelf) return false;
                return true;
            }
        }
        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.Refresh(this);
        }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
        public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && c is T) found.Add((T)(object)c);
            foreach (Transform child in go.m_transform.m_children.ToArray()) Collect(child.m_go, includeInactive, found);
        }

        // 按方法名发消息给本物体上的每个脚本 (含私有方法); 物体未激活时不发
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb && !c.m_destroyed) Engine.Call(mb, methodName, value, value != null);
        }

        // name 可以是 "A/B/C" 路径; 以 "/" 开头时从根物体找
        public static GameObject Find(string name) { return Engine.FindPath(name); }
        /// <summary>
        /// Any string works as a tag here, and a tag that matches no object gives null. Unity
        /// instead throws when the tag is not defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.Objects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;

        protected Component() { m_go = Engine.s_newOwner; }

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.transform; } }
        public override string name { get { return m_go.name; } set { m_go.name = value; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        // 旧版 Unity 的 active: 即所在物体的激活状态
        public bool active { get { return m_go.activeSelf; } set { m_go.SetActive(value); } }
        public Collider collider { get { return m_go.GetComponent<Collider>(); } }

        public Component GetComponent(Type type) { return m_go.GetComponent(type); }
        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(false); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_parent)
            {
                if (!t.m_go.activeInHierarchy) continue;
                T c = t.m_go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // 宿主控制台用: show 显示的文字 (null 表示没有), input 输入文字 (接受时返回 true)
        public virtual string HostText() { return null; }
        public virtual bool HostInput(string text) { return false; }
        // show 不列出看不见的物体 (如 alpha 为 0 的 NGUI 面板) 时返回 true
        public virtual bool HostHidden() { return false; }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb) Engine.RefreshOne(mb);
            }
        }
    }
}
