using System;

namespace EyeSaviorCommon.Util
{
    public static class DebugUtil
    {
        /// <summary>
        /// The current local time for trace lines, to the millisecond.
        /// </summary>
        public static string TimeStamp => DateTime.Now.ToString("HH:mm:ss.fff ");
    }
}
