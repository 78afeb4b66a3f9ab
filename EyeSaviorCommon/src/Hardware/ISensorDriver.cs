#region Using directives

using System;

#endregion

namespace EyeSaviorCommon.Hardware {
    /// <summary>
    /// Light sensor hardware driver interface
    /// </summary>
    public interface ISensorDriver {
        /// <summary>
        /// Start hardware device.
        /// </summary>
        void Start();

        /// <summary>
        /// Stop hardware device.
        /// </summary>
        void Stop();

        /// <summary>
        /// Received data event
        /// </summary>
        event EventHandler<SensorDataReceivedEventArgs> DataReceived;

        /// <summary>
        /// Sampling rate
        /// </summary>
        int? SamplingRateMs { get; set; }
    }
}
