using UnityEngine;
using UnityEngine.Events;

namespace Dominoes.Utils
{
    /// <summary>
    /// This component exposes details about game objects enabling and disabling.
    /// Implicit use for linking this with buttons are possible. If such need is met,
    /// modify this script to suit the new types.
    /// </summary>
    public class EnableExposer : MonoBehaviour
    {
        #region Define serialized members
        /// <summary>
        /// This is the event which gets invoked at the same time of the gameObject being enabled.
        /// To exploit this, add the functions you want to be invoked to that event through Editor.
        /// </summary>
        [SerializeField]
        private UnityEvent OnEnableEvent = default;
        /// <summary>
        /// This is the event which gets invoked at the same time of the gameObject being disabled.
        /// To exploit this, add the functions you want to be invoked to that event through Editor.
        /// </summary>
        [SerializeField]
        private UnityEvent OnDisableEvent = default;
        #endregion
        #region Monobehaviour Callbacks
        /// <summary>
        /// Invokes what ever function if assigned to this event.
        /// </summary>
        private void OnEnable()
        {
            // Runs every time the object becomes active, including the first activation after
            // load, so listeners must tolerate repeated calls.
            OnEnableEvent.Invoke();
        }

        /// <summary>
        /// Invokes what ever function if assigned to this event.
        /// </summary>
        private void OnDisable()
        {
            // Also runs when the object is destroyed while active, so listeners may be called
            // during scene teardown.
            OnDisableEvent.Invoke();
        }
        #endregion
    }
}
