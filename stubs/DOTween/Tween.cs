// Stand-in for DOTween's Tween, Ease and TweenCallback (not the real DOTween): a value moved from its current state to a target over frames of Host.Tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InBack, OutBack }

    public class Tween
    {
        const double Eps = 1e-5; // float frame lengths do not add up exactly
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin; // reads the start value, returns the setter for progress 0..1 (1 = set the target itself)
        Action<float> set;
        Ease ease = Ease.OutQuad;
        bool unscaled;
        float delay;
        double elapsed;
        TweenCallback onComplete;
        bool killed;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            if (!hooked)
            {
                hooked = true;
                Host.Tweens += Advance;
                Host.ResetEvent += () => { foreach (var t in running) t.killed = true; running.Clear(); };
            }
            running.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        /// <summary>true: the tween runs on unscaled time (it goes on while Time.timeScale is 0).</summary>
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        /// <summary>Called once, when the tween reaches its target.</summary>
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal void Kill() { killed = true; running.Remove(this); }

        static void Advance(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in running.ToArray())
                if (!t.killed)
                    t.Step(t.unscaled ? unscaledDeltaTime : deltaTime);
        }

        void Step(float dt)
        {
            if (target == null) { Kill(); return; } // its object was destroyed
            elapsed += dt;
            if (elapsed < delay - Eps) return;
            bool done = elapsed - delay >= duration - Eps;
            bool ok = false;
            Host.Try(() =>
            {
                if (set == null) set = begin();
                set(done ? 1f : Eval(ease, (float)((elapsed - delay) / duration)));
                ok = true;
            }, "DOTween on " + target.name);
            if (!ok || done) Kill();
            if (ok && done && onComplete != null) Host.Try(() => onComplete(), "DOTween OnComplete on " + target.name);
        }

        static float Eval(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                default: return t * (2 - t); // OutQuad, DOTween's default
            }
        }
    }
}
