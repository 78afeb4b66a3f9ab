using System;

namespace EyeSaviorCommon.Extension
{
    public static class DateTimeExtension
    {
        /// <summary>
        /// ms単位のtickを得る(単純に10^4で割る)
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long GetTicksMs(this DateTime dateTime)
        {
            // Ticks are 100 ns, so dividing by 10,000 gives whole milliseconds; 25,000 ticks gives
            // 2.
            return dateTime.Ticks / TimeSpan.TicksPerMillisecond;
        }
        /// <summary>
        /// nanosec単位のtickを得る
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long GetTicksNano(this DateTime dateTime)
        {
            // Counted from 1970, since nanoseconds from year 1 overflow a long; callers only take
            // differences.
            return (dateTime.Ticks - new DateTime(1970, 1, 1).Ticks) * 100;
        }
    }
}
