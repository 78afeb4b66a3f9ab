/*
 * Moves a brightness value toward a target at a given rate per second and sends each intermediate
 * value to RampAnimatorListener. AnimateTo either sets the value at once or records the target and
 * rate. It sets at once on first use, when the rate is 0 or less, or after Reset. Otherwise it
 * registers a RampAnimationAction with the shared Choreographer, whose loop calls Step until the
 * value reaches the target. RampAnimator holds the ramp state, and RampAnimationAction reads and
 * writes that state directly under the public lck object. The first call seeds the current value
 * from the first online monitor's actual brightness.
 */
using EyeSaviorCommon.Animation;
using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Service;
using EyeSaviorCommon.Unity;
using log4net;
using System;
using System.Diagnostics;
using System.Linq;
using EyeSaviorCommon.Monitor;
using EyeSaviorCommon.Util;
using Unity;

namespace EyeSaviorCommon.Display
{
    public class RampAnimator
    {
        /// <summary>
        /// Shared with RampAnimationAction, which takes it in Step, so AnimateTo and a running step
        /// never interleave their updates.
        /// </summary>
        public object lck = new object();
        private Choreographer choreographer;
        /// <summary>
        /// The single action instance added to and removed from the Choreographer. Reusing it lets
        /// RemoveAnimation find the entry that AddAnimation made.
        /// </summary>
        private IAnimationAction options;
        /// <summary>
        /// Stays true until a monitor read or an instant set succeeds. While it is true, every
        /// AnimateTo takes the instant path.
        /// </summary>
        private bool firstTime = true;

        private MonitorService monitorService;

        /// <summary>
        /// The value last applied. During a ramp it follows animatedValue on each step.
        /// </summary>
        internal float currentValue;
        /// <summary>
        /// Change per second, which Step multiplies by the elapsed seconds.
        /// </summary>
        internal float rampRate;
        internal float targetValue;
        internal bool animating;
        internal float animatedValue;
        /// <summary>
        /// Time of the previous step. Step scales the difference by 1e-9 to get seconds.
        /// </summary>
        internal long lastFrameTimeNanos;

        public RampAnimatorListener RampAnimatorListener {
            get => rampAnimatorListener;
            set => rampAnimatorListener = value;
        }

        public RampAnimator(MonitorService monitorService)
        {
            this.choreographer =
                Un.Instance.Resolve<Choreographer>();
            options = new RampAnimationAction(this);
            this.monitorService = monitorService;
        }

        /// <summary>
        /// Set by Reset from any thread and consumed by the next AnimateTo, which then applies its
        /// target at once.
        /// </summary>
        private volatile bool instantNext;
        private RampAnimatorListener rampAnimatorListener;

        public void Reset()
        {
            instantNext = true;
        }

        public bool AnimateTo(float target, float rate)
        {
            lock (lck)
            {
                // A check if service was recently made that checks the monitors first time connected.
                if (firstTime)
                {
                    try
                    {
                        monitorService.EnsureScannedMonitors(true);
                        var physicalMonitor  = monitorService.OnlineMonitors.FirstOrDefault();
                        // With no online monitor, or when the read throws, firstTime stays true
                        // and the next call tries again.
                        if (physicalMonitor != null)
                        {
                            // The brightness percent is divided by the controller's multiplier for
                            // that monitor before clamping, so the seed is in the same units as
                            // the targets.
                            var clampedBrightness =
                                (monitorService.GetBrightnessDataForPhysicalMonitor(physicalMonitor.HPhysicalMonitor).BrightnessPercent /
                                Convert.ToSingle(Un.Instance.Resolve<EyeSaviorController>()
                                    .GetMultiplierPhysicalForMonitor(physicalMonitor))).ClampAbsoluteBrightness();
                            firstTime = false;
                            this.currentValue = clampedBrightness;
                            log.Debug($"{clampedBrightness}");
                        }
                    }
                    catch (Exception e)
                    {
                        log.Error($"StartAnimate failed. Windows thrown an exception ", e);
                    }
                }

                // Instant moves just set the brightness immediately.
                if (firstTime || rate <= 0 || instantNext)
                {
                    // Once seeded, and with no instant request, a target nearly equal to the
                    // current value returns false without calling the listener.
                    if (firstTime || !target.NearlyEqual(this.currentValue) || instantNext)
                    {
                        instantNext = false;
                        try
                        {
                            // If the listener throws, the method returns false and leaves
                            // currentValue and targetValue as they were, although instantNext is
                            // already cleared.
                            RampAnimatorListener.PerformAnimation(target);
                        }
                        catch (Exception)
                        {
                            return false;
                        }

                        firstTime = false;
                        rampRate = 0;
                        targetValue = target;
                        this.currentValue = target;
                        // An instant set ends any running ramp, so the Choreographer stops
                        // stepping toward the old target.
                        if (animating)
                        {
                            animating = false;
                            StopAnimate();
                        }

                        if (RampAnimatorListener != null)
                        {
                            RampAnimatorListener.OnAnimationEnd();
                        }
                        return true;
                    }
                    return false;
                }

                // If the rate of change is decreasing or we're reversing direction, then change the rate of change.
                // This is to prevent sudden jumps when users opt to lower the rate of change while animation is in progress.
                if (!animating || rate > rampRate ||
                    (target <= this.currentValue && this.currentValue <= targetValue || targetValue <= this.currentValue && this.currentValue <= target))
                {
                    rampRate = rate;
                }
                // On the ramp path the return value is true only when the target moved, not when
                // only the rate changed.
                bool changed = !targetValue.NearlyEqual(target);
                targetValue = target;
                /* If ramp animation is already in progress, we keep it going. */
                /* There is no need to update the last animation start value. */
                if (!animating && !target.NearlyEqual(this.currentValue))
                {
                    animating = true;
                    // Starting from the current value and the current time makes the first step's
                    // delta equal to the wait until the Choreographer runs it.
                    animatedValue = this.currentValue;
                    lastFrameTimeNanos = DateTime.Now.GetTicksNano();
                    StartAnimate();
                }
                return changed;
            }
        }

