// Stand-in for DOTween (DG.Tweening.ShortcutExtensions and DOTween46's ShortcutExtensions46): replaces DOTween's DOxxx shortcuts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    // Each shortcut captures its start value when the tween is first reached and tweens to the end value.
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Fixed seed in this stub, so shake offsets repeat in the same order on every run; DOTween
        /// draws its shake directions from UnityEngine.Random.
        /// </summary>
        static readonly System.Random random = new System.Random(12345);

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.color.a, t =>
            {
                Color c = target.color;
                c.a = Lerp(from, endValue, t);
                target.color = c;
            }, null);
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.fieldOfView, t => target.fieldOfView = Lerp(from, endValue, t), null);
        }

        public static Tweener DOPitch(this AudioSource target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.pitch, t => target.pitch = Lerp(from, endValue, t), null);
        }

        /// <summary>
        /// snapping is ignored here and in every other shortcut of this stub that takes it; in
        /// DOTween, true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = new Vector3();
            return new Tweener(target, duration, () => from = target.localPosition, t => target.localPosition = Lerp(from, endValue, t), null);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                p.y = Lerp(from, endValue, t);
                target.localPosition = p;
            }, null);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.localPosition.z, t =>
            {
                Vector3 p = target.localPosition;
                p.z = Lerp(from, endValue, t);
                target.localPosition = p;
            }, null);
        }

        // Fast mode: each Euler axis takes the shortest way round.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = new Vector3();
            Vector3 to = new Vector3();
            return new Tweener(target, duration, () =>
            {
                from = target.localEulerAngles;
                to = new Vector3(from.x + DeltaAngle(from.x, endValue.x), from.y + DeltaAngle(from.y, endValue.y), from.z + DeltaAngle(from.z, endValue.z));
            }, t => target.localEulerAngles = Lerp(from, to, t), null);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = new Vector3();
            Vector3 to = new Vector3(endValue, endValue, endValue);
            return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = Lerp(from, to, t), null);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.localScale.x, t =>
            {
                Vector3 s = target.localScale;
                s.x = Lerp(from, endValue, t);
                target.localScale = s;
            }, null);
        }

        // Moves localPosition through (vibrato * duration) random offsets of up to strength around
        // the start, back to the start at the end (fadeOut shrinks them over time); linear by default.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // randomness is ignored in this stub, which spreads offsets evenly over all
            // directions; in DOTween it limits how far each new shake direction may turn from the
            // last.
            Vector3 from = new Vector3();
            Vector3[] points = new Vector3[0];
            Tweener tween = new Tweener(target, duration, () =>
            {
                from = target.localPosition;
                int n = Math.Max(2, (int)(vibrato * duration));
                points = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    float k = strength * (fadeOut ? 1f - (float)i / n : 1f);
                    float x = (float)(random.NextDouble() * 2 - 1);
                    float y = (float)(random.NextDouble() * 2 - 1);
                    float z = (float)(random.NextDouble() * 2 - 1);
                    float len = (float)Math.Sqrt(x * x + y * y + z * z);
                    if (len < 1e-4f)
                    {
                        len = 1;
                    }
                    points[i] = new Vector3(x / len * k, y / len * k, z / len * k);
                }
            }, t =>
            {
                int last = points.Length - 1;
                float f = t * last;
                int i = Math.Min(Math.Max((int)f, 0), last - 1);
                Vector3 offset = Lerp(points[i], points[i + 1], f - i);
                target.localPosition = new Vector3(from.x + offset.x, from.y + offset.y, from.z + offset.z);
            }, null);
            tween.ease = Ease.Linear;
            return tween;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = new Vector2();
            return new Tweener(target, duration, () => from = target.anchoredPosition, t =>
                target.anchoredPosition = new Vector2(ShortcutExtensions.Lerp(from.x, endValue.x, t), ShortcutExtensions.Lerp(from.y, endValue.y, t)), null);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.anchoredPosition.y, t =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = ShortcutExtensions.Lerp(from, endValue, t);
                target.anchoredPosition = p;
            }, null);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.alpha, t => target.alpha = ShortcutExtensions.Lerp(from, endValue, t), null);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.color.a, t =>
            {
                Color c = target.color;
                c.a = ShortcutExtensions.Lerp(from, endValue, t);
                target.color = c;
            }, null);
        }

        // Typewriter: the first part of endValue replaces the start text character by character.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // richTextEnabled, scrambleMode and scrambleChars are ignored in this stub, so
            // rich-text tags are typed out one character at a time; DOTween with richTextEnabled
            // keeps each tag whole.
            string from = "";
            string to = endValue ?? "";
            return new Tweener(target, duration, () => from = target.text ?? "", t =>
            {
                int n = Math.Min(to.Length, (int)Math.Round(t * to.Length));
                target.text = to.Substring(0, n) + (from.Length > n ? from.Substring(n) : "");
            }, null);
        }
    }
}
