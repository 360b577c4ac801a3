// Stand-in for DOTween's shortcut extensions DOFade, DOScale and DORotate (not the real DOTween).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut wraps a setter in a Tween that reads the start value only on its first step,
    /// and at progress 1 writes the end value itself, so float error never leaves a tween short of
    /// its target.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = target.alpha;
                return p => target.alpha = p == 1 ? endValue : from + (endValue - from) * p;
            });
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = p == 1 ? endValue : from + (endValue - from) * p;
                    target.color = c;
                };
            });
        }

        /// <summary>Tweens localScale.</summary>
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                Vector3 a = target.localScale;
                return p => target.localScale = p == 1 ? endValue
                    : new Vector3(a.x + (endValue.x - a.x) * p, a.y + (endValue.y - a.y) * p, a.z + (endValue.z - a.z) * p);
            });
        }

        /// <summary>Tweens eulerAngles, each angle the short way round.</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                Vector3 a = target.eulerAngles;
                float dx = Turn(a.x, endValue.x), dy = Turn(a.y, endValue.y), dz = Turn(a.z, endValue.z);
                return p => target.eulerAngles = p == 1 ? endValue
                    : new Vector3(a.x + dx * p, a.y + dy * p, a.z + dz * p);
            });
        }

        // the signed angle in (-180, 180] that turns from to to
        static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d <= -180f) d += 360f;
            return d;
        }
    }
}
