/*
 * Carries one reading's values, or null, and the sensor's connection state.
 */
namespace EyeSaviorCommon.Hardware
{
    public class SensorEvent
    {
        public float[] Values { get; internal set; }

        public SensorConnectionState SensorConnectionState { get; internal set; }

    }
}
