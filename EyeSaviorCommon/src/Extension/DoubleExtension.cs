/*
 * Compares two doubles for near-equality: exact match first; absolute difference when either is
 * zero or the difference is tiny; otherwise difference over the summed magnitudes. Example: 1.0
 * and 1.0001 give about 0.00005, so true.
 */
using System;

namespace EyeSaviorCommon.Extension
{
    public static class DoubleExtension
    {
        public static bool NearlyEqual(this double a, double b, double epsilon = 0.0001)
        {
            double absA = Math.Abs(a);
            double absB = Math.Abs(b);
            double diff = Math.Abs(a - b);

            if (a == b)
            {
                return true;
            }
            else if (a == 0 || b == 0 || diff < double.Epsilon)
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
