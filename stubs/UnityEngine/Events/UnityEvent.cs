// Stand-in for Unity's UnityEvent and UnityEvent<T0>.
using System;

namespace UnityEngine.Events
{
    /// <summary>
    /// Persistent calls run before a snapshot of the runtime listeners.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in InvokePersistent(Type.EmptyTypes, Array.Empty<object>()))
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in InvokePersistent(new[] { typeof(T0) }, new object[] { arg0 }))
            {
                call(arg0);
            }
        }
    }
}
