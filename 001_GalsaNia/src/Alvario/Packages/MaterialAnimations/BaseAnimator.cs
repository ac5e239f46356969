/*
 * Abstract base for components that animate a value over time. Each Update turns CurrentTimer into
 * a 0..1 fraction according to TypeOfAnimation, maps it through Curve, passes the result to the
 * subclass's Sample, then advances the timer by the frame time. EventAnimationFinished fires once
 * when the curve output reaches 1, or 0 with PlayInverse, and Reset re-arms it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace Alvario.Packages.MaterialAnimations
{
    public abstract class BaseAnimator : MonoBehaviour
    {
        [SerializeField]
        protected AnimationCurve Curve;

        [SerializeField]
        protected float Duration;

        [SerializeField]
        protected string Value;

        /// <summary>
        /// When set, Awake starts the timer at a random point within one Duration, so instances
        /// start at different phases.
        /// </summary>
        [SerializeField]
        protected bool StartRandom;

        [SerializeField]
        protected AnimationType TypeOfAnimation;

        protected float CurrentTimer;
        /// <summary>
        /// Latch that limits the finished event to one call; only Reset clears it.
        /// </summary>
        protected bool AnimationFinished;
        public bool PlayInverse;

        public UnityEvent EventAnimationFinished;

        protected abstract void Sample(float sample);

        protected virtual void Awake()
        {
            if (!StartRandom)
            {
                return;
            }

            var random = new System.Random();
            CurrentTimer = (float)random.NextDouble() * Duration;
        }

        public void Reset()
        {
            AnimationFinished = false;
            CurrentTimer = 0;
        }

        protected virtual float GetSample(float time)
        {
            // A zero Duration returns 0 without evaluating Curve, which also avoids dividing by
            // zero.
            if (Math.Abs(Duration) < float.Epsilon)
            {
                return 0f;
            }

            float result;
            switch (TypeOfAnimation)
            {
                case AnimationType.Loop:
                    // Wraps the timer into one period: Duration 2 and timer 5 give timer 1 and
                    // fraction 0.5.
                    CurrentTimer = CurrentTimer % Duration;
                    result = CurrentTimer / Duration;
                    break;

                case AnimationType.Ping:
                    // The period is two Durations, rising then falling: with Duration 2, timer 1
                    // gives 0.5 and timer 3 gives 1 - 1/2 = 0.5.
                    CurrentTimer = CurrentTimer % (Duration * 2);
                    result = CurrentTimer < Duration ? CurrentTimer/Duration : 1 - (CurrentTimer - Duration)/(Duration);
                    break;

                case AnimationType.Once:
                    // The timer is not wrapped here, so the fraction stays at 1 once Duration has
                    // passed.
                    result = Mathf.Clamp01(CurrentTimer/Duration);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            // Inversion mirrors the time fraction before the curve is applied, not the curve's
            // output.
            return Curve.Evaluate(PlayInverse ? 1f - result : result);
        }
        
        protected virtual void Update()
        {
            var value = GetSample(CurrentTimer);

            Sample(value);

            CurrentTimer += Time.deltaTime;

            // The end test reads the curve output, so the event fires only if the curve reaches 0
            // or 1 at the matching end.
            if (PlayInverse)
            {
                if (value <= 0 && !AnimationFinished)
                {
                    AnimationFinished = true;
                    if (EventAnimationFinished != null)
                    {
                        EventAnimationFinished.Invoke();
                    }
                }
            }
            else
            {
                if (value >= 1 && !AnimationFinished)
                {
                    AnimationFinished = true;
                    if (EventAnimationFinished != null)
                    {
                        EventAnimationFinished.Invoke();
                    }
                }
            }
        }
    }
}
