// Stand-in for Unity's Bounds (axis-aligned box).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only center and extents are stored, and size is derived from them.
    /// </summary>
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }

        public override string ToString() => string.Format("Center: {0}, Extents: {1}", center, extents);
    }
}
