// Stand-in for the DOTween tween library: the settings, control and shortcut extension methods.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Takes only the ease, while DOTween also has SetEase overloads that take an overshoot or
        /// amplitude and a period.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>
        /// Takes only a string id, while DOTween also has SetId overloads for an int or any object.
        /// </summary>
        public static T SetId<T>(this T t, string stringId) where T : Tween { t.id = stringId; return t; }
        // A later OnComplete replaces an earlier one.
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        // Stops the tween; with complete it first jumps to its end and fires its OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.killed) return;
            t.killed = true;
            DOTween.tweens.Remove(t);
            if (complete) t.Run(float.MaxValue);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// There is no snapping argument here, while DOTween's DOMove has an optional bool snapping
        /// that rounds the values to integers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => Tweener.Of(target, () => target.position, v => target.position = v, endValue, duration, Easing.Lerp);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
            => Tweener.Of(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration, Easing.Lerp);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => Tweener.Of(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration, Easing.Lerp);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => Tweener.Of(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, Easing.Lerp);

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
            => Tweener.Of(target, () => target.rotation, q => target.rotation = q, endValue, duration, Easing.Lerp);

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
            => Tweener.Of(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, Easing.Lerp);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Tweener.Of(target, () => target.alpha, a => target.alpha = a, endValue, duration, Easing.Lerp);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Tweener.Of(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Easing.Lerp);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
            => Tweener.Of(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, Easing.Lerp);
    }
}
