// Stand-in for Unity's Camera: orthographic screen/world conversion over the whole screen.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] private bool m_Orthographic = true;
        [SerializeField] private float m_OrthographicSize = 5f;

        /// <summary>The first enabled camera on an active object in the playing scenes.</summary>
        public static Camera main
        {
            // Ignores tags, unlike Unity, whose main camera must be tagged MainCamera.
            get
            {
                foreach (var o in Engine.FindActive(typeof(Camera))) if (((Camera)o).enabled) return (Camera)o;
                return null;
            }
        }

        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        private float HalfWidth => m_OrthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// Orthographic even when orthographic is false, unlike Unity's perspective projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3(
                (position.x / Screen.width * 2f - 1f) * HalfWidth,
                (position.y / Screen.height * 2f - 1f) * m_OrthographicSize,
                position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (local.x / HalfWidth + 1f) * 0.5f * Screen.width,
                (local.y / m_OrthographicSize + 1f) * 0.5f * Screen.height,
                local.z);
        }
    }
}
