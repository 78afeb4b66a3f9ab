using System.Collections.Concurrent;
using System.Threading;
using EyeSaviorCommon.Animation;
using EyeSaviorCommon.Display;
using EyeSaviorCommon.Monitor;
using Xunit;

namespace EyeSavior.Tests
{
    /// <summary>
    /// The stepping loop and the ramp that move the monitors towards a target brightness.
    /// </summary>
    [Collection("service")]
    public class RampTests
    {
        private class Action : IAnimationAction
        {
            public int Steps;
            public System.Action End = () => { };
            public readonly ConcurrentDictionary<int, bool> Threads = new ConcurrentDictionary<int, bool>();

            public bool Step()
            {
                Threads[Thread.CurrentThread.ManagedThreadId] = true;
                return Interlocked.Decrement(ref Steps) > 0;
            }

            public void OnAnimationEnd() => End();
        }

        [Fact]
        public void AnAnimationAddedAsTheLastOneEndsRunsOnTheSameLoop()
        {
            var choreographer = new Choreographer();
            var next = new Action { Steps = 50 };
            var first = new Action { Steps = 1, End = () => choreographer.AddAnimation(next) };

            choreographer.AddAnimation(first);

            Assert.True(ServiceFixture.WaitFor(() => next.Steps <= 0, 5000));
            Assert.Single(next.Threads);
        }

        private class Listener : RampAnimatorListener
        {
            public RampAnimator Ramp;
            public float Last = -1;
            private int _ends;

            public void PerformAnimation(float value) => Last = value;

            public void OnAnimationEnd()
            {
                if (_ends++ == 0)
                {
                    Ramp.AnimateTo(0.1f, 5f);
                }
            }
        }

        [Fact]
        public void ATargetSetAsTheRampEndsIsStillReached()
        {
            var ramp = new RampAnimator(ServiceFixture.Resolve<MonitorService>());
            var listener = new Listener { Ramp = ramp };
            ramp.RampAnimatorListener = listener;

            Assert.True(ramp.AnimateTo(0.05f, 5f));

            Assert.True(ServiceFixture.WaitFor(() => System.Math.Abs(listener.Last - 0.1f) < 0.001f, 3000), $"{listener.Last}");
        }
    }
}
