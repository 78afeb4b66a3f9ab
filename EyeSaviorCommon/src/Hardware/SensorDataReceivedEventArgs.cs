using System;

namespace EyeSaviorCommon.Hardware
{
    /// <summary>
    /// One line from a sensor as named values, or a change of its connection state; names and
    /// values are null for connection events.
    /// </summary>
    public class SensorDataReceivedEventArgs : EventArgs
    {
        public Sensor Sensor { get; private set; }

        public string[] ValueNames { get; private set; }

        public float[] Values { get; private set; }

        public SensorConnectionState SensorConnectionState { get; private set; }

        public SensorDataReceivedEventArgs(Sensor sensor, string[] valueNames, float[] values, SensorConnectionState sensorConnectionState)
        {
            Sensor = sensor;
            ValueNames = valueNames;
            Values = values;
            SensorConnectionState = sensorConnectionState;
        }
    }
}
