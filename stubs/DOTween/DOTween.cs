// Small replacement for DOTween, written from the game's calls: DO… shortcuts on Transform, RectTransform, CanvasGroup, Graphic and AudioSource, SetDelay, SetUpdate, SetEase, OnStart, OnComplete, Kill, DOKill, DOTween.KillAll.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two of DOTween's many eases exist here.
    /// </summary>
    public enum Ease { OutQuad, OutBounce }

    /// <summary>
    /// Only two modes exist here; DOTween also has FastBeyond360 and WorldAxisAdd.
    /// </summary>
    public enum RotateMode { Fast, LocalAxisAdd }

    public abstract class Tween
    {
        internal Object target;
        // begin reads the start value when the tween starts (after its delay) and gives the setter for an eased 0..1.
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal float duration, delay, elapsed;
        internal bool unscaled, killed;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onStart, onComplete;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
            if (!complete) return;
            apply ??= begin();
            apply(Eased(1f));
            onComplete?.Invoke();
        }

        internal void Update(float scaledDt, float unscaledDt)
        {
            if (target == null) { killed = true; return; }
            elapsed += unscaled ? unscaledDt : scaledDt;
            if (apply == null)
            {
                if (elapsed < delay - 1e-5f) return;
                apply = begin();
                onStart?.Invoke();
            }
            float k = elapsed - delay >= duration - 1e-5f ? 1f : (elapsed - delay) / duration;
            apply(Eased(k));
            if (k < 1f) return;
            killed = true;
            onComplete?.Invoke();
        }

        // A curve is read over its own time span, as DOTween does.
        float Eased(float k) => curve != null ? curve.Evaluate(k * curve.keys[curve.keys.Length - 1].time)
            : ease == Ease.OutQuad ? k * (2f - k) : Bounce(k);

        static float Bounce(float k)
        {
            if (k < 1f / 2.75f) return 7.5625f * k * k;
            if (k < 2f / 2.75f) return 7.5625f * (k -= 1.5f / 2.75f) * k + 0.75f;
            if (k < 2.5f / 2.75f) return 7.5625f * (k -= 2.25f / 2.75f) * k + 0.9375f;
            return 7.5625f * (k -= 2.625f / 2.75f) * k + 0.984375f;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.TweenUpdate += Update;
            Engine.Resetting += tweens.Clear;
        }

        /// <summary>
        /// This takes no complete argument and returns nothing, unlike DOTween's KillAll(bool
        /// complete = false), which returns the number killed. Here no tween is completed and no
        /// OnComplete runs.
        /// </summary>
        public static void KillAll()
        {
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }

        internal static Tweener To(Object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        // Tweens made during this update start moving at the next one.
        static void Update(float scaledDt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                try { t.Update(scaledDt, unscaledDt); }
                catch (Exception e) { Engine.Report(e); }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        static float L(float a, float b, float k) => a + (b - a) * k;

        // Euler difference wrapped to -180..180: the short way round.
        static float W(float a) => (a %= 360f) > 180f ? a - 360f : a < -180f ? a + 360f : a;

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) =>
            DOTween.To(t, duration, () => { Vector3 s = t.localPosition; return k => t.localPosition = s + (end - s) * k; });

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) =>
            DOTween.To(t, duration, () => { float s = t.localPosition.x; return k => { Vector3 p = t.localPosition; p.x = L(s, end, k); t.localPosition = p; }; });

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            DOTween.To(t, duration, () => { float s = t.localPosition.y; return k => { Vector3 p = t.localPosition; p.y = L(s, end, k); t.localPosition = p; }; });

        public static Tweener DOScale(this Transform t, float end, float duration) =>
            DOTween.To(t, duration, () => { Vector3 s = t.localScale; return k => t.localScale = s + (new Vector3(end, end, end) - s) * k; });

        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, duration, () =>
            {
                if (mode == RotateMode.LocalAxisAdd) { Quaternion r = t.localRotation; return k => t.localRotation = r * Quaternion.Euler(end * k); }
                Vector3 s = t.eulerAngles, c = end - s;
                c = new Vector3(W(c.x), W(c.y), W(c.z));
                return k => t.rotation = Quaternion.Euler(s + c * k);
            });

        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration) =>
            DOTween.To(t, duration, () => { float s = t.anchoredPosition.x; return k => t.anchoredPosition = new Vector2(L(s, end, k), t.anchoredPosition.y); });

        public static Tweener DOFade(this CanvasGroup g, float end, float duration) =>
            DOTween.To(g, duration, () => { float s = g.alpha; return k => g.alpha = L(s, end, k); });

        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            DOTween.To(g, duration, () => { float s = g.color.a; return k => { Color c = g.color; c.a = L(s, end, k); g.color = c; }; });

        public static Tweener DOFade(this AudioSource a, float end, float duration) =>
            DOTween.To(a, duration, () => { float s = a.volume; return k => a.volume = L(s, end, k); });

        /// <summary>Kills the tweens of this target.</summary>
        public static int DOKill(this Component target)
        {
            // There is no complete argument, unlike DOTween's DOKill(bool complete = false).
            // Killed tweens are only flagged here and leave the list at the next update.
            int n = 0;
            foreach (Tween t in DOTween.tweens)
                if (!t.killed && (object)t.target == target) { t.killed = true; n++; }
            return n;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
