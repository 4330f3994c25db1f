/*
 * Sets the screen orientation once on Awake, then destroys its own GameObject.
 */
using UnityEngine;

namespace Ellavik.Utils
{
    public class OrientationFixer : MonoBehaviour
    {
        [SerializeField]
        private ScreenOrientation desiredOrientation;
        
        private void Awake()
        {
            Screen.orientation = desiredOrientation;
            Destroy(gameObject);
        }
    }
}
