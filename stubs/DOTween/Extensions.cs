// Stand-in for DOTween (DG.Tweening.TweenSettingsExtensions/TweenExtensions): replaces DOTween; null or dead tweens are tolerated.
using System;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // Placed at the sequence end plus the tween's own delay; later Joins start there too.
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s == null || t == null || !s.active)
            {
                return s;
            }
            double at = s.duration + t.delay;
            s.lastInsert = at;
            return s.Insert(t, at);
        }

        // Placed at the last Append's start plus the tween's own delay.
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s == null || t == null || !s.active)
            {
                return s;
            }
            return s.Insert(t, s.lastInsert + t.delay);
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onKill = action;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.nested)
            {
                t.delay = Math.Max(0, delay);
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
            }
            return t;
        }

        // -1 loops forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.nested)
            {
                t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            }
            return t;
        }

        // true: runs on unscaled time (ignores Time.timeScale).
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            if (t != null)
            {
                t.isIndependentUpdate = false;
            }
            return t;
        }
    }

    public static class TweenExtensions
    {
        // complete: jump to the end first and fire OnComplete (nested callbacks stay silent).
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.nested)
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            t.Die();
        }

        // false once the tween is killed or done (and for null).
        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.playing = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.playing = true;
            }
            return t;
        }

        // Back to the start values and playing again (delay waited again when includeDelay).
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || !t.active || t.nested)
            {
                return;
            }
            if (changeDelayTo >= 0)
            {
                t.delay = changeDelayTo;
            }
            t.Reset();
            t.delayElapsed = includeDelay ? 0 : t.delay;
            t.playing = true;
        }
    }
}
