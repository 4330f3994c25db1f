// Stand-in for the DOTween tween library: the DOTween entry class and its hidden per-frame updater.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenUpdater updater;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (updater == null) // first use, or the engine was reset: start afresh
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenUpdater>();
            }
            tweens.Add(tween);
            return tween;
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
            => Tweener.Of(null, () => startValue, x => setter(x), endValue, duration, Easing.Lerp);

        public static Sequence Sequence() => Add(new Sequence());

        // The running tweens with this id, or null when there is none.
        public static List<Tween> TweensById(object id)
        {
            var found = tweens.FindAll(t => Equals(t.id, id));
            return found.Count > 0 ? found : null;
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToArray();
            foreach (var t in all) t.Kill(complete);
            return all.Length;
        }

        internal static void Step(float deltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.Lost()) { t.Kill(); continue; }
                t.elapsed += deltaTime;
                t.Run(t.elapsed);
                if (t.complete) t.Kill();
            }
        }
    }

    internal class DOTweenUpdater : MonoBehaviour
    {
        private void Update() => DOTween.Step(Time.deltaTime);
    }
}

namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}
