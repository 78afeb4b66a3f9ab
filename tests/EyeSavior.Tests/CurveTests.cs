using System;
using EyeSaviorCommon;
using EyeSaviorCommon.Display;
using EyeSaviorCommon.Util;
using EyeSaviorCommon.Wcf;
using Xunit;

namespace EyeSavior.Tests
{
    public class CurveTests
    {
        [Fact]
        public void CurvePointsHoldOneMoreValueThanLuxLevelsAndConvertBack()
        {
            var points = CalibrationCurvePoint.FromArrays(new[] { 10f, 100f }, new[] { 0.1f, 0.2f, 0.6f });

            Assert.Equal(new[] { 0f, 10f, 100f }, Array.ConvertAll(points, p => p.X));
            var arrays = CalibrationCurvePoint.ConvertToArrays(points);
            Assert.Equal(new[] { 10f, 100f }, arrays.LuxLevels);
            Assert.Equal(new[] { 0.1f, 0.2f, 0.6f }, arrays.BrightnessValues);
            Assert.Null(CalibrationCurvePoint.FromArrays(new[] { 10f, 100f }, new[] { 0.1f, 0.2f }));
        }

        [Fact]
        public void SplineIsMonotoneThroughRisingPointsAndLinearOtherwise()
        {
            var spline = DisplayFun.CreateAutoBrightnessSpline(Constants.DEFAULT_LUX_LEVELS, Constants.DEFAULT_BRIGHTNESS_VALUES);
            Assert.Equal(85 / 255f, spline.Interpolate(200), 4);
            float previous = 0;
            for (float lux = 0; lux < 12000; lux += 25)
            {
                float value = spline.Interpolate(lux);
                Assert.True(value >= previous && value <= 1f, $"{lux} lux gave {value}");
                previous = value;
            }

            var linear = Spline.CreateSpline(new[] { 0f, 10f, 20f }, new[] { 0f, 1f, 0f });
            Assert.Equal(0.5f, linear.Interpolate(15), 4);
            Assert.Null(DisplayFun.CreateAutoBrightnessSpline(new[] { 100f, 10f }, new[] { 0.1f, 0.2f, 0.3f }));
        }

        [Fact]
        public void AdjustmentBrightensOrDarkensTheCurve()
        {
            var interpolator = new SplineBrigtnessInterpolator(Spline.CreateSpline(new[] { 0f, 1000f }, new[] { 0.1f, 0.9f }));

            float plain = interpolator.CalculateValue(500, 0);
            Assert.Equal(0.5f, plain, 3);
            Assert.Equal((float)Math.Pow(0.5, 1 / 3.0), interpolator.CalculateValue(500, 1), 3);
            Assert.True(interpolator.CalculateValue(500, -0.5f) < plain);
            Assert.Equal(-0.5f, interpolator.LastOrNeutralAdjustment);
        }

        [Fact]
        public void HysteresisThresholdsAreTenPercentUpAndTwentyDown()
        {
            var levels = new HysteresisLevels();

            Assert.Equal(110f, levels.getBrighteningThreshold(100), 3);
            Assert.Equal(80f, levels.getDarkeningThreshold(100), 3);
            Assert.Throws<ArgumentException>(() => new HysteresisLevels(new[] { 100 }, new[] { 200 }, new[] { 10 }));
        }
    }
}
