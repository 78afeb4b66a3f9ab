/*
 * Float version of the double comparison: exact match, then absolute difference near zero, then
 * relative difference. Example: 100f and 100.01f give about 0.00005 against 0.0001, so true.
 */
using System;

namespace EyeSaviorCommon.Extension
{
    public static class FloatExtension
    {
        public static bool NearlyEqual(this float a, float b, float epsilon = 0.0001f)
        {
            float absA = Math.Abs(a);
            float absB = Math.Abs(b);
            float diff = Math.Abs(a - b);

            if (a == b)
            {
                return true;
            }
            else if (a == 0 || b == 0 || diff < float.Epsilon)
            {
                return diff < epsilon;
            }
            else
            {
                return diff / (absA + absB) < epsilon;
            }
        }
    }
}
