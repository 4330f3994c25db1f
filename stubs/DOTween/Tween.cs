// Stand-in for the DOTween tween library: Tween, Tweener, Sequence and the TweenCallback delegate.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal Ease ease;
        internal object id;
        /// <summary>
        /// This is the only callback slot, while DOTween tweens also take callbacks such as
        /// OnStart, OnPlay and OnUpdate.
        /// </summary>
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal bool started, complete, killed;

        internal virtual void Begin() { }
        internal abstract void Apply(float time);

        // A tween on an object that was destroyed stops.
        internal virtual bool Lost() => (object)target != null && target == null;

        // Puts the tween at `time` seconds after it was started (its delay included).
        internal void Run(float time)
        {
            if (complete) return;
            time -= delay;
            if (time < 0) return;
            if (!started) { started = true; Begin(); }
            Apply(time);
            if (time >= duration && !complete)
            {
                complete = true;
                onComplete?.Invoke();
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        readonly Action end;
        Action<float> apply;

        Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin, Action end)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.end = end;
        }

        // Tweens get() to `to`; the start value is read when the tween starts, the end is set exactly.
        internal static Tweener Of<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T to, float duration, Func<T, T, float, T> lerp)
        {
            if (duration <= 0) set(to); // a zero-duration tween shows its end value at once
            return DOTween.Add(new Tweener(target, duration, () => { T from = get(); return p => set(lerp(from, to, p)); }, () => set(to)));
        }

        internal override void Begin() => apply = begin();

        internal override void Apply(float time)
        {
            if (time >= duration) end();
            else apply(Easing.Evaluate(ease, time / duration));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float time, Tween tween)> items = new List<(float, Tween)>();

        sealed class Callback : Tween
        {
            internal Callback(TweenCallback callback) { onComplete = callback; }
            internal override void Apply(float time) { }
        }

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add((duration, t));
            duration += t.delay + t.duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, new Callback(callback)));
            return this;
        }

        public Sequence PrependCallback(TweenCallback callback)
        {
            items.Insert(0, (0f, new Callback(callback)));
            return this;
        }

        public Sequence OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal override bool Lost() => items.Exists(i => !i.tween.complete && i.tween.Lost());

        internal override void Apply(float time)
        {
            for (int i = 0; i < items.Count; i++)
                if (time >= items[i].time)
                    items[i].tween.Run(time >= duration ? float.MaxValue : time - items[i].time);
        }
    }
}
