/*
 * Builds the brightness spline used by the interpolators and clamps brightness values to the 0..1
 * range.
 */
using EyeSaviorCommon.Util;
using log4net;
using Resources=global::EyeSaviorCommon.Properties.Resources;

namespace EyeSaviorCommon.Display
{
    public static class DisplayFun
    {
        /// <summary>
        /// Brightness needs one more entry than the lux boundaries: brightness[0] sits at lux 0 and
        /// brightness[i] at lux[i - 1]. Example: lux {10, 100} and brightness {0.1, 0.4, 0.8} give
        /// knots (0, 0.1), (10, 0.4), (100, 0.8). Extra lux entries are ignored, and null or empty
        /// input returns null.
        /// </summary>
        public static Spline CreateAutoBrightnessSpline(float[] lux, float[] brightness, bool clamp = true)
        {
            if (lux == null || lux.Length == 0
                || brightness == null || brightness.Length == 0)
            {
                System.Diagnostics.Trace.TraceError(Resources.DisplayFun_CreateAutoBrightnessSpline_InvalidArguments);
                return null;
            }

            try
            {
                int bl = brightness.Length;
                float[] t = new float[bl];
                float[] v = new float[bl];

                v[0] = clamp ? ClampAbsoluteBrightness(brightness[0]) : brightness[0];
                for (int i = 1; i < bl; ++i)
                {
                    t[i] = lux[i - 1];
                    v[i] = clamp ? ClampAbsoluteBrightness(brightness[i]) : brightness[i];
                }

                // An ArgumentException from Spline.CreateSpline is logged and turned into null; a
                // lux array shorter than brightness.Length - 1 throws IndexOutOfRangeException,
                // which is not caught.
                return Spline.CreateSpline(t, v);
            }
            catch (System.ArgumentException ae)
            {
                System.Diagnostics.Trace.TraceError(
                   Resources.DisplayFun_CreateAutoBrightnessSpline_InvalidArguments
                    + ae.ToString()
                    );
                return null;
            }
        }


        /// <summary>
        /// Ensures that the Auto Brightness is within our bounds
        /// </summary>
        /// <param name="value">the value to clamp - should be between 0.0 and 1.0 inclusive</param>
        /// <returns>the brightness value</returns>
        public static float ClampAbsoluteBrightness(this float value)
        {

            // Example: 1.3 becomes 1 and -0.2 becomes 0.
            return MathUtils.constrain(value, 0, 1);
        }
    }

}
