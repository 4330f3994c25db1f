using UnityEngine;

namespace Dominoes.UI
{
    /// <summary>
    /// Root of the gameplay UI; gives access to its canvas.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        public static UIController Instance { get; private set; }

        [SerializeField] private Canvas canvas;

        public Canvas GetCanvas()
        {
            return canvas;
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
