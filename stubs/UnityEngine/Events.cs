// Stand-in for the Unity engine: UnityEvent and UnityAction. Listeners are kept in order and
// invoked. The layouts wire with AddListener what Unity's editor would wire, so Instantiate copies
// every listener, pointing one whose target is inside the copied tree at the copy.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        internal UnityEventBase CloneWith(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in listeners)
            {
                if (d.Target != null && map.TryGetValue(d.Target, out var target))
                    copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), target, d.Method));
                else
                    copy.listeners.Add(d);
            }
            return copy;
        }

        internal void Call(params object[] args)
        {
            foreach (var d in listeners.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { Call(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { Call(arg0); }
    }
}
