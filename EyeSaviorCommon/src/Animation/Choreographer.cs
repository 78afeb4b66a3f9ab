/*
 * Runs one background loop that steps every registered animation action until none are left.
 * AddAnimation puts an action into a shared set and starts the loop when no task is running. Each
 * pass snapshots the set, calls Step on each action outside the lock, and drops any action whose
 * Step returns false or throws, then calls its OnAnimationEnd. The loop ends by itself once the
 * set is empty, and Reset empties the set and cancels the loop. The set and the task handle are
 * shared between callers and the loop thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EyeSaviorCommon.Os;
using log4net;

namespace EyeSaviorCommon.Animation
{
    public class Choreographer
    {

        private static readonly ILog log = LogManager.GetLogger(typeof(Choreographer));

        /// <summary>
        /// Target frame period in milliseconds: each pass sleeps 1000 * 2 / 1000.0 = 2 ms minus the
        /// time the pass took.
        /// </summary>
        private const long ANIMATION_TIME = 2;

        /// <summary>
        /// Actions are matched by equality, so adding the same instance twice keeps one entry, and
        /// removal needs the instance that was added.
        /// </summary>
        private HashSet<IAnimationAction> animatedObjects = new HashSet<IAnimationAction>();
        /// <summary>
        /// Single-permit lock that guards animatedObjects and taskAnimate. Step and OnAnimationEnd
        /// are called outside it, so those callbacks can add or remove actions.
        /// </summary>
        private SemaphoreSlim animatedObjectsLock = new SemaphoreSlim(1);
        private CancellationTokenSource cts;
        private Task taskAnimate;

        internal void RemoveAnimation(IAnimationAction action)
        {
            using (var w = new SemaphoreSlimWrapper(this.animatedObjectsLock))
            {
                w.Wait();
                if (animatedObjects.Contains(action))
                {
                    animatedObjects.Remove(action);
                }
            }
        }

        internal void AddAnimation(IAnimationAction action)
        {
            using (var w = new SemaphoreSlimWrapper(this.animatedObjectsLock))
            {
                w.Wait();
                if (!animatedObjects.Contains(action))
                {
                    animatedObjects.Add(action);
                    // If no loop is running, then kick off thread
                    if (taskAnimate == null || taskAnimate.IsCompleted)
                    {
                        StartAnimation();
                    }
                }
            }
        }

        private void StartAnimation()
        {
            cts = new CancellationTokenSource();
            taskAnimate = Task.Run(() => Animate(cts.Token));
        }

        private void StopAnimation()
        {
            cts?.Cancel();
            // Clearing taskAnimate lets the next AddAnimation start a new loop at once, even while
            // the cancelled loop is still finishing its pass.
            cts = null;
            taskAnimate = null;
        }

        public void Reset()
        {
            using (var w = new SemaphoreSlimWrapper(this.animatedObjectsLock))
            {
                w.Wait();
                animatedObjects = new HashSet<IAnimationAction>();
                StopAnimation();
            }
        }

        private void Animate(CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                var dt = DateTime.Now;

                HashSet<IAnimationAction> animatedObjectsCopy = null;

                using (var w = new SemaphoreSlimWrapper(this.animatedObjectsLock))
                {
                    w.Wait();
                    // The copy is taken under the lock, so callbacks may change animatedObjects
                    // while the foreach below runs.
                    animatedObjectsCopy = new HashSet<IAnimationAction>(animatedObjects);
                    if (animatedObjectsCopy.Count == 0)
                    {
                        // Leaving here lets the next AddAnimation start a fresh loop; a loop
                        // cancelled by Reset no longer owns taskAnimate.
                        if (!ct.IsCancellationRequested)
                        {
                            taskAnimate = null;
                        }
                        break;
                    }
                }

                // If a callback is performed, it may end up queuing up another callback
                // instead of this one prior to returning from this function.
                foreach (var obj in animatedObjectsCopy)
                {
                    var running = false;
                    try
                    {
                        // An exception leaves running false, so a throwing action is removed and
                        // ended in the same way as one that finished.
                        running = obj.Step();
                    } catch(Exception e)
                    {
                        log.Error($"Animation thow a exception", e);
                    }
                    if (!running)
                    {
                        using (var w = new SemaphoreSlimWrapper(this.animatedObjectsLock))
                        {
                            w.Wait();
                            animatedObjects.Remove(obj);
                        }
                        obj.OnAnimationEnd();
                    }
                }

                // Convert.ToInt64 rounds to the nearest value. A pass of 0.6 ms gives 1.4, which
                // becomes 1 ms of sleep, and a pass of 2 ms or more skips the sleep.
                var sleepingTimeInMillisec = Convert.ToInt64(1000 * ANIMATION_TIME / 1000.0 - (DateTime.Now - dt).TotalMilliseconds);
                if (sleepingTimeInMillisec > 0)
                {
                    Task.Delay(TimeSpan.FromMilliseconds(sleepingTimeInMillisec), ct).Wait();
                }
            }
        }
    }
}
