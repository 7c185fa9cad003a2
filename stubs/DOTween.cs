/*
 * Stand-in for DOTween (not DOTween itself): the shortcut tweens the scripts call. A tween takes
 * its start value on its first frame, moves to the target over its duration on game time (or
 * unscaled time with SetUpdate(true)), and calls OnComplete once at the end. Engine.Step runs them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    public enum Ease { Linear, OutQuad, OutExpo }

    public delegate void TweenCallback();

    public class Tween {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> start;
        Action<float> apply;
        float elapsed;
        Ease ease = Ease.OutQuad;
        bool unscaled;
        TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> start) {
            this.target = target;
            this.duration = duration;
            this.start = start;
            DOTween.tweens.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Advances one frame; false once finished or its target is gone.</summary>
        internal bool Step() {
            if (target == null) return false;
            apply = apply ?? start();
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
            apply(ease == Ease.Linear ? t : ease == Ease.OutQuad ? t * (2f - t) : t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t));
            if (t < 1f) return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public static class DOTween {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Step() {
            foreach (var tween in tweens.ToArray())
                if (!tween.Step()) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) {
            return new Tween(target, duration, () => {
                var from = target.localScale;
                return t => target.localScale = from * (1f - t) + endValue * t;
            });
        }

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) {
            return new Tween(target, duration, () => {
                var from = target.sizeDelta;
                return t => target.sizeDelta = from * (1f - t) + endValue * t;
            });
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) {
            return new Tween(target, duration, () => {
                var from = target.anchoredPosition;
                return t => target.anchoredPosition = from * (1f - t) + endValue * t;
            });
        }
    }
}
