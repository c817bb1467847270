// Stand-in for DOTween (DG.Tweening): the tweens src/ starts (DOScale, DOMoveY, DOFade, DOIntensity)
// with SetEase, SetUpdate, OnComplete and SetLoops, and DOKill. Written from its callers, not from DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only five of DOTween's easings exist in this stub, unlike DOTween, which has many more, such
    /// as the sine and back curves.
    /// </summary>
    public enum Ease { Unset, Linear, OutQuad, OutCubic, InOutExpo }

    /// <summary>
    /// Incremental is missing, unlike DOTween, whose LoopType also has it. An odd count of finished
    /// Yoyo loops runs backward here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool unscaled;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal TweenCallback onComplete;

        static Tween()
        {
            Engine.AfterCoroutines += StepAll;
            Engine.ResetSceneHooks += running.Clear;
            Engine.ResetHooks += running.Clear;
        }

        internal static void Init() { }

        internal static Tween Start(UnityEngine.Object target, float from, float to, float duration, Action<float> set)
        {
            Tween t = new Tween { target = target, duration = duration };
            t.apply = k => set(from + (to - from) * k);
            running.Add(t);
            return t;
        }

        internal static Tween Start(UnityEngine.Object target, Vector3 from, Vector3 to, float duration, Action<Vector3> set)
        {
            Tween t = new Tween { target = target, duration = duration };
            t.apply = k => set(Vector3.LerpUnclamped(from, to, k));
            running.Add(t);
            return t;
        }

        float Eased(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return t;
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        internal static void Kill(UnityEngine.Object target) { running.RemoveAll(t => t.target == target); }

        static void StepAll()
        {
            foreach (Tween t in running.ToList())
            {
                if (t.target == null) { running.Remove(t); continue; }
                t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                float k = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
                bool backward = t.loopType == LoopType.Yoyo && t.loopsDone % 2 == 1;
                Engine.Guard(() => t.apply(t.Eased(backward ? 1 - k : k)));
                if (k < 1) continue;
                t.loopsDone++;
                if (t.loops < 0 || t.loopsDone < t.loops) { t.elapsed = 0; continue; }
                running.Remove(t);
                if (t.onComplete != null) Engine.Guard(() => t.onComplete());
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        /// <summary>The curve is read over 0..1; a missing curve leaves the tween linear.</summary>
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            if (curve != null && curve.keys.Count > 0) t.curve = curve; else t.ease = Ease.Linear;
            return t;
        }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tween.Start(target, target.localScale, endValue, duration, v => target.localScale = v);
        }

        /// <summary>Stops the target's running tweens where they are.</summary>
        public static void DOKill(this Transform target) { Tween.Kill(target); }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tween.Start(target, target.position.y, endValue, duration, y =>
            {
                Vector3 p = target.position;
                p.y = snapping ? (float)Math.Round(y) : y;
                target.position = p;
            });
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            return Tween.Start(target, target.color.a, endValue, duration, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a));
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Tween.Start(target, target.color.a, endValue, duration, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a));
        }

        public static Tween DOIntensity(this Light target, float endValue, float duration)
        {
            return Tween.Start(target, target.intensity, endValue, duration, i => target.intensity = i);
        }
    }
}
