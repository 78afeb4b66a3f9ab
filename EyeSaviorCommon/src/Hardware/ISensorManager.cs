#region Using Directives

using System;

#endregion

namespace EyeSaviorCommon.Hardware {
    /// <summary>
    /// Keeps the registered sensors, the selected sensor per kind and the listeners fed by them;
    /// changes are raised through SensorManagerChanged.
    /// </summary>
    public interface ISensorManager {
        /// <summary>
        /// OnSensorManagerChanged event
        /// </summary>
        event EventHandler<SensorManagerChangedEventArgs> SensorManagerChanged;

        /// <summary>
        /// UnregisterListener listener method
        /// </summary>
        void UnregisterListener(SensorEventListener listener);

        /// <summary>
        /// RegisterListener listener method
        /// </summary>
        void RegisterListener(SensorEventListener listener, Sensor sensor, int samplingPeriodMs);

        /// <summary>
        /// GetSensor method
        /// </summary>
        Sensor GetSensor(long sensorId);

        /// <summary>
        /// GetSensor method
        /// </summary>
        Sensor GetSelectedSensor(SensorKind sensorKind);

        /// <summary>
        /// GetSensor method
        /// </summary>
        Sensor[] GetSensors(SensorKind sensorKind);

        /// <summary>
        /// SelectSensor by id
        /// </summary>
        void SetSelectedSensor(Sensor sensor);

        /// <summary>
        /// Gets the sensor types
        /// </summary>
        SensorType[] SensorTypes { get; }

        /// <summary>
        /// Register new sensor, put its into the list, call event OnSensorManagerChanged
        /// </summary>
        void RegisterSensor(Sensor newSensor, Boolean selected = false);

        /// <summary>
        /// UnRegister a sensor.
        /// </summary>
        void UnRegisterSensor(Sensor sensor);
    }

    /// <summary>
    /// Only light sensors exist; the value 0 is used as the sensor kind key.
    /// </summary>
    public enum SensorKind {
        LIGHT = 0
    }
}
