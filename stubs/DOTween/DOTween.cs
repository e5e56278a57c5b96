// Stand-in for DOTween (DG.Tweening.DOTween/DOVirtual): replaces DOTween; the engine's player loop calls ManualUpdate each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        // Live top-level tweens in creation order (nested ones belong to their sequence).
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, null, t => setter(startValue + (endValue - startValue) * t), null);
        }

        // Kills every tween, infinite loops included; OnComplete fires only when complete is true.
        public static int KillAll(bool complete = false)
        {
            Tween[] all = tweens.ToArray();
            int count = 0;
            foreach (Tween t in all)
            {
                if (t.active)
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        // Advances scaled tweens by deltaTime and SetUpdate(true) ones by unscaledDeltaTime, each times
        // its timeScale. Tweens created during this call start counting on the next one.
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            Tween[] all = tweens.ToArray();
            foreach (Tween t in all)
            {
                if (!t.active || t.nested)
                {
                    continue;
                }
                try
                {
                    t.Update((double)(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * t.timeScale);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public static class DOVirtual
    {
        // onVirtualUpdate gets the eased value on every played frame.
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return new Tweener(null, duration, null, t => value = from + (to - from) * t, () => onVirtualUpdate(value));
        }

        // An empty sequence of that length whose end runs the callback; unscaled time unless told otherwise.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = new Sequence();
            s.duration = Math.Max(0, delay);
            s.onEnd = callback;
            s.isIndependentUpdate = ignoreTimeScale;
            return s;
        }
    }
}
