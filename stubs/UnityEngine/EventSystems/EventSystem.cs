// Stand-in for Unity's EventSystem: the current one and the pointer-over-UI answer the host gives.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private readonly HashSet<int> pointersOverUI = new HashSet<int>();

        public static EventSystem current { get; set; }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return pointersOverUI.Contains(pointerId);
        }

        /// <summary>Host: whether the given pointer (touch fingerId, -1 for the mouse) is over a UI object.</summary>
        public void SetPointerOverGameObject(int pointerId, bool over)
        {
            if (over)
            {
                pointersOverUI.Add(pointerId);
            }
            else
            {
                pointersOverUI.Remove(pointerId);
            }
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
