// Stand-in for DOTween (not DOTween itself): the transform shortcuts and tween settings that src/
// calls. Tweens move their values over game time, advanced each frame by an updater object, as
// DOTween's own is.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutQuad, OutBounce }

    public enum RotateMode { Fast }

    public class Tweener
    {
        internal readonly Transform target;
        internal bool killed;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay, elapsed;
        int loops = 1;
        Ease ease = Ease.OutQuad;
        TweenCallback onStart, onComplete;

        internal Tweener(Transform target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        /// <summary>
        /// A negative count ends the tween after one pass here, since --loops never stays above
        /// zero; DOTween takes -1 as looping forever.
        /// </summary>
        public Tweener SetLoops(int loops) { this.loops = loops; return this; }
        public Tweener OnStart(TweenCallback action) { onStart = action; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        // Returns true once the tween is over; the start values are taken when the delay ends.
        internal bool Advance(float deltaTime)
        {
            if (target == null)
                return true;
            delay -= deltaTime;
            if (delay > 0)
                return false;
            if (apply == null)
            {
                apply = begin();
                onStart?.Invoke();
            }
            elapsed += Math.Min(-delay, deltaTime);
            delay = 0;
            float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
            apply(ease == Ease.OutBounce ? OutBounce(t) : 1 - (1 - t) * (1 - t));
            if (t < 1)
                return false;
            if (--loops > 0)
            {
                elapsed = 0;
                return false;
            }
            onComplete?.Invoke();
            return true;
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (!tween.killed && tween.Advance(Time.deltaTime))
                    ShortcutExtensions.Kill(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static DOTweenComponent updater;

        internal static void Kill(Tweener tween)
        {
            tween.killed = true;
            DOTweenComponent.tweens.Remove(tween);
        }

        static Tweener To(Transform target, float duration, Func<Action<float>> begin)
        {
            if (updater == null)
            {
                DOTweenComponent.tweens.Clear();
                updater = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            Tweener tween = new Tweener(target, duration, begin);
            DOTweenComponent.tweens.Add(tween);
            return tween;
        }

        static Tweener To(Transform target, float endValue, float duration, Func<float> get, Action<float> set)
        {
            return To(target, duration, () => { float from = get(); return k => set(from + (endValue - from) * k); });
        }

        static float Snap(float value, bool snapping) { return snapping ? (float)Math.Round(value) : value; }

        static Vector3 Snap(Vector3 value, bool snapping)
        {
            return new Vector3(Snap(value.x, snapping), Snap(value.y, snapping), Snap(value.z, snapping));
        }

        public static int DOKill(this Transform target)
        {
            List<Tweener> found = DOTweenComponent.tweens.FindAll(t => t.target == target);
            found.ForEach(Kill);
            return found.Count;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return k => target.localPosition = Snap(from + (endValue - from) * k, snapping);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, endValue, duration, () => target.localPosition.x,
                x => target.localPosition = new Vector3(Snap(x, snapping), target.localPosition.y, target.localPosition.z));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, endValue, duration, () => target.localPosition.y,
                y => target.localPosition = new Vector3(target.localPosition.x, Snap(y, snapping), target.localPosition.z));
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, endValue, duration, () => target.localScale.x,
                x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z));
        }

        // Fast turns the shortest way, blending the two rotations.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion to = Quaternion.Euler(endValue);
            return To(target, duration, () =>
            {
                Quaternion from = target.localRotation;
                float sign = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w < 0 ? -1 : 1;
                return k =>
                {
                    float x = from.x + (sign * to.x - from.x) * k, y = from.y + (sign * to.y - from.y) * k;
                    float z = from.z + (sign * to.z - from.z) * k, w = from.w + (sign * to.w - from.w) * k;
                    float length = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
                    target.localRotation = new Quaternion(x / length, y / length, z / length, w / length);
                };
            });
        }

        // Shakes vibrato times about the start, fading out; elasticity scales the swings back.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return To(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return k =>
                {
                    float swing = (float)Math.Sin(k * vibrato * Math.PI) * (1 - k);
                    target.localPosition = Snap(from + punch * (swing < 0 ? swing * elasticity : swing), snapping);
                };
            });
        }
    }
}
