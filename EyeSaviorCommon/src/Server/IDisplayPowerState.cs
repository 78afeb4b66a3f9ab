namespace EyeSaviorCommon.Server {
    /// <summary>
    /// Current display output state that brightness strategies read and set.
    /// </summary>
    public interface IDisplayPowerState {
        /// <summary>
        /// Get the monitors online
        /// </summary>
        bool MonitorsOnline { get; }

        /// <summary>
        /// Get the screen brightness
        /// </summary>
        float ScreenBrightness { get; set; }
    }
}
