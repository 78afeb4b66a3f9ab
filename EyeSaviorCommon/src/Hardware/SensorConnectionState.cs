namespace EyeSaviorCommon.Hardware {
    /// <summary>
    /// Connected / disconnected
    /// </summary>
    public enum SensorConnectionState {
        /// <summary>
        /// disconnected
        /// </summary>
        Disconnected = 0,

        /// <summary>
        /// connected
        /// </summary>
        Connected = 1
    }
}
