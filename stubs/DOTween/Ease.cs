// Stand-in for the DOTween tween library: the Ease enum, the easing curves and value interpolation.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// The enum ends at InOutBounce, while DOTween's own Ease enum goes on with the Flash eases and
    /// internal values that are left out here.
    /// </summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    internal static class Easing
    {
        // Eased progress for t in [0,1]. Unset means the default ease, OutQuad.
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease <= Ease.Linear || ease > Ease.InOutBounce) return t;
            int family = (ease - Ease.InSine) / 3, kind = (ease - Ease.InSine) % 3;
            if (kind == 0) return In(family, t, false);
            if (kind == 1) return 1 - In(family, 1 - t, false);
            return t < 0.5f ? In(family, 2 * t, true) / 2 : 1 - In(family, 2 - 2 * t, true) / 2;
        }

        // The "in" curve of each family: Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Elastic, Back, Bounce.
        static float In(int family, float t, bool inOut)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case 7: return t <= 0 || t >= 1 ? t : -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * 2 * Math.PI / 3));
                // The Back overshoot is fixed at DOTween's default 1.70158, scaled by 1.525 for
                // InOutBack, while DOTween lets a SetEase overload change it.
                case 8: float s = inOut ? 1.70158f * 1.525f : 1.70158f; return t * t * ((s + 1) * t - s);
                case 9: return 1 - OutBounce(1 - t);
                default: return (float)Math.Pow(t, family + 1);
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }

        internal static float Lerp(float a, float b, float t) => a + (b - a) * t;
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));

        // Normalised lerp along the shorter arc.
        internal static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            var q = new Quaternion(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t), Lerp(a.w, b.w, t));
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m > 0 ? new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m) : b;
        }
    }
}
