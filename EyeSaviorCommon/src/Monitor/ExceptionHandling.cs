/*
 * Reads the last Win32 error code recorded for a platform call on this thread and pairs it with
 * the system's message text for that code.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace EyeSaviorCommon.Monitor
{
    public class ExceptionHandling
    {
        public static System.Tuple<int, string> LastError
        {
            get
            {
                int error = Marshal.GetLastWin32Error();
                return new System.Tuple<int, string>(
                    error,
                    new Win32Exception(error).Message
                );
            }
        }
    }
}
