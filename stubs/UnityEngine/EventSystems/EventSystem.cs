// Stand-in for Unity's EventSystem: the current one and the pointer-over-UI answer (no pointer is over UI).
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
