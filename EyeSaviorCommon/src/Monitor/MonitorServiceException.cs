using System;

namespace EyeSaviorCommon.Monitor
{
    /// <summary>
    /// A failed monitor API call, with the Windows error code read right after it.
    /// </summary>
    public class MonitorServiceException : Exception
    {
        private const int ERROR_GRAPHICS_I2C_ERROR_TRANSMITTING_DATA = unchecked((int)0xC0262582);
        private const int ERROR_GRAPHICS_I2C_ERROR_RECEIVING_DATA = unchecked((int)0xC0262583);
        private const int ERROR_GRAPHICS_DDCCI_INVALID_DATA = unchecked((int)0xC0262585);

        public int ErrorCode { get; }

        /// <summary>
        /// The monitor did not take the data: it is switched off or unplugged.
        /// </summary>
        public bool IsTransmitFailure => ErrorCode == ERROR_GRAPHICS_I2C_ERROR_TRANSMITTING_DATA;

        /// <summary>
        /// The monitor is there but its answer was lost or garbled.
        /// </summary>
        public bool IsCommunicationFailureError =>
            ErrorCode == ERROR_GRAPHICS_I2C_ERROR_RECEIVING_DATA || ErrorCode == ERROR_GRAPHICS_DDCCI_INVALID_DATA;

        public MonitorServiceException(string operation, Tuple<int, string> lastError)
            : base($"{operation} failed: {lastError.Item2} ({lastError.Item1:X8})")
        {
            ErrorCode = lastError.Item1;
        }
    }
}
