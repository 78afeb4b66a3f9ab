/*
 * The tests check the order and discard rules of TimedSampleBuffer: samples stay in order when the
 * buffer wraps and grows. Discarding up to a cutoff keeps the sample still in effect at that time,
 * with its timestamp moved to the cutoff.
 */
using System;
using TimedSamples;
using Xunit;

namespace EyeSavior.Tests
{
    public class TimedSampleBufferTests
    {
        [Fact]
        public void KeepsSamplesInOrderWhenItWrapsAndGrows()
        {
            var buffer = new TimedSampleBuffer(500, 1000);
            for (int i = 0; i < 3; i++) buffer.Add(i * 100, i);
            // The cutoff 150 drops the sample at 0; value 1 survives.
            buffer.DiscardUpTo(150);
            // Five more samples give seven in all, values 1 to 7.
            for (int i = 3; i < 8; i++) buffer.Add(i * 100, i);

            Assert.Equal(7, buffer.Length());
            for (int i = 0; i < 7; i++)
            {
                Assert.Equal(i + 1, buffer.ValueAt(i));
            }
            // Reading past Length throws.
            Assert.Throws<IndexOutOfRangeException>(() => buffer.ValueAt(7));
        }

        [Fact]
        public void DiscardKeepsTheSampleStillInEffectAtTheCutoff()
        {
            var buffer = new TimedSampleBuffer(500, 10000);
            buffer.Add(0, 1);
            buffer.Add(100, 2);
            buffer.Add(200, 3);

            buffer.DiscardUpTo(150);
            Assert.Equal(2, buffer.Length());
            Assert.Equal(2f, buffer.ValueAt(0));
            // The sample from 100 is still in effect at 150, so it is kept with its timestamp
            // moved to the cutoff.
            Assert.Equal(150, buffer.TimestampAt(0));

            buffer.DiscardUpTo(1000);
            Assert.Equal(1, buffer.Length());
            // Only the latest sample (200, value 3) is left in effect at 1000.
            Assert.Equal(3f, buffer.ValueAt(0));
        }
    }
}
