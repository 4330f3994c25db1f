/*
 * Fires OnStart once on Start, then removes this component or, if destroyGameObject is set, its
 * whole GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ellavik.Utils
{
    public class StartExposer : MonoBehaviour
    {
        #region Field(s)

        public UnityEvent OnStart;
        [SerializeField]
        private bool destroyGameObject;

        #endregion

        #region Method(s)

        private void Start()
        {
            OnStart.Invoke();
            // RemoveAllListeners clears only listeners added from code; listeners assigned in the
            // inspector stay on the event.
            OnStart.RemoveAllListeners();

            if (destroyGameObject)
            {
                Destroy(gameObject);
            }
            else
            {
                Destroy(this);
            }
        }

        #endregion
    }
}
