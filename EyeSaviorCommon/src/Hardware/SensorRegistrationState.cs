namespace EyeSaviorCommon.Hardware {
    /// <summary>
    /// Registered / notRegistered
    /// </summary>
    public enum SensorRegistrationState {
        /// <summary>
        /// notRegistered
        /// </summary>
        Unregistered = 0,

        /// <summary>
        /// registered
        /// </summary>
        Registered = 1
    }
}
