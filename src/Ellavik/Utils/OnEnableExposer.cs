/*
 * Forwards this component's enable and disable to inspector UnityEvents, firing each time the
 * component or its GameObject is enabled or disabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ellavik.Utils
{
    public class OnEnableExposer : MonoBehaviour
    {
        #region Field(s)

        [SerializeField]
        private UnityEvent OnEnableEvent;
        [SerializeField]
        private UnityEvent OnDisableEvent;

        #endregion
        #region Method(s)

        private void OnEnable()
        {
            OnEnableEvent.Invoke();
        }

        private void OnDisable()
        {
            OnDisableEvent.Invoke();
        }

        #endregion
    }
}
