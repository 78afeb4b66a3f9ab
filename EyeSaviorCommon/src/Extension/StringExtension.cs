/*
 * FormatWith returns null for a null format string and otherwise applies string.Format. A
 * FormatException is not rethrown; the result is the unformatted string, a table text and the
 * exception message.
 */
using App.Resources;
using System;

namespace EyeSaviorCommon.Extension
{
    public static class StringExtension
    {
        /// <summary>
        /// 書式を適用した文字列を得る
        /// </summary>
        /// <param name="s"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string FormatWith(this string s, params object[] args)
        {
            if (s == null)
            {
                return null;
            }
            try
            {
                return string.Format(s, args);
            }
            catch (FormatException e)
            {
                return s + StringTable.GetText34() + e.Message;
            }
        }
    }
}
