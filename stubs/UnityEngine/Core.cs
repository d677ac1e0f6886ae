// Stands in for Unity's object model (UnityEngine: Object, GameObject, Component, Transform, RectTransform, Behaviour, MonoBehaviour, coroutines, attributes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.m_Destroyed, bn = (object)b == null || b.m_Destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !((object)o == null || o.m_Destroyed);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && m_Destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";
        internal int m_Id = ++s_NextId;
        static int s_NextId;

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// An empty body, whereas Unity keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

        internal Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.name = name + "(Clone)";
            o.m_Id = ++s_NextId;
            return o;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal readonly bool m_Scene;
        Transform m_Transform;

        /// <summary>
        /// A plain field that accepts any string, whereas Unity throws when a tag is set that is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            m_Scene = !Engine.s_LoadingAsset;
            m_Transform = new Transform { m_GameObject = this };
            m_Components.Add(m_Transform);
            if (m_Scene) Engine.s_Objects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() => (T)(object)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) && !(m_Transform is RectTransform)))
                ReplaceTransform();
            if (type == typeof(RectTransform) || type == typeof(Transform)) return m_Transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.Added(c);
            return c;
        }

        void ReplaceTransform()
        {
            Transform old = m_Transform;
            RectTransform r = new RectTransform { m_GameObject = this, m_Parent = old.m_Parent };
            r.m_LocalPosition = old.m_LocalPosition; r.m_LocalRotation = old.m_LocalRotation; r.m_LocalScale = old.m_LocalScale;
            r.m_Children.AddRange(old.m_Children);
            foreach (Transform c in r.m_Children) c.m_Parent = r;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = r;
            m_Components[0] = r;
            m_Transform = r;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(m_Transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.m_GameObject.activeInHierarchy) return;
            list.AddRange(t.m_GameObject.GetComponents<T>());
            foreach (Transform c in t.m_Children.ToArray()) Collect(c, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive objects are not skipped here, while Unity's GetComponentInParent without
            // includeInactive returns only components on active objects.
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (t.m_GameObject.GetComponent<T>() is T c && c != null) return c;
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Send(methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Send(string methodName, object value)
        {
            bool received = false;
            int count = value == null ? 0 : 1;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed && Engine.FindMethod(mb.GetType(), methodName, count) != null)
                {
                    received = true;
                    Engine.Call(mb, methodName, value, count);
                }
            return received;
        }

        // Active objects only; a name with '/' is a path from any object of the first name.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.m_Children.FirstOrDefault(c => c.m_GameObject.name == parts[i] && c.m_GameObject.m_ActiveSelf);
                if (t != null) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject?.name; set => m_GameObject.name = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }
        public void Rotate(Vector3 axis, float angle) => m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = m_GameObject.activeInHierarchy;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            if (was != m_GameObject.activeInHierarchy) Engine.ActivationChanged(m_GameObject, !was);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.m_GameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Math.Clamp(index, 0, m_Parent.m_Children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>
        /// No anchors or pivot exist here. anchoredPosition is just the local x and y, and
        /// offsetMin and offsetMax treat the rect's centre as its pivot. In Unity that holds only
        /// for a pivot of (0.5, 0.5).
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }
        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta * 0.5f;
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += d * 0.5f;
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + sizeDelta * 0.5f;
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += d * 0.5f;
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag: setting it calls no OnEnable or OnDisable here, unlike Unity's enabled
        /// setter.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal readonly List<(string name, float time)> m_Invokes = new List<(string, float)>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, (IEnumerator)r, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => m_Coroutines.RemoveAll(c => c.m_Root == routine);
        public void StopCoroutine(string methodName) => m_Coroutines.RemoveAll(c => c.m_Method == methodName);

        public void Invoke(string methodName, float time) => m_Invokes.Add((methodName, Time.time + time));
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator m_Root;
        internal string m_Method;
        internal MonoBehaviour m_Owner;
        internal object m_Wait;
        internal int m_Frame;
        internal bool m_Done;
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
