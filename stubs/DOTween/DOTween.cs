// Replacement for the DOTween tween library (DG.Tweening), written for the calls of this game:
// each tween moves a transform's value from where it stood at the tween's start to its target over
// the duration, by its ease, every frame. It is not DOTween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad, InQuad, InCubic, InOutCubic, OutBack
    }

    public enum LoopType
    {
        Yoyo
    }

    /// <summary>
    /// One running tween: start value plus change times the shape of the progress.
    /// </summary>
    public class Tweener
    {
        internal Transform target;
        internal Action<Vector3> apply;
        internal Vector3 from;
        internal Vector3 change;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal Func<float, float> shape = p => Eased(Ease.OutQuad, p);

        public Tweener SetEase(Ease ease)
        {
            shape = p => Eased(ease, p);
            return this;
        }

        /// <summary>
        /// Yoyo loops go there and back by turns.
        /// </summary>
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        static float Eased(Ease ease, float p) => ease switch
        {
            Ease.InQuad => p * p,
            Ease.InCubic => p * p * p,
            Ease.InOutCubic => p < 0.5f ? 4f * p * p * p : 1f - (2f - 2f * p) * (2f - 2f * p) * (2f - 2f * p) / 2f,
            Ease.OutBack => 1f + 2.70158f * (p - 1f) * (p - 1f) * (p - 1f) + 1.70158f * (p - 1f) * (p - 1f),
            _ => p * (2f - p),
        };

        /// <summary>
        /// Moves the tween on by dt seconds and says whether it has ended.
        /// </summary>
        internal bool Advance(float dt)
        {
            elapsed = Math.Min(elapsed + dt, duration * loops);
            int loop = Math.Min((int)(elapsed / duration), loops - 1);
            float p = Math.Min((elapsed - loop * duration) / duration, 1f);
            apply(from + change * shape(loop % 2 == 1 ? 1f - p : p));
            return elapsed >= duration * loops;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        static GameObject runner;

        public static void KillAll(bool complete)
        {
            tweens.Clear();
        }

        internal static Tweener Add(Transform target, Vector3 from, Vector3 change, float duration, Action<Vector3> apply)
        {
            if (runner == null || runner.destroyed)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<TweenRunner>();
            }
            var tween = new Tweener { target = target, from = from, change = change, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }
    }

    /// <summary>
    /// Advances every tween each frame from an engine object of its own; a tween whose transform
    /// is destroyed stops.
    /// </summary>
    class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (var tween in DOTween.tweens.ToArray())
            {
                if (tween.target.gameObject.destroyed || tween.Advance(Time.deltaTime))
                {
                    DOTween.tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Transform t, Vector3 from, Vector3 to, float duration, Action<Vector3> apply) => DOTween.Add(t, from, to - from, duration, apply);

        /// <summary>
        /// Swings about the start value, vibrato half-swings dying away, and ends on it.
        /// </summary>
        static Tweener Punch(Transform t, Vector3 from, Vector3 punch, float duration, int vibrato, float elasticity, Action<Vector3> apply)
        {
            var tween = DOTween.Add(t, from, punch, duration, apply);
            tween.shape = p =>
            {
                float swing = Mathf.Sin(p * vibrato * Mathf.PI) * (1f - p);
                return swing < 0f ? swing * elasticity : swing;
            };
            return tween;
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => To(t, t.localScale, endValue, duration, v => t.localScale = v);

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) => To(t, t.position, endValue, duration, v => t.position = v);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            To(t, t.localPosition, new Vector3(t.localPosition.x, endValue, t.localPosition.z), duration, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z));

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) => To(t, t.eulerAngles, endValue, duration, v => t.eulerAngles = v);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration) => To(t, t.localEulerAngles, endValue, duration, v => t.localEulerAngles = v);

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) =>
            Punch(t, t.localScale, punch, duration, vibrato, elasticity, v => t.localScale = v);

        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) =>
            Punch(t, t.localEulerAngles, punch, duration, vibrato, elasticity, v => t.localEulerAngles = v);
    }
}
