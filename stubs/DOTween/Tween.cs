// Stand-in for DOTween (DG.Tweening.Tween/Tweener/Sequence): replaces DOTween with small real tweens run by DOTween.ManualUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    // Time model: a tween waits its delay (when not nested), then plays duration * loops seconds
    // (loops -1 = forever). GoTo moves it to a position on that span, rendering each loop in turn.
    public abstract class Tween
    {
        internal const double Eps = 1e-5;

        public float timeScale = 1;

        internal double duration;
        internal double delay;
        internal int loops = 1;
        internal Ease ease = Ease.Linear;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal bool active = true;
        internal bool playing = true;
        internal bool completed;
        internal bool nested;
        internal TweenCallback onComplete;
        internal TweenCallback onEnd;
        internal TweenCallback onKill;
        internal double delayElapsed;
        internal double position;
        internal int loopIndex;

        internal Tween()
        {
            DOTween.tweens.Add(this);
        }

        internal double FullDuration
        {
            get { return loops > 1 ? duration * loops : duration; }
        }

        // Shows the state at a time inside the current loop (0..duration).
        internal abstract void Render(double local, bool callbacks);

        // Puts the content back to its start values (start values are captured only once).
        internal abstract void RewindContent();

        internal virtual bool TargetGone
        {
            get { return false; }
        }

        internal void Reset()
        {
            RewindContent();
            position = 0;
            loopIndex = 0;
            completed = false;
        }

        internal void GoTo(double p, bool callbacks)
        {
            if (p < 0)
            {
                p = 0;
            }
            bool infinite = loops < 0 && duration > 0;
            bool end = !infinite && p >= FullDuration - Eps;
            int loop = 0;
            double local = 0;
            if (end)
            {
                loop = loops > 1 ? loops - 1 : 0;
                local = duration;
            }
            else if (duration > 0)
            {
                loop = (int)Math.Floor(p / duration);
                local = p - loop * duration;
            }
            if (infinite && loop - loopIndex > 2)
            {
                loopIndex = loop - 1;
            }
            while (loopIndex < loop)
            {
                Render(duration, callbacks);
                if (!active)
                {
                    return;
                }
                RewindContent();
                loopIndex++;
            }
            Render(local, callbacks);
            position = p;
            if (end && !completed && active)
            {
                completed = true;
                if (callbacks)
                {
                    Fire(onEnd);
                    Fire(onComplete);
                }
            }
        }

        // One frame of a top-level tween; dt already picked (scaled/unscaled) and multiplied by timeScale.
        internal void Update(double dt)
        {
            if (!playing || completed)
            {
                return;
            }
            if (TargetGone)
            {
                Die();
                return;
            }
            if (delayElapsed + Eps < delay)
            {
                delayElapsed += dt;
                if (delayElapsed + Eps < delay)
                {
                    return;
                }
                dt = Math.Max(0, delayElapsed - delay);
                delayElapsed = delay;
            }
            GoTo(position + dt, true);
            if (completed && active && autoKill)
            {
                Die();
            }
        }

        // Jump to the end for Kill(true): values land, nested callbacks stay silent, own OnComplete fires.
        internal void Complete()
        {
            if (completed)
            {
                return;
            }
            if (loops < 0)
            {
                Render(duration, false);
                completed = true;
            }
            else
            {
                GoTo(FullDuration, false);
            }
            Fire(onEnd);
            Fire(onComplete);
        }

        internal virtual void Die()
        {
            active = false;
            playing = false;
            DOTween.tweens.Remove(this);
            Fire(onKill);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    // A value tween: start() captures the start value when first reached, set(easedFraction) applies it,
    // onUpdate (DOVirtual.Float's callback) fires on each played frame.
    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action start;
        readonly Action<float> set;
        readonly TweenCallback onUpdate;
        bool started;

        internal Tweener(UnityEngine.Object target, float duration, Action start, Action<float> set, TweenCallback onUpdate)
        {
            this.target = target;
            this.duration = Math.Max(0, duration);
            this.start = start;
            this.set = set;
            this.onUpdate = onUpdate;
            // Fixed at OutQuad here; DOTween takes a new tweener's ease from
            // DOTween.defaultEaseType, which starts as OutQuad.
            ease = Ease.OutQuad;
        }

        internal override bool TargetGone
        {
            get { return (object)target != null && target == null; }
        }

        internal override void Render(double local, bool callbacks)
        {
            if (TargetGone)
            {
                return;
            }
            try
            {
                if (!started)
                {
                    started = true;
                    if (start != null)
                    {
                        start();
                    }
                }
                set((float)(duration > 0 ? EaseFormula.Eval(ease, local / duration) : 1));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (callbacks)
            {
                Fire(onUpdate);
            }
        }

        internal override void RewindContent()
        {
            if (!started || TargetGone)
            {
                return;
            }
            try
            {
                set(0);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    // A timeline of nested tweens (each at a start time); its ease maps the whole timeline.
    // With no items it is a plain interval (DOVirtual.DelayedCall).
    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<double> starts = new List<double>();
        internal double lastInsert;

        internal Sequence()
        {
        }

        internal Sequence Insert(Tween t, double at)
        {
            if (t == null || t == this || !t.active || t.nested)
            {
                return this;
            }
            t.nested = true;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            DOTween.tweens.Remove(t);
            items.Add(t);
            starts.Add(at);
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override void Render(double local, bool callbacks)
        {
            double e = duration > 0 ? duration * EaseFormula.Eval(ease, local / duration) : local;
            for (int i = 0; i < items.Count; i++)
            {
                if (!active)
                {
                    return;
                }
                Tween t = items[i];
                if (t.completed || e + Eps < starts[i])
                {
                    continue;
                }
                t.GoTo(e - starts[i], callbacks);
            }
        }

        internal override void RewindContent()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].Reset();
            }
        }

        internal override void Die()
        {
            base.Die();
            foreach (Tween t in items)
            {
                t.Die();
            }
        }
    }
}
