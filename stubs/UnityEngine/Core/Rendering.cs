// Stand-in for Unity's Canvas, CanvasGroup, SpriteRenderer, Sprite and ParticleSystem (nothing is drawn).
namespace UnityEngine
{
    /// <summary>
    /// Canvas is an empty component here, without Unity's render mode, scale factor or sorting
    /// members. ParticleSystem.Play only sets a private flag, so nothing is emitted or timed, and
    /// child systems, which Unity plays by default, are not touched.
    /// </summary>
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }

    public sealed class SpriteRenderer : Component
    {
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    /// <summary>A blank placeholder picture: a name and a size.</summary>
    public sealed class Sprite : Object
    {
        private Rect m_Rect;
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private float m_PixelsPerUnit = 100f;

        internal Sprite() { }

        /// <summary>A blank sprite of rect.size pixels (Unity's Sprite.Create without the texture).</summary>
        public static Sprite Create(Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit };
        }

        internal static Sprite Blank(string name) => new Sprite { name = name };

        public Bounds bounds
        {
            get
            {
                var size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
                var center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
                return new Bounds(center, size);
            }
        }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        private bool m_Playing;

        public struct MainModule
        {
            private readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get => m_System.m_Duration; set => m_System.m_Duration = value; }
        }

        public MainModule main => new MainModule(this);
        public void Play() => m_Playing = true;
    }
}
