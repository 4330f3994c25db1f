/*
 * Bridges a C# event on another object to an inspector UnityEvent. On Awake it uses reflection to
 * find the event named eventName on targetSource's runtime type, then subscribes a handler that
 * invokes OnEventFired.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace Ellavik.Utils
{
    public class EventExposer : MonoBehaviour
    {
        #region Field(s)

        public UnityEvent OnEventFired;

        [SerializeField, HideInInspector]
        private UnityEngine.Object targetSource;
        [SerializeField, HideInInspector]
        private string eventName;

        private EventInfo targetEvent;
        private Action targetHandler;

        #endregion
        #region Method(s)

        private void Awake()
        {
            // Stored so that OnDestroy removes the same delegate instance that was added. The
            // event's delegate type must be Action, otherwise AddEventHandler throws.
            targetHandler = FireEvent;
            targetEvent = targetSource.GetType().GetEvent(eventName);

            if (targetEvent != null)
            {
                targetEvent.AddEventHandler(targetSource, targetHandler);
            }
        }

        private void OnDestroy()
        {
            if (targetEvent != null)
            {
                targetEvent.RemoveEventHandler(targetSource, targetHandler);
            }
        }

        private void FireEvent()
        {
            OnEventFired.Invoke();
        }

        #endregion
    }
}
