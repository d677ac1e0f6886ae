// Stands in for Unity's events (UnityEngine.Events: UnityEvent, UnityEvent<T0>, UnityAction; UnityEngine.EventSystems.UIBehaviour): listeners added by code, and persistent calls set in a .prefab as "[@path:]Component.Method" (the prefab root without a path).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<(GameObject target, string component, string method)> m_Persistent = new List<(GameObject, string, string)>();

        // Persistent calls go first, with the event's argument when the method takes one.
        protected void InvokePersistent(object arg)
        {
            foreach (var call in m_Persistent.ToArray())
            {
                object target = call.component == "GameObject" ? call.target : (object)call.target.GetComponent(PrefabReader.FindType(call.component));
                MethodInfo m = target?.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) throw new MissingMethodException(call.component + "." + call.method + " on " + call.target?.name);
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var call in m_Persistent)
                e.m_Persistent.Add((map.TryGetValue(call.target, out object t) ? (GameObject)t : call.target, call.component, call.method));
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveAllListeners() => m_Calls.Clear();
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction a in m_Calls.ToArray()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokePersistent(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    // Base of the UI components: adding one gives the object a RectTransform, as in Unity.
    public abstract class UIBehaviour : MonoBehaviour { }
}
