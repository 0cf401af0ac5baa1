// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        // Fields marked NonSerialized are the engine's own state: Instantiate does not copy them.
        private string m_name = "";
        [NonSerialized] internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        // Unity's "fake null": a destroyed object equals null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return this == (other as Object);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject || original is Component)
            {
                return (T)Host.Instantiate(original);
            }
            // A shallow MemberwiseClone copies every field, NonSerialized ones included, and the
            // copy shares lists and arrays with the original, whereas Unity builds the copy from
            // the object's serialized data.
            var copy = (T)original.MemberwiseClone();
            copy.m_destroyed = false;
            return copy;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate<GameObject>(original);
        }

        public static void Destroy(Object obj)
        {
            Host.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Host.Keep(target);
        }

        public static T FindObjectOfType<T>()
        {
            return Host.FindObjectOfType<T>();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_asset;
        private bool m_activeSelf = true;

        /// <summary>
        /// Every new GameObject gets a RectTransform here, while Unity gives a plain Transform
        /// unless a RectTransform is asked for.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            var rect = new RectTransform();
            rect.m_gameObject = this;
            m_components.Add(rect);
            Host.Register(this);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                var parent = transform.parent;
                return m_activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        // Prefabs (Host.NewPrefab) and everything under them.
        internal bool IsAsset
        {
            get
            {
                var root = transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                return root.gameObject.m_asset;
            }
        }

        // Active in a scene: the life-cycle methods of its components run.
        internal bool IsLive { get { return !m_destroyed && activeInHierarchy && !IsAsset; } }

        internal void SetActiveRaw(bool value)
        {
            m_activeSelf = value;
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool was = IsLive;
            m_activeSelf = value;
            Host.LiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            m_components.Add(component);
            if (component is Behaviour behaviour && IsLive && !Host.Building)
            {
                Host.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (var child in transform.m_children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (var c in m_components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            foreach (var child in transform.m_children)
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;
        [NonSerialized] internal bool m_awoken;   // Awake has run
        [NonSerialized] internal bool m_live;     // OnEnable has run and OnDisable not since
        [NonSerialized] internal bool m_started;  // Start has run

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (!value && m_live)
                {
                    m_live = false;
                    Host.Call(this, "OnDisable");
                }
                else if (value && m_awoken && m_gameObject.IsLive)
                {
                    m_live = true;
                    Host.Call(this, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this);
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }
        public int childCount { get { return m_children.Count; } }

        /// <summary>
        /// The stub keeps no position, rotation or world scale, so worldPositionStays is ignored;
        /// Unity uses it to adjust the local values so the world pose is kept.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (parent == m_parent || parent == this)
            {
                return;
            }
            bool was = gameObject.IsLive;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(this);
            }
            Host.LiveChanged(gameObject, was);
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public void SetAsLastSibling()
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Add(this);
            }
        }

        public void DetachChildren()
        {
            foreach (var child in m_children.ToArray())
            {
                child.SetParent(null);
            }
        }

        // A child by name, or a path of names separated by '/'.
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (var part in name.Split('/'))
            {
                Transform next = null;
                foreach (var child in current.m_children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchoredPosition;

        // Without anchors stretching, the rect is the size.
        public Rect rect { get { return new Rect(0f, 0f, sizeDelta.x, sizeDelta.y); } }
    }
}
