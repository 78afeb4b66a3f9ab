/*
 * Clamps a value into low..high; e.g. 12 with 0..10 gives 10.
 */
namespace EyeSaviorCommon.Util
{
    public static class MathUtils
    {
        public static float constrain(float amount, float low, float high)
        {
            return amount < low ? low : (amount > high ? high : amount);
        }
    }
}
