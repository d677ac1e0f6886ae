// Stands in for Unity's player loop (UnityEngine): the entry points the start drives (Frame, input, microphone level, data folder) and the sounds and logs it prints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by this fixed step, whereas Unity's deltaTime is the real time
        /// measured between frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        // The folder behind Application.persistentDataPath (PlayerPrefs live there).
        public static string DataPath = "data";
        // The microphone's sample level, 0..1.
        public static float MicLevel;
        // Sounds played and lines logged since the start last took them.
        public static readonly List<string> Sounds = new List<string>();
        public static readonly List<string> Logs = new List<string>();
        // The scene's objects, roots and children, in the order they were made.
        public static GameObject[] Objects => s_Objects.ToArray();

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> s_Animators = new List<Animator>();
        internal static bool s_LoadingAsset;
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_PrevKeys = new HashSet<KeyCode>();
        internal static bool s_Mouse, s_PrevMouse;
        internal static Vector3 s_MousePosition;
        static readonly List<Object> s_Destroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<string> s_Reported = new HashSet<string>();
        static float s_FixedTime;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) s_Keys.Add(key); else s_Keys.Remove(key);
        }

        public static void SetMouse(bool down, float x, float y)
        {
            s_Mouse = down;
            s_MousePosition = new Vector3(x, y, 0);
        }

        // Every MonoBehaviour of the scene on an active object that has the message (OnApplicationFocus, OnApplicationQuit...).
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken && mb.gameObject.activeInHierarchy) Call(mb, message, arg, arg == null ? 0 : 1);
        }

        // One frame of 1/60 s: Start, FixedUpdate and physics steps, Update, Invoke, coroutines, animation, end of frame, destruction.
        public static void Frame()
        {
            Time.s_FrameCount++;
            Time.s_DeltaTime = FrameTime;
            Time.s_Time += Time.s_DeltaTime;
            StartPass();
            s_FixedTime += Time.s_DeltaTime;
            while (s_FixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                Time.s_InFixed = true;
                Pass("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.s_InFixed = false;
                StartPass();
            }
            Pass("Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (Animator a in s_Animators.ToArray())
                if (a.isActiveAndEnabled) a.Tick(Time.s_DeltaTime);
            RunCoroutines(true);
            while (s_Destroy.Count > 0)
            {
                Object[] dead = s_Destroy.ToArray();
                s_Destroy.Clear();
                foreach (Object d in dead) DestroyNow(d);
            }
            s_PrevKeys.Clear();
            s_PrevKeys.UnionWith(s_Keys);
            s_PrevMouse = s_Mouse;
        }

        static void StartPass()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken && !mb.m_Started && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
        }

        static void Pass(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) Call(mb, message);
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                foreach (var inv in mb.m_Invokes.ToArray())
                {
                    if (inv.time > Time.s_Time || mb.m_Destroyed || !mb.m_Invokes.Remove(inv)) continue;
                    Call(mb, inv.name);
                }
        }

        // The frame messages (Awake, Start, Update...) take no argument; SendMessage and the physics messages may take one.
        internal static MethodInfo FindMethod(Type type, string name, int maxParams = 1)
        {
            if (s_Methods.TryGetValue((type, name + maxParams), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= maxParams).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return s_Methods[(type, name + maxParams)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name) => Call(mb, name, null, 0);

        internal static void Call(MonoBehaviour mb, string name, object arg, int maxParams = 1)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, maxParams);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message method that returns an IEnumerator is run as a coroutine here,
                // including Update, which Unity refuses to run as a coroutine.
                if (r is IEnumerator e) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
        }

        // As Unity does: the exception is logged and the frame goes on; its full text goes to stderr once.
        public static void LogException(Exception ex)
        {
            Logs.Add("exception: " + ex.GetType().Name + ": " + ex.Message);
            if (s_Reported.Add(ex.Message + ex.StackTrace)) Console.Error.WriteLine(ex);
        }

        internal static void Added(Component c)
        {
            GameObject go = c.gameObject;
            if (!go.m_Scene) return;
            if (c is Animator a) s_Animators.Add(a);
            if (!(c is MonoBehaviour mb)) return;
            s_Behaviours.Add(mb);
            if (!go.activeInHierarchy) return;
            mb.m_Awoken = true;
            // Only Awake is sent, here and on activation. Unity sends OnEnable right after Awake,
            // but this stub never sends OnEnable when a component is added or an object is
            // activated.
            Call(mb, "Awake");
        }

        // Becoming active wakes what has not had its Awake; becoming inactive stops the coroutines.
        internal static void ActivationChanged(GameObject go, bool on, bool root = true)
        {
            if (!go.m_Scene || (!root && !go.m_ActiveSelf)) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (!on) mb.m_Coroutines.Clear();
                else if (!go.activeInHierarchy) return;
                else if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
            }
            foreach (Transform t in go.transform.m_Children.ToArray()) ActivationChanged(t.gameObject, on, false);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Root = routine, m_Method = method, m_Owner = mb };
            mb.m_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.m_Root.MoveNext(); }
            catch (Exception ex) { LogException(ex); more = false; }
            if (!co.m_Owner.m_Coroutines.Contains(co)) return;
            if (more)
            {
                co.m_Wait = co.m_Root.Current;
                co.m_Frame = Time.s_FrameCount;
                return;
            }
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                foreach (Coroutine co in mb.m_Coroutines.ToArray())
                {
                    if (mb.m_Destroyed || !mb.m_Coroutines.Contains(co) || (co.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
                    bool ready = co.m_Wait switch
                    {
                        WaitForEndOfFrame _ => true,
                        Coroutine c => c.m_Done,
                        _ => Time.s_FrameCount > co.m_Frame,
                    };
                    if (ready) Step(co);
                }
        }

        internal static void Destroy(Object obj)
        {
            if (obj) s_Destroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform t in go.transform.m_Children.ToArray()) DestroyTree(t.gameObject);
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            s_Objects.Remove(go);
            go.m_Destroyed = true;
        }

        /// <summary>
        /// Destroying sends neither OnDisable nor OnDestroy, while Unity sends both to a
        /// MonoBehaviour as it is destroyed.
        /// </summary>
        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.m_Coroutines.Clear();
                s_Behaviours.Remove(mb);
            }
            if (c is Animator a) s_Animators.Remove(a);
            c.m_Destroyed = true;
        }

        // Instantiate: a GameObject tree is copied with its values; references inside the tree point at the copies.
        internal static Object Clone(Object original)
        {
            if (original is GameObject || original is Component)
            {
                GameObject src = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                GameObject root = Build(src, map, true);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc) CopyComponent(sc, (Component)pair.Value, map);
                root.name = src.name + "(Clone)";
                if (src.activeSelf) root.SetActive(true);
                return (Object)map[original];
            }
            return original.CloneAsset();
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map, bool root)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag };
            go.m_ActiveSelf = false;
            map[src] = go;
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            foreach (Component c in src.m_Components)
                if (!c.m_Destroyed) map[c] = c is Transform ? go.transform : go.AddComponent(c.GetType());
            foreach (Transform t in src.transform.m_Children)
                Build(t.gameObject, map, false).transform.SetParent(go.transform, false);
            go.m_ActiveSelf = !root && src.activeSelf;
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Transform st)
            {
                Transform dt = (Transform)dst;
                dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
                if (st is RectTransform sr && dt is RectTransform dr)
                {
                    // Of a RectTransform, only sizeDelta is carried over besides position,
                    // rotation and scale. Unity's Instantiate copies all of its layout values.
                    dr.sizeDelta = sr.sizeDelta;
                }
                return;
            }
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            CopyFields(src, dst, map);
        }

        // The fields of the game's or the stand-in's own class, not the engine's bookkeeping (Object, Component, Behaviour, MonoBehaviour).
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied too unless they are marked NonSerialized. Unity's
                    // Instantiate copies only serialized fields, so there a private field without
                    // SerializeField starts from its initializer. Readonly reference fields keep
                    // the value the clone's own constructor gave them.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !f.FieldType.IsValueType && f.FieldType != typeof(string)) continue;
                    object v = CopyValue(f.GetValue(src), map, out bool keep);
                    if (!keep) f.SetValue(dst, v);
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map, out bool keep)
        {
            keep = false;
            switch (v)
            {
                case null: return null;
                case string _: return v;
                case Object u: return map.TryGetValue(u, out object m) ? m : u;
                case Events.UnityEventBase e: return e.CloneFor(map);
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, out _), i);
                    return na;
            }
            Type type = v.GetType();
            if (type.IsValueType) return v;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(type);
                foreach (object o in (IList)v) nl.Add(CopyValue(o, map, out _));
                return nl;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type))
            {
                object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, n, map);
                return n;
            }
            keep = true;
            return null;
        }
    }
}
