/*
 * Maps ambient lux to a brightness from 0 to 1 along a logarithmic curve through two
 * lux/brightness points, and reshapes that curve when a positive adjustment arrives. Init fits
 * brightness = slope * log10(factor * lux) through both points, or a constant when their
 * brightness values match. CalculateValue evaluates the curve. Given an adjustment above 0, it
 * moves the nearer point to the current lux and that brightness, nudges the other point, refits,
 * and keeps the points at least MIN_LUX_DIFFERENCE apart.
 */
using System;
using System.Threading;
using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Os;

namespace EyeSaviorCommon.Display
{
    public class TwoPointBrightnessInterpolator : IBrightnessInterpolator
    {
        public const float MIN_LUX_DIFFERENCE = 100f;

        private float mSlope;
        private float mEffectiveLuxFactor;
        /// <summary>
        /// -1 means the curve is used. A value of 0 or more is returned for every lux.
        /// </summary>
        private float mFixedBrightness;

        private SemaphoreSlim semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Ordered by lux at construction, with index 0 the lower. These are the caller's own
        /// objects, so changes made in CalculateValue also show in them.
        /// </summary>
        private LuxBrightness[] points = new LuxBrightness[2];

        public class LuxBrightness
        {
            private float lux;
            private float brightness;

            public float Lux
            {
                get
                {
                    return this.lux;
                }

                set
                {
                    this.lux = value;
                }
            }

            public float Brightness
            {
                get
                {
                    return brightness;
                }

                set
                {
                    brightness = value;
                }
            }
        }

        /// <summary>
        /// When true, an adjustment always moves point 0 and the minimum lux gap is not enforced.
        /// </summary>
        private bool _fixedBright;
        public bool FixedBright {
            get => _fixedBright;
            set => _fixedBright = value;
        }

        public TwoPointBrightnessInterpolator(
            LuxBrightness p1, LuxBrightness p2, bool fixedBright = false)
        {
            // Equal lux puts p2 first.
            if (p1.Lux < p2.Lux)
            {
                points[0] = p1;
                points[1] = p2;
            }
            else
            {
                points[0] = p2;
                points[1] = p1;
            }
            FixedBright = fixedBright;
            Init();
        }

        private void Init()
        {
            float xa = points[0].Lux;
            float ya = points[0].Brightness;
            float xb = points[1].Lux;
            float yb = points[1].Brightness;
            if (ya.NearlyEqual(yb))
            {
                mFixedBrightness = ya;
            }
            else
            {
                mFixedBrightness = -1f;
                // Example: the points (10, 0.2) and (1000, 0.6) give slope -0.4 / log10(0.01) =
                // 0.2 and factor 10^((0.6·1 − 0.2·3) / −0.4) = 1, so lux 100 maps to 0.2 · 2 =
                // 0.4.
                mSlope = Convert.ToSingle((ya - yb) / Math.Log10(xa / xb));
                mEffectiveLuxFactor = Convert.ToSingle(Math.Pow(10.0, (yb * Math.Log10(xa) - ya * Math.Log10(xb)) / (ya - yb)));
            }
        }

        public float CalculateValue(float ambientLux, float screenAutoBrightnessAdjustment)
        {
            using (new SemaphoreSlimWrapper(this.semaphore))
            {
                float brightness;
                if (mFixedBrightness >= 0f)
                {
                    brightness = mFixedBrightness;
                } else
                {
                    brightness = Convert.ToSingle(mSlope * Math.Log10(mEffectiveLuxFactor * ambientLux));
                }

                // A positive adjustment is taken as the brightness wanted at this lux. A value of
                // 0 or below, such as the -1 in the calls further down, only evaluates the curve.
                if (screenAutoBrightnessAdjustment > 0f &&
                    !brightness.NearlyEqual(screenAutoBrightnessAdjustment))
                {
                    int nearestIndex = 0;
                    if (FixedBright ||
                        Math.Abs(ambientLux - points[0].Lux) < Math.Abs(ambientLux - points[1].Lux))
                    {
                        points[0].Lux = ambientLux;
                        points[0].Brightness = screenAutoBrightnessAdjustment;
                        // Keeps the higher-lux point from staying below the new point. Example:
                        // the curve gives 0.4 here and the adjustment is 0.7, so a point 1 at 0.6
                        // becomes min(1, 0.6 + 0.3) = 0.9.
                        if (points[1].Brightness < points[0].Brightness)
                        {
                            points[1].Brightness = Math.Min(
                                1.0f, points[1].Brightness + Math.Abs(brightness - screenAutoBrightnessAdjustment));
                        }
                    }
                    else
                    {
                        points[1].Lux = ambientLux;
                        points[1].Brightness = screenAutoBrightnessAdjustment;
                        // Mirror of the branch above: the lower-lux point is lowered by the same
                        // gap, down to 0.
                        if (points[1].Brightness < points[0].Brightness)
                        {
                            points[0].Brightness = Math.Max(
                                0.0f,
                                points[0].Brightness - Math.Abs(brightness - screenAutoBrightnessAdjustment));
                        }
                        nearestIndex = 1;
                    }
                    // Refit before the gap check, so the brightness given to a moved point below
                    // comes from a curve that already passes through the adjusted point.
                    Init();
                    if (!FixedBright && Math.Abs(points[0].Lux - points[1].Lux) < MIN_LUX_DIFFERENCE)
                    {
                        if (nearestIndex == 0)
                        {
                            // Point 1 moves MIN_LUX_DIFFERENCE further up and takes the refit
                            // curve's brightness there, clamped to 0..1.
                            float newLux = points[1].Lux + MIN_LUX_DIFFERENCE;
                            float newBrightness = Math.Max(
                                                      0.0f, Math.Min(1.0f, CalculateValue(newLux, -1f)));
                            points[1].Lux = newLux;
                            points[1].Brightness = newBrightness;
                        }
                        else
                        {
                            // Point 0 moves down by the same amount but not below 1 lux. At 1 lux
                            // or less it stays where it is.
                            float newLux = Math.Max(1.0f, points[0].Lux - MIN_LUX_DIFFERENCE);
                            float newBrightness = Math.Max(
                                0.0f, Math.Min(1.0f, CalculateValue(newLux, -1f)));
                            if (newLux < points[0].Lux)
                            {
                                points[0].Lux = newLux;
                                points[0].Brightness = newBrightness;
                            }
                        }
                    }
                    // The caller gets the requested brightness itself, not the refit curve's
                    // value.
                    brightness = screenAutoBrightnessAdjustment;
                }
                return Math.Max(0f, Math.Min(1f, brightness));
            }
        }
   
        /// <summary>
        /// -1 is not above 0, so passing it back as an adjustment leaves the points unchanged.
        /// </summary>
        public float LastOrNeutralAdjustment => -1f;
    }
}
