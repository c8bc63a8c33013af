// Stand-in for DOTween's core (DG.Tweening): tweens run on simulated time, all stepped once a frame from
// EngineLoop.BeforeLateUpdate; every ease is linear.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        static Tween() { EngineLoop.BeforeLateUpdate += StepAll; }

        readonly UnityEngine.Object target;
        readonly float duration;
        // Reads the start value when the tween first plays and returns the setter for progress 0..1.
        readonly Func<Action<float>> startup;
        Action<float> apply;
        float elapsed;
        internal bool active = true;
        internal TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            running.Add(this);
        }

        static void StepAll()
        {
            foreach (Tween t in running.ToArray())
            {
                if (!t.active)
                    continue;
                // A tween whose target was destroyed is killed silently.
                if (!ReferenceEquals(t.target, null) && t.target == null)
                    t.active = false;
                else
                    t.Goto(t.elapsed + Time.deltaTime);
            }
            running.RemoveAll(t => !t.active);
        }

        internal void Goto(float time)
        {
            if (apply == null)
                apply = startup();
            elapsed = time;
            float p = duration > 0 ? Mathf.Min(1, elapsed / duration) : 1;
            apply(p);
            if (p < 1)
                return;
            active = false;
            if (onComplete != null)
                onComplete();
        }
    }

    public static class DOTween
    {
        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tween(null, duration, () => { float s = getter(); return p => setter(Mathf.Lerp(s, endValue, p)); });
        }

        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new Tween(null, duration, () => { int s = getter(); return p => setter((int)Math.Round(s + (endValue - s) * p)); });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Jumps to the end and calls OnComplete; does nothing on a finished or killed tween (or null).
        public static void Complete(this Tween t)
        {
            if (t != null && t.active)
                t.Goto(float.MaxValue);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete)
                t.Complete();
            else if (t != null)
                t.active = false;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Only here so that `using DG.Tweening.Plugins.Options;` resolves.
    public struct NoOptions { }
}
