// Stand-in for Unity's UI Graphic: colour and a cross-faded alpha.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color colorValue = new Color(1f, 1f, 1f, 1f);

        // The renderer alpha CrossFadeAlpha animates (separate from color.a, as in Unity).
        private float alpha = 1f;
        private float fadeFrom;
        private float fadeTo;
        private float fadeDuration;
        private float fadeElapsed;
        private bool fadeUnscaled;
        private bool fading;

        public virtual Color color
        {
            get => colorValue;
            set => colorValue = value;
        }

        /// <summary>Fades the renderer alpha to the target over duration seconds, frame by frame.</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fading = false;
            if (this.alpha == alpha)
            {
                return;
            }
            if (duration <= 0f || !gameObject.activeInHierarchy)
            {
                this.alpha = alpha;
                return;
            }
            fadeFrom = this.alpha;
            fadeTo = alpha;
            fadeDuration = duration;
            fadeElapsed = 0f;
            fadeUnscaled = ignoreTimeScale;
            fading = true;
        }

        private void Update()
        {
            if (!fading)
            {
                return;
            }
            fadeElapsed += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = Mathf.Clamp01(fadeElapsed / fadeDuration);
            alpha = fadeFrom + (fadeTo - fadeFrom) * t;
            fading = t < 1f;
        }
    }
}
