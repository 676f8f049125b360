// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO* methods the scripts call on Transform, RectTransform, Image and SpriteRenderer.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- builders: a value read at startup, tweened to end (or start + end when relative) ----

        internal static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end, bool snap = false)
        {
            Tweener tw = new Tweener(target, duration);
            float a = 0, b = end;
            tw.startup = () => { a = get(); b = tw.relative ? a + end : end; return true; };
            tw.apply = k => { float v = a + (b - a) * k; set(snap ? (float)Math.Round(v) : v); };
            return tw;
        }

        internal static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snap = false, bool angles = false)
        {
            Tweener tw = new Tweener(target, duration);
            Vector3 a = Vector3.zero, b = end;
            tw.startup = () =>
            {
                a = get();
                b = tw.relative ? a + end : end;
                if (angles && !tw.relative)
                {
                    // The shortest way round on each axis, as DOTween's default rotate mode.
                    b = new Vector3(a.x + DeltaAngle(a.x, end.x), a.y + DeltaAngle(a.y, end.y), a.z + DeltaAngle(a.z, end.z));
                }
                return true;
            };
            tw.apply = k =>
            {
                Vector3 v = a + (b - a) * k;
                set(snap ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v);
            };
            return tw;
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        // ---- Transform ----

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, duration, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, false, true);
        }

        /// <summary>
        /// Internal and not an extension in this stub, with no RotateMode argument, unlike DOTween,
        /// whose public DORotate extension on Transform takes an optional RotateMode.
        /// </summary>
        internal static Tweener DORotate(Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue, false, true);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            // This stub tweens Euler angles per axis the short way, whereas DOTween's
            // DORotateQuaternion interpolates the quaternion itself, so paths that turn about
            // several axes can differ.
            return Vector(target, duration, () => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v.x, v.y, v.z), endValue.eulerAngles, false, true);
        }

        /// <summary>Jumps numJumps times (each jumpPower high) while moving to endValue.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1) numJumps = 1;
            Vector3 a = Vector3.zero;
            Tweener tw = new Tweener(target, duration) { ease = Ease.Linear };
            tw.startup = () => { a = target.position; return true; };
            tw.apply = k =>
            {
                float f = k * numJumps;
                f -= (int)f;
                Vector3 v = a + (endValue - a) * k;
                v.y += jumpPower * 4 * f * (1 - f);
                target.position = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
            };
            Sequence s = DOTween.Sequence();
            s.target = target;
            return s.Append(tw);
        }

        /// <summary>Shakes in x and y around the start position (weaker towards the end when fadeOut) and ends back there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            Vector3[] offsets = new Vector3[n + 1];
            float angle = DOTween.Range(0, 360);
            for (int i = 1; i < n; i++)
            {
                angle += 180 + DOTween.Range(-randomness, randomness);
                float r = strength * (fadeOut ? 1 - (float)i / n : 1);
                float rad = angle * (float)Math.PI / 180f;
                offsets[i] = new Vector3((float)Math.Cos(rad) * r, (float)Math.Sin(rad) * r, 0);
            }
            Vector3 a = Vector3.zero;
            Tweener tw = new Tweener(target, duration) { ease = Ease.Linear };
            tw.startup = () => { a = target.localPosition; return true; };
            tw.apply = k =>
            {
                float p = k * n;
                int i = Math.Min((int)p, n - 1);
                Vector3 v = a + offsets[i] + (offsets[i + 1] - offsets[i]) * (p - i);
                target.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), v.z) : v;
            };
            return tw;
        }

        /// <summary>Kills this target's tweens (complete: ends them first).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        // ---- RectTransform ----

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.anchoredPosition.x, v => { Vector2 p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.anchoredPosition.y, v => { Vector2 p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, endValue, snapping);
        }

        // ---- Image, SpriteRenderer ----

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue);
        }
    }
}
