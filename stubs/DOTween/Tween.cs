// Stand-in for DOTween (DG.Tweening): tweens run on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutQuart, InOutBack, OutBounce, InOutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum UpdateType { Normal }
    public enum RotateMode { Fast }
    public enum ScrambleMode { None }

    public delegate void TweenCallback();

    /// <summary>A timed run: waits its delay, plays its loops, then completes (OnComplete) and, by default, dies.
    /// Its state is a function of the time played, so a Sequence can place it anywhere on its own timeline.</summary>
    public class Tween
    {
        internal Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, autoKill = true, nested, active = true, started, completed;
        internal TweenCallback onComplete;

        internal Tween(Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTweenComponent.Add(this);
        }

        internal float Span => delay + duration * Math.Max(loops, 1);

        internal virtual void Startup() { }
        internal virtual void MakeFrom() { }
        /// <summary>Puts the target where it is at <paramref name="time"/> into loop <paramref name="loop"/>.</summary>
        internal virtual void Apply(float time, int loop) { }

        internal void Update(float deltaTime)
        {
            elapsed += deltaTime;
            Goto(elapsed);
        }

        internal void Goto(float time, bool toEnd = false, bool callbacks = true)
        {
            if (!active)
                return;
            if (target is Object o && o == null)
            {
                Kill();
                return;
            }
            float t = time - delay;
            bool finished = toEnd || (duration <= 0 && t >= 0) || (loops >= 0 && t >= duration * loops);
            if (finished && completed)
                return;
            completed = false;
            if (t < 0 && !finished)
            {
                if (started)
                    Apply(0, 0);
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            int loop = finished ? Math.Max(loops, 1) - 1 : (int)(t / duration);
            Apply(finished ? duration : t - loop * duration, loop);
            if (!finished)
                return;
            completed = true;
            if (callbacks)
                onComplete?.Invoke();
            if (autoKill && !nested)
                Kill();
        }

        public void Kill(bool complete = false)
        {
            if (complete)
                Complete();
            active = false;
            DOTweenComponent.Remove(this);
        }

        public void Complete() => Goto(0, true);

        public bool IsActive() => active;

        public bool IsPlaying() => active && !completed;

        /// <summary>Tweens play from their creation and nothing here pauses them, so there is nothing to resume.</summary>
        public Tween Play() => this;

        public CustomYieldInstruction WaitForCompletion() => new WaitWhile(() => active && !completed);

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f * 1.525f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.OutQuart: return 1 - (1 - t) * (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutBack:
                    float u = 2 * t, v = u - 2;
                    return t < 0.5f ? u * u * ((s + 1) * u - s) / 2 : (v * v * ((s + 1) * v + s) + 2) / 2;
                case Ease.OutBounce: return Bounce(t);
                default: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d)
                return n * t * t;
            if (t < 2 / d)
                return n * (t - 1.5f / d) * (t - 1.5f / d) + 0.75f;
            if (t < 2.5f / d)
                return n * (t - 2.25f / d) * (t - 2.25f / d) + 0.9375f;
            return n * (t - 2.625f / d) * (t - 2.625f / d) + 0.984375f;
        }
    }

    /// <summary>Moves one value of its target, read and written through delegates, from its value at the start to the end value.</summary>
    internal sealed class Tweener<T> : Tween
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        T start, end;
        bool from;

        internal Tweener(Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
            : base(target, duration)
        {
            this.get = get;
            this.set = set;
            this.end = end;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            if (!from)
                start = get();
        }

        internal override void MakeFrom()
        {
            from = true;
            start = end;
            end = get();
            set(start);
        }

        internal override void Apply(float time, int loop)
        {
            float t = duration > 0 ? time / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                t = 1 - t;
            set(t >= 1 ? end : t <= 0 ? start : lerp(start, end, Evaluate(ease, t)));
        }
    }

    /// <summary>Tweens laid out on one timeline: Append after the end, Join beside the last one placed.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastAt;

        internal Sequence() : base(null, 0) { }

        public Sequence Append(Tween tween) => Add(duration, tween);

        public Sequence Join(Tween tween) => Add(lastAt, tween);

        Sequence Add(float at, Tween tween)
        {
            DOTweenComponent.Remove(tween);
            tween.nested = true;
            items.Add((at, tween));
            lastAt = at;
            duration = Math.Max(duration, at + tween.Span);
            return this;
        }

        /// <summary>
        /// The sequence's own ease is never applied to its time, so SetEase on a Sequence has no
        /// effect here, unlike DOTween, which eases the whole timeline.
        /// </summary>
        internal override void Apply(float time, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                time = duration - time;
            foreach (var (at, tween) in items)
                tween.Goto(time - at, time >= duration);
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return new Tween(null, delay) { onComplete = callback, unscaled = ignoreTimeScale };
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>
        /// A count of 0 is stored as given, so Goto treats the tween as finished once its delay
        /// passes and jumps straight to the end value. DOTween instead turns 0 into 1 and plays the
        /// tween once.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween => t.SetUpdate(isIndependentUpdate);
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>Plays from the given value to the target's current one: the target jumps to the given value now.</summary>
        public static T From<T>(this T t) where T : Tween { t.MakeFrom(); return t; }
    }

    /// <summary>The hidden object whose Update ticks every running tween once a frame, scaled or unscaled.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            if (instance != null)
                instance.tweens.Remove(tween);
        }

        /// <summary>Calls <paramref name="action"/> on each running tween of <paramref name="target"/>; returns how many.</summary>
        internal static int ForTarget(Object target, Action<Tween> action)
        {
            if (instance == null)
                return 0;
            var found = instance.tweens.FindAll(t => ReferenceEquals(t.target, target));
            found.ForEach(action);
            return found.Count;
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
                if (!tween.nested)
                    tween.Update(tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
        }
    }
}
