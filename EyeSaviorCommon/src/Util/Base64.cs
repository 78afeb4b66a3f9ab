using System;
using System.Text;

namespace EyeSaviorCommon.Util
{
    public static class Base64
    {
        /// <summary>
        /// Decodes Base64 text into a string of the given encoding; false when it is not Base64.
        /// </summary>
        public static bool TryParseBase64(Encoding encoding, string base64, out string text)
        {
            try
            {
                text = encoding.GetString(Convert.FromBase64String(base64));
                return true;
            }
            catch (FormatException)
            {
                text = null;
                return false;
            }
        }
    }
}
