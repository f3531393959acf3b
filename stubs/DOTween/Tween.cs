// Stands in for DOTween's core: tweens and sequences advanced each frame by a hidden persistent object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This enum has only the sine, quad to quint, back and bounce eases; DOTween's also has expo,
    /// circ, elastic and flash eases, so from InBack on the numeric values differ, and
    /// Eases.Evaluate relies on this order in groups of three.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce }
    /// <summary>
    /// DOTween also has an Incremental loop type, absent here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum AutoPlay { None, All }
    public enum RotateMode { Fast }
    public enum PathType { Linear, CatmullRom }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool playing, started, completed, killed;
        internal TweenCallback onComplete;

        internal Tween(object target, float duration, Ease ease)
        {
            this.target = target;
            this.duration = duration;
            this.ease = ease;
            DOTween.Add(this);
        }

        internal float Full { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        // Moves to a time position (0..Full); runs the start-up on the first call, the completion once.
        internal void GoTo(float pos)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            int i = duration <= 0 ? 0 : (int)(pos / duration);
            if (loops > 0 && i >= loops) i = loops - 1;
            float k = duration <= 0 ? 1 : (pos - i * duration) / duration;
            if (loopType == LoopType.Yoyo && i % 2 == 1) k = 1 - k;
            Apply(k);
            if (pos >= Full && !completed)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }

        internal virtual void Startup() { }
        internal abstract void Apply(float k);
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup) : base(target, duration, Ease.OutQuad)
        {
            this.setup = setup;
        }

        internal override void Startup() { apply = setup(); }
        internal override void Apply(float k) { apply(Eases.Evaluate(ease, k)); }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        readonly List<(float at, TweenCallback call)> calls = new List<(float, TweenCallback)>();
        readonly HashSet<int> fired = new HashSet<int>();
        float lastAt;

        internal Sequence() : base(null, 0, Ease.Linear) { }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(lastAt, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        public Sequence Insert(float at, Tween t)
        {
            DOTween.Remove(t);
            items.Add((at, t));
            lastAt = at;
            duration = Math.Max(duration, at + (t.loops < 0 ? t.duration : t.Full));
            return this;
        }

        public Sequence InsertCallback(float at, TweenCallback callback)
        {
            calls.Add((at, callback));
            duration = Math.Max(duration, at);
            return this;
        }

        // Children run on the sequence's clock from their insertion time; callbacks fire once when reached.
        internal override void Apply(float k)
        {
            float p = k * duration;
            foreach (var (at, t) in items)
            {
                float q = Math.Min(p - at, t.loops < 0 ? t.duration : t.Full);
                if (q >= 0 && !(t.completed && q >= t.Full) && !t.TargetGone) t.GoTo(q);
            }
            for (int i = 0; i < calls.Count; i++)
            {
                if (calls[i].at <= p && fired.Add(i)) calls[i].call();
            }
        }
    }

    public static class DOTween
    {
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        /// <summary>
        /// Init takes no options and returns nothing here, while DOTween's takes optional settings
        /// and returns an IDOTweenInit; this one only creates the runner.
        /// </summary>
        public static void Init() { Runner(); }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return ShortcutExtensions.Float(null, () => getter(), v => setter(v), endValue, duration);
        }

        internal static void Add(Tween t)
        {
            Runner();
            t.playing = defaultAutoPlay == AutoPlay.All;
            tweens.Add(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        internal static void PlayTarget(object target)
        {
            foreach (Tween t in tweens) if (t.target == target) t.playing = true;
        }

        // The runner is kept across scene loads; a reset of the player destroys it, and with it the old tweens and settings.
        static void Runner()
        {
            if (runner != null) return;
            if ((object)runner != null) defaultAutoPlay = AutoPlay.All;
            tweens.Clear();
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<TweenRunner>();
        }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.TargetGone) t.Kill();
                if (t.killed || !t.playing) continue;
                t.elapsed = Math.Min(t.elapsed + Time.deltaTime, t.Full);
                t.GoTo(t.elapsed);
                if (t.completed) t.Kill();
            }
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete && t.loops > 0) t.GoTo(t.Full);
            t.killed = true;
            DOTween.Remove(t);
        }
    }

    static class Eases
    {
        internal static float Evaluate(Ease e, float k)
        {
            if (e == Ease.Linear || k <= 0 || k >= 1) return k;
            if (e == Ease.Unset) e = Ease.OutQuad;
            int family = ((int)e - 2) / 3, mode = ((int)e - 2) % 3;
            if (mode == 0) return In(family, k);
            if (mode == 1) return 1 - In(family, 1 - k);
            return k < 0.5f ? In(family, 2 * k) / 2 : 1 - In(family, 2 - 2 * k) / 2;
        }

        // The "in" curve of each family: sine, quad..quint, back, bounce; the out and in-out curves mirror it.
        static float In(int family, float k)
        {
            if (family == 0) return 1 - (float)Math.Cos(k * Math.PI / 2);
            if (family <= 4) return (float)Math.Pow(k, family + 1);
            if (family == 5) return k * k * (2.70158f * k - 1.70158f);
            return 1 - OutBounce(1 - k);
        }

        static float OutBounce(float k)
        {
            const float n = 7.5625f, d = 2.75f;
            if (k < 1 / d) return n * k * k;
            if (k < 2 / d) return n * (k -= 1.5f / d) * k + 0.75f;
            if (k < 2.5f / d) return n * (k -= 2.25f / d) * k + 0.9375f;
            return n * (k -= 2.625f / d) * k + 0.984375f;
        }
    }
}
