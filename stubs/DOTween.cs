// Stand-in for the DOTween tween library (DG.Tweening): tweens advance each frame on Time.deltaTime via a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Object = UnityEngine.Object;

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
    public struct ColorOptions { }
}

namespace DG.Tweening.Core
{
    // A tween of one value through a getter and a setter.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal Func<T1> getter;
        internal Action<T1, float> apply; // (start value, eased position)
        private T1 _start;

        internal override void Startup() { _start = getter(); }
        internal override void Evaluate(float p) { apply(_start, Eases.Evaluate(ease, p)); }
    }
}

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InBack, OutBack, InOutBack, InBounce, OutSine, OutQuint, InOutCirc }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal Object target;
        internal bool hasTarget, started, done, nested, killed;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal Action onComplete;

        internal float Length { get { return delay + duration * Math.Max(loops, 1); } }
        internal bool TargetGone { get { return hasTarget && target == null; } }

        internal virtual void Startup() { }
        internal abstract void Evaluate(float p);

        // Moves to time t since the tween began (delay included); true once it has reached its end.
        internal bool Goto(float t)
        {
            if (t < delay) return false;
            if (!started) { started = true; Startup(); }
            float local = t - delay;
            bool end = loops >= 0 && local >= duration * Math.Max(loops, 1);
            float p = end || duration <= 0 ? 1f : (local % duration) / duration;
            Evaluate(p);
            return end;
        }
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();
        private float _lastStart;
        private int _loop;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(_lastStart, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        private Sequence Insert(float at, Tween t)
        {
            t.nested = true;
            _lastStart = at;
            _items.Add(new KeyValuePair<float, Tween>(at, t));
            duration = Math.Max(duration, at + t.Length);
            return this;
        }

        internal override void Evaluate(float p)
        {
            int loop = duration > 0 ? (int)((elapsed - delay) / duration) : 0;
            if (loops >= 0) loop = Math.Min(loop, Math.Max(loops, 1) - 1);
            if (loop != _loop)
            {
                // A new loop: finish the last one, then replay the children from their start values.
                _loop = loop;
                Position(duration);
                foreach (var it in _items) it.Value.done = false;
            }
            Position(Eases.Evaluate(ease, p) * duration);
        }

        private void Position(float pos)
        {
            foreach (var it in _items)
            {
                Tween t = it.Value;
                if (t.done || t.TargetGone) continue;
                t.elapsed = pos - it.Key;
                if (t.Goto(t.elapsed))
                {
                    t.done = true;
                    if (t.onComplete != null) t.onComplete();
                }
            }
        }
    }

    public static class DOTween
    {
        private static Runner _runner;

        internal static T Add<T>(T t) where T : Tween
        {
            if (_runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<Runner>();
            }
            _runner.tweens.Add(t);
            return t;
        }

        internal static void Kill(Object target)
        {
            if (_runner == null) return;
            foreach (Tween t in _runner.tweens)
                if (t.hasTarget && t.target == target) t.killed = true;
        }

        internal static TweenerCore<T, T, O> Make<T, O>(Object target, Func<T> getter, Action<T, float> apply, float duration) where O : struct
        {
            var t = new TweenerCore<T, T, O> { getter = getter, apply = apply, duration = duration };
            t.target = target;
            t.hasTarget = target != null;
            return Add(t);
        }

        public static TweenerCore<int, int, NoOptions> To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return Make<int, NoOptions>(null, getter, (s, e) => setter((int)Math.Round(s + (endValue - s) * e)), duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            return Make<Color, ColorOptions>(null, getter, (s, e) =>
            {
                Color c = getter();
                setter(new Color(c.r, c.g, c.b, s.a + (endValue - s.a) * e));
            }, duration);
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        // The hidden object that runs the tweens.
        internal sealed class Runner : MonoBehaviour
        {
            internal readonly List<Tween> tweens = new List<Tween>();

            private void Update()
            {
                foreach (Tween t in tweens.ToArray())
                {
                    if (t.killed || t.nested || t.TargetGone) { tweens.Remove(t); continue; }
                    t.elapsed += Time.deltaTime;
                    if (!t.Goto(t.elapsed)) continue;
                    tweens.Remove(t);
                    if (t.onComplete != null) t.onComplete();
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { return t; }
    }

    public static class ShortcutExtensions
    {
        private static Tweener V3(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return DOTween.Make<Vector3, NoOptions>(tr, get, (s, e) => set(s + (end - s) * e), duration);
        }

        // Only y moves; x and z stay as they are now.
        private static Tweener Y(Transform tr, Func<Vector3> get, Action<Vector3> set, float end, float duration)
        {
            return DOTween.Make<Vector3, NoOptions>(tr, get, (s, e) =>
            {
                Vector3 v = get();
                set(new Vector3(v.x, s.y + (end - s.y) * e, v.z));
            }, duration);
        }

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
        {
            return V3(tr, () => tr.localScale, v => tr.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform tr, float endValue, float duration)
        {
            return DOScale(tr, new Vector3(endValue, endValue, endValue), duration);
        }

        // Callers pass snapping false only.
        public static Tweener DOLocalMove(this Transform tr, Vector3 endValue, float duration, bool snapping)
        {
            // This stub ignores snapping; in DOTween, true snaps the tweened values to whole
            // numbers.
            return V3(tr, () => tr.localPosition, v => tr.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform tr, float endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here as well, unlike DOTween.
            return Y(tr, () => tr.localPosition, v => tr.localPosition = v, endValue, duration);
        }

        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration)
        {
            return V3(tr, () => tr.position, v => tr.position = v, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform tr, float endValue, float duration)
        {
            return Y(tr, () => tr.position, v => tr.position = v, endValue, duration);
        }

        // Fast: each angle turns the short way round to its end value.
        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Make<Vector3, NoOptions>(tr, () => tr.eulerAngles, (s, e) =>
            {
                Vector3 d = new Vector3(Mathf.DeltaAngle(s.x, endValue.x), Mathf.DeltaAngle(s.y, endValue.y), Mathf.DeltaAngle(s.z, endValue.z));
                tr.rotation = Quaternion.Euler(e >= 1f ? endValue : s + d * e);
            }, duration);
        }

        /// <summary>
        /// DOTween's DOKill returns how many tweens it killed and takes a complete flag. This stub
        /// returns nothing and never completes the tweens; it only flags the target's tweens for
        /// the runner to drop.
        /// </summary>
        public static void DOKill(this Component target)
        {
            DOTween.Kill(target);
        }
    }

    // Robert Penner's easing equations; p in 0..1.
    internal static class Eases
    {
        private const float C1 = 1.70158f, C2 = C1 * 1.525f, C3 = C1 + 1f;

        internal static float Evaluate(Ease ease, float p)
        {
            if (p >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutQuad: return 1f - (1f - p) * (1f - p);
                case Ease.InBack: return C3 * p * p * p - C1 * p * p;
                case Ease.OutBack: return 1f + C3 * Pow(p - 1f, 3) + C1 * Pow(p - 1f, 2);
                case Ease.InOutBack:
                    return p < 0.5f
                        ? Pow(2f * p, 2) * ((C2 + 1f) * 2f * p - C2) / 2f
                        : (Pow(2f * p - 2f, 2) * ((C2 + 1f) * (p * 2f - 2f) + C2) + 2f) / 2f;
                case Ease.InBounce: return 1f - OutBounce(1f - p);
                case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
                case Ease.OutQuint: return 1f - Pow(1f - p, 5);
                case Ease.InOutCirc:
                    return p < 0.5f
                        ? (1f - (float)Math.Sqrt(1f - Pow(2f * p, 2))) / 2f
                        : ((float)Math.Sqrt(1f - Pow(-2f * p + 2f, 2)) + 1f) / 2f;
            }
            return p;
        }

        private static float Pow(float x, int n) { return (float)Math.Pow(x, n); }

        private static float OutBounce(float x)
        {
            const float n1 = 7.5625f, d1 = 2.75f;
            if (x < 1f / d1) return n1 * x * x;
            if (x < 2f / d1) return n1 * (x -= 1.5f / d1) * x + 0.75f;
            if (x < 2.5f / d1) return n1 * (x -= 2.25f / d1) * x + 0.9375f;
            return n1 * (x -= 2.625f / d1) * x + 0.984375f;
        }
    }

    // DOTween's DOTweenAnimation component: a tween set up in the scene; here it scales its transform to 1.
    public class DOTweenAnimation : MonoBehaviour
    {
        public float delay;
        public float duration = 1f;

        public void CreateTween()
        {
            transform.DOScale(1f, duration).SetDelay(delay);
        }
    }
}
