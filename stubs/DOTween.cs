// Stand-in for DOTween (the tweening library), written from its callers in src/:
// only the members the game's scripts call, implemented here from scratch.
// Tweens advance once a frame from a hidden TweenRunner MonoBehaviour by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InCubic, InBack, OutBack, OutBounce, InOutQuint }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { Linear }
    public enum PathMode { Full3D }

    // What every tween shares: delay, loops, ease, callbacks and play state.
    public abstract class Tween
    {
        internal object target;
        internal float delay, waited;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Action onStart, onUpdate, onComplete;
        internal bool playing = true, started, killed;

        internal Tween(object target)
        {
            this.target = target;
            DOTween.Add(this);
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
            DOTween.Remove(this);
            if (complete) Complete();
        }

        // Advances the current loop; returns the time left over once it ends, or -1 while it runs.
        internal abstract float Step(float dt);
        // Goes back to the start of a loop.
        internal abstract void Rewind();
        // Called on the first start (after the delay).
        internal abstract void Begin();
        internal abstract void JumpToEnd();

        internal virtual bool TargetGone() => DOTween.Gone(target);

        // Back to the state before the first start (used by a Sequence for each of its loops).
        internal void Reset()
        {
            started = false;
            waited = 0;
            loopsDone = 0;
            Rewind();
        }

        internal void Complete()
        {
            if (!started) { started = true; Begin(); }
            JumpToEnd();
            onComplete?.Invoke();
        }

        // Advances by dt; returns the time left over once all loops are done, or -1 while running.
        internal float Advance(float dt)
        {
            if (!started)
            {
                waited += dt;
                if (waited < delay) return -1;
                dt = waited - delay;
                started = true;
                Begin();
                onStart?.Invoke();
            }
            while (!killed)
            {
                float left = Step(dt);
                if (left < 0) break;
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    onUpdate?.Invoke();
                    onComplete?.Invoke();
                    return left;
                }
                Rewind();
                if (left >= dt) break; // a loop of zero length: go on next frame
                dt = left;
            }
            if (!killed) onUpdate?.Invoke();
            return -1;
        }
    }

    // One value going from its start (read on the first start) to an end value.
    public class Tweener : Tween
    {
        readonly float duration;
        readonly Func<Action<float>> setup; // reads the start value, returns the setter for eased progress k
        Action<float> apply;
        float loopTime;

        internal Tweener(object target, float duration, Func<Action<float>> setup) : base(target)
        {
            this.duration = duration;
            this.setup = setup;
        }

        internal override void Begin()
        {
            if (apply == null) apply = setup(); // every later loop restarts from this start value
        }

        internal override void Rewind() => loopTime = 0;

        internal override float Step(float dt)
        {
            loopTime += dt;
            float left = loopTime - duration;
            float p = left >= 0 ? 1 : loopTime / duration;
            if (loopType == LoopType.Yoyo && loopsDone % 2 == 1) p = 1 - p;
            apply(DOTween.Evaluate(ease, p));
            return left >= 0 ? left : -1;
        }

        internal override void JumpToEnd() =>
            apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1);
    }

    // Tweens played one after another; loops as a whole (Restart).
    // Each loop replays every appended tween, with its OnStart/OnComplete, from its first start value.
    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int index;

        internal Sequence() : base(null) { }

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t); // run by this sequence, not on its own
            items.Add(t);
            return this;
        }

        internal override void Begin() { }

        internal override void Rewind()
        {
            index = 0;
            foreach (var t in items) t.Reset();
        }

        internal override float Step(float dt)
        {
            for (; index < items.Count; index++)
            {
                var t = items[index];
                if (t.killed) continue;
                float left = t.Advance(dt);
                if (left < 0) return -1;
                dt = left;
            }
            return dt;
        }

        internal override void JumpToEnd()
        {
            for (; index < items.Count; index++)
                if (!items[index].killed) items[index].Complete();
        }

        internal override bool TargetGone() => items.Exists(t => t.TargetGone());
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static TweenRunner runner;

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            new Tweener(null, duration, () =>
            {
                float a = getter();
                return k => setter(Lerp(a, endValue, k));
            });

        public static void Kill(object target, bool complete = false)
        {
            if (target == null) return;
            foreach (var t in active.ToArray())
                if (ReferenceEquals(t.target, target)) t.Kill(complete);
        }

        internal static void Add(Tween t)
        {
            if (runner == null) // first use, or the old runner was destroyed with its world
            {
                active.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            active.Add(t);
        }

        internal static void Remove(Tween t) => active.Remove(t);

        internal static void Tick(float dt)
        {
            foreach (var t in active.ToArray()) // callbacks may start or kill tweens
            {
                if (t.killed || !t.playing) continue;
                if (t.TargetGone()) { t.Kill(); continue; }
                if (t.Advance(dt) >= 0) t.Kill();
            }
        }

        // True for an engine object (or a component's GameObject) that has been destroyed.
        internal static bool Gone(object target)
        {
            var o = target as UnityEngine.Object;
            if ((object)o == null) return false;
            if (o == null) return true;
            var c = o as Component;
            if ((object)c == null) return false;
            var go = c.gameObject;
            return (object)go != null && go == null;
        }

        internal static float Evaluate(Ease e, float p)
        {
            if (p <= 0) return 0;
            if (p >= 1) return 1;
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2 - p);
                case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
                case Ease.InCubic: return p * p * p;
                case Ease.InBack: return p * p * ((s + 1) * p - s);
                case Ease.OutBack: { float q = p - 1; return q * q * ((s + 1) * q + s) + 1; }
                case Ease.OutBounce: return Bounce(p);
                case Ease.InOutQuint: return p < 0.5f ? 16 * p * p * p * p * p : 1 - 16 * MathF.Pow(1 - p, 5);
                default: return p;
            }
        }

        static float Bounce(float p)
        {
            const float n = 7.5625f, d = 2.75f;
            if (p < 1 / d) return n * p * p;
            if (p < 2 / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
            if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
            p -= 2.625f / d;
            return n * p * p + 0.984375f;
        }

        // Exact at both ends, unclamped between (OutBack/InBack overshoot).
        internal static float Lerp(float a, float b, float k) => k == 0 ? a : k == 1 ? b : a + (b - a) * k;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) => k == 0 ? a : k == 1 ? b : a + (b - a) * k;
    }

    // Advances every active tween once a frame.
    internal class TweenRunner : MonoBehaviour
    {
        void Update() => DOTween.Tick(Time.deltaTime);
    }

    // Chaining settings; each returns the tween it is called on, typed as it was.
    public static class TweenChain
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops; // -1: forever
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t; // no timescale here
        public static T OnStart<T>(this T t, Action action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, Action action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
    }

    // Shortcuts on engine objects; the tween's target is the object it was made from.
    public static class TweenShortcuts
    {
        public static void DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            new Tweener(t, duration, () =>
            {
                Vector3 a = t.position;
                return k => t.position = DOTween.Lerp(a, end, k);
            });

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) =>
            new Tweener(t, duration, () =>
            {
                Vector3 a = t.localPosition;
                return k => t.localPosition = DOTween.Lerp(a, end, k);
            });

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) =>
            new Tweener(t, duration, () =>
            {
                float a = t.localPosition.x;
                return k => { var p = t.localPosition; p.x = DOTween.Lerp(a, end, k); t.localPosition = p; };
            });

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            new Tweener(t, duration, () =>
            {
                float a = t.localPosition.y;
                return k => { var p = t.localPosition; p.y = DOTween.Lerp(a, end, k); t.localPosition = p; };
            });

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            new Tweener(t, duration, () =>
            {
                Vector3 a = t.localScale;
                return k => t.localScale = DOTween.Lerp(a, end, k);
            });

        public static Tweener DOScale(this Transform t, float end, float duration) =>
            t.DOScale(new Vector3(end, end, end), duration);

        public static Tweener DORotate(this Transform t, Vector3 end, float duration) =>
            Rotate(t, end, duration, RotateMode.Fast, false);

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, end, duration, mode, true);

        // Fast: each angle takes the short way round; FastBeyond360: the full way (0 to 360 spins once).
        static Tweener Rotate(Transform t, Vector3 end, float duration, RotateMode mode, bool local) =>
            new Tweener(t, duration, () =>
            {
                Vector3 a = local ? t.localEulerAngles : t.eulerAngles;
                Vector3 d = end - a;
                if (mode == RotateMode.Fast) d = new Vector3(Short(d.x), Short(d.y), Short(d.z));
                return k =>
                {
                    Vector3 e = k == 1 ? end : a + d * k;
                    if (local) t.localEulerAngles = e; else t.eulerAngles = e;
                };
            });

        static float Short(float d)
        {
            d %= 360;
            if (d > 180) d -= 360;
            else if (d < -180) d += 360;
            return d;
        }

        // Straight lines from the current position through each point; time split by segment length.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10) =>
            new Tweener(t, duration, () =>
            {
                var pts = new Vector3[path.Length + 1];
                pts[0] = t.position;
                path.CopyTo(pts, 1);
                var dist = new float[pts.Length];
                for (int i = 1; i < pts.Length; i++) dist[i] = dist[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                float total = dist[pts.Length - 1];
                return k =>
                {
                    if (k <= 0) { t.position = pts[0]; return; }
                    if (k >= 1 || total <= 0) { t.position = pts[pts.Length - 1]; return; }
                    float at = k * total;
                    int i = 1;
                    while (i < pts.Length - 1 && dist[i] < at) i++;
                    float seg = dist[i] - dist[i - 1];
                    t.position = DOTween.Lerp(pts[i - 1], pts[i], seg > 0 ? (at - dist[i - 1]) / seg : 1);
                };
            });

        // Jumps between random offsets (each turned about 180 degrees, give or take `randomness`)
        // that shrink to nothing, ending exactly where it began.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness) =>
            new Tweener(t, duration, () =>
            {
                Vector3 a = t.position;
                int n = Math.Max(2, (int)MathF.Round(vibrato * duration));
                var offsets = new Vector3[n + 1]; // first and last stay zero
                float angle = UnityEngine.Random.Range(0f, 360f);
                for (int i = 1; i < n; i++)
                {
                    float size = strength * (1 - (float)i / n);
                    angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                    float r = angle * MathF.PI / 180;
                    offsets[i] = new Vector3(MathF.Cos(r) * size, MathF.Sin(r) * size, 0);
                }
                return k =>
                {
                    if (k <= 0 || k >= 1) { t.position = a; return; }
                    float f = k * n;
                    int i = Math.Min((int)f, n - 1);
                    t.position = a + DOTween.Lerp(offsets[i], offsets[i + 1], f - i);
                };
            });

        public static Tweener DOFade(this CanvasGroup g, float end, float duration) =>
            new Tweener(g, duration, () =>
            {
                float a = g.alpha;
                return k => g.alpha = DOTween.Lerp(a, end, k);
            });

        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            new Tweener(g, duration, () =>
            {
                float a = g.color.a;
                return k => { Color c = g.color; c.a = DOTween.Lerp(a, end, k); g.color = c; };
            });
    }
}