        public bool IsAnimating()
        {
            lock (lck)
            {
                return animating;
            }
        }

        private void StopAnimate()
        {
            this.choreographer.RemoveAnimation(options);
        }

        private void StartAnimate()
        {
            Trace.WriteLine($"{DebugUtil.TimeStamp} start animation");
            this.choreographer.AddAnimation(options);
        }

        internal void OnAnimationFinished()
        {
            Trace.WriteLine($"{DebugUtil.TimeStamp} On animation end");
            this.RampAnimatorListener.OnAnimationEnd();
            lock (lck)
            {
                animating = false;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(RampAnimator));
    }

    /// <summary>
    /// The half that the Choreographer sees. Step advances RampAnimator's state by the elapsed time
    /// and reports whether it should be called again.
    /// </summary>
    public class RampAnimationAction: IAnimationAction
    {
        private RampAnimator rampAnimator;

        public RampAnimationAction(RampAnimator rampAnimator)
        {
            this.rampAnimator = rampAnimator;
        }

        public void OnAnimationEnd()
        {
            this.rampAnimator.OnAnimationFinished();
        }

        public bool Step()
        {
            bool changed;
            lock (this.rampAnimator.lck)
            {
                long curTime = DateTime.Now.GetTicksNano();
                // Example: with rampRate 0.5 and 4 ms between steps, timeDelta is 0.004 s and the
                // value moves 0.002 toward the target.
                float timeDelta = (curTime - this.rampAnimator.lastFrameTimeNanos) * 1e-9f;
                this.rampAnimator.lastFrameTimeNanos = curTime;
                /* Make sure the rate is positive or all sorts of bad things will happen. */
                float rate = 1.0f;
                if (rate > 0)
                {
                    // Run linear smoothing
                    float amount = timeDelta * this.rampAnimator.rampRate / rate;
                    // Direction is chosen against currentValue, which equals animatedValue after
                    // each step. Min and Max stop the value at the target, so it never overshoots.
                    if (this.rampAnimator.targetValue > this.rampAnimator.currentValue)
                    {
                        this.rampAnimator.animatedValue = Math.Min(this.rampAnimator.animatedValue + amount, this.rampAnimator.targetValue);
                    }
                    else
                    {
                        this.rampAnimator.animatedValue = Math.Max(this.rampAnimator.animatedValue - amount, this.rampAnimator.targetValue);
                    }
                }
                else
                {
                    this.rampAnimator.animatedValue = this.rampAnimator.targetValue;
                }

                float oldCurrentValue = this.rampAnimator.currentValue;
                this.rampAnimator.currentValue = this.rampAnimator.animatedValue;
                // Only a change beyond NearlyEqual reaches the listener, but currentValue keeps
                // every small step.
                changed = !oldCurrentValue.NearlyEqual(this.rampAnimator.currentValue);
            }

            /* If value changed then send an update immediately. */
            if (changed)
            {
                float value;
                lock (this.rampAnimator.lck)
                {
                    value = this.rampAnimator.currentValue;
                    // The listener is called under the lock, as an instant AnimateTo calls it, so
                    // a step's older value cannot reach the monitors after an instant set.
                    this.rampAnimator.RampAnimatorListener.PerformAnimation(value);
                }
            }

            /* If it hasn't converged yet then keep the ramp animation going. */
            bool stillAnimating;
            lock (this.rampAnimator.lck)
            {
                // Convergence uses NearlyEqual, so the ramp can end a hair short of the exact
                // target.
                stillAnimating = !this.rampAnimator.targetValue.NearlyEqual(this.rampAnimator.currentValue);
            }
            if (stillAnimating)
            {
                return true;
            }

            /* Finished. */
            this.rampAnimator.RampAnimatorListener.OnAnimationEnd();
            lock (this.rampAnimator.lck)
            {
                // A target set after the check above keeps the ramp going, as AnimateTo leaves
                // the start to a running animation.
                if (!this.rampAnimator.targetValue.NearlyEqual(this.rampAnimator.currentValue))
                {
                    return true;
                }
                this.rampAnimator.animating = false;
            }
            return false;
        }
    }
}
