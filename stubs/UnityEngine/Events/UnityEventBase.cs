// Stand-in for Unity's UnityEventBase: editor-wired (persistent) listeners and runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Serialized, so Instantiate copies it and re-points targets inside the clone.
        [SerializeField] private List<PersistentCall> persistentCalls = new List<PersistentCall>();
        // Not serialized: runtime listeners are not copied by Instantiate.
        [NonSerialized] private List<Delegate> runtimeCalls;

        /// <summary>
        /// Host wiring of what the editor saves: calls target.methodName when the event fires, with
        /// the fixed argument if one is given, else with the event's arguments or none.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            (persistentCalls ??= new List<PersistentCall>()).Add(new PersistentCall(target, methodName, argument));
        }

        /// <summary>Removes the runtime listeners; persistent ones stay, as in Unity.</summary>
        public void RemoveAllListeners()
        {
            runtimeCalls?.Clear();
        }

        protected void AddCall(Delegate call)
        {
            (runtimeCalls ??= new List<Delegate>()).Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            runtimeCalls?.RemoveAll(c => c.Equals(call));
        }

        /// <summary>Runs the persistent calls and returns a snapshot of the runtime calls to run next.</summary>
        protected Delegate[] InvokePersistent(Type[] eventTypes, object[] eventArgs)
        {
            if (persistentCalls != null)
            {
                foreach (var call in persistentCalls.ToArray())
                {
                    call?.Invoke(eventTypes, eventArgs);
                }
            }
            return runtimeCalls == null ? Array.Empty<Delegate>() : runtimeCalls.ToArray();
        }
    }
}
