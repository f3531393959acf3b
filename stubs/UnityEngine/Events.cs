// Stands in for Unity's engine: UnityEvent and UnityAction; a clone rebinds listeners on cloned objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() => calls.Clear();

        /// <summary>
        /// Run-time listeners are copied into the clone here, each rebound to the cloned target
        /// where the map has one; Unity's Instantiate carries over only serialized persistent
        /// listeners, not ones added with AddListener.
        /// </summary>
        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in calls)
                e.calls.Add(d.Target is Object o && map.TryGetValue(o, out var c) ? Delegate.CreateDelegate(d.GetType(), c, d.Method) : d);
            return e;
        }

        protected void Add(Delegate d)
        {
            if (d != null) calls.AddRange(d.GetInvocationList());
        }

        protected void Remove(Delegate d)
        {
            int i = calls.FindLastIndex(x => x.Equals(d));
            if (i >= 0) calls.RemoveAt(i);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke()
        {
            foreach (UnityAction d in calls.ToArray()) d();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> d in calls.ToArray()) d(arg0);
        }
    }
}
