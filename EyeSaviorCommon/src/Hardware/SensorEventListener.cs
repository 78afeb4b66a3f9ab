namespace EyeSaviorCommon.Hardware {
    /// <summary>
    /// SensorEventListener interface
    /// </summary>
    public interface SensorEventListener {
        /// <summary>
        /// Method to be called when sensor value is received
        /// </summary>
        void OnSensorChanged(SensorEvent sensorEvent);
    }
}
