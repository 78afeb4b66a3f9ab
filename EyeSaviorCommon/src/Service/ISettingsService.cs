namespace EyeSaviorCommon.Service {
    /// <summary>
    /// Key-value store for persisted settings; use ContainsKey before GetValue when a key may be
    /// absent.
    /// </summary>
    public interface ISettingsService {
        /// <summary>
        /// Get settings item value
        /// </summary>
        T GetValue<T>(string key);

        /// <summary>
        /// Set settings item value
        /// </summary>
        void SetValue<T>(string key, T value);

        /// <summary>
        /// Check if settings contains key
        /// </summary>
        bool ContainsKey(string key);

        /// <summary>
        /// Save MonitorBrightness control state (suspended or not suspended)
        /// </summary>
        void SetSuspended(bool isSusp);
    }
}
