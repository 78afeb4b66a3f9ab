/*
 * Turns ambient light into a brightness by reading the spline at the lux value and then bending
 * the result with a gamma set by the adjustment. It also keeps the last adjustment it was given.
 */
using System;
using EyeSaviorCommon.Util;

namespace EyeSaviorCommon.Display
{
    public class SplineBrigtnessInterpolator : IBrightnessInterpolator
    {
        /// <summary>
        /// Base of the gamma. An adjustment of 0.5 gives gamma 3^-0.5 ≈ 0.577, which turns a spline
        /// value of 0.25 into about 0.45.
        /// </summary>
        private float adjustmentBase = 3f;

        private Spline mSpline;

        public SplineBrigtnessInterpolator(Spline screenAutoBrightnessSpline)
        {
            mSpline = screenAutoBrightnessSpline;
        }

        private float? mLastAdjustment;
        /// <summary>
        /// Reads as 0 until CalculateValue has run once.
        /// </summary>
        public float LastOrNeutralAdjustment => mLastAdjustment.GetValueOrDefault();

        public float CalculateValue(float ambientLux, float screenAutoBrightnessAdjustment)
        {
            mLastAdjustment = screenAutoBrightnessAdjustment;
            // The adjustment is clamped to the range -1 to 1 and used as an exponent: +1 gives
            // value^(1/3), which brightens spline values below 1, and -1 gives value^3.
            float value = mSpline.Interpolate(ambientLux);
            float gamma = 1.0f;
            if (screenAutoBrightnessAdjustment != 0)
            {
                float brighterFactor = Convert.ToSingle(Math.Pow(adjustmentBase, Math.Min(1.0f, Math.Max(-1.0f, -screenAutoBrightnessAdjustment))));
                gamma *= brighterFactor;
            }
            if (gamma != 1.0f)
            {
                value = Convert.ToSingle(Math.Pow(value, gamma));
            }
            return value;
        }
    }
}
