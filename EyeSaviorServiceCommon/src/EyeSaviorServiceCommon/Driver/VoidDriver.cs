/*
 * Sensor driver with no hardware behind it: Start and Stop do nothing, and the sampling rate
 * always reads 0 and ignores writes. Readings come in only through SetBrightness, which raises
 * DataReceived. Each new instance replaces the static Instance.
 */
using System;
using EyeSaviorCommon.Hardware;
using EyeSaviorCommon.Wcf;

namespace EyeSaviorServiceCommon.Driver
{
    public class VoidDriver : ISensorDriver
  {
    private static VoidDriver _instance;
        private Sensor _sensor;

        public static VoidDriver Instance
        {
            get => _instance;
            private set => _instance = value;
        }

        public int? SamplingRateMs
        {
            get => 0;
            set { }
        }

        public event EventHandler<SensorDataReceivedEventArgs> DataReceived;

        public VoidDriver(Sensor sensor)
    {
            _sensor = sensor;
            Instance = this;
    }

        public void Start()
        { }
        public void Stop()
        { }

        public void SetBrightness(float lux)
        {
            // With no subscribers the call does nothing, not even the disconnect report.
            if (DataReceived != null)
            {
                // A negative lux reports the sensor as disconnected with a one-element array
                // holding 0. For example, -1 gives {0} and Disconnected, while 120 gives {120} and
                // Connected.
                if (lux < 0)
                {
                    DataReceived?.Invoke(this, new SensorDataReceivedEventArgs(_sensor,null, new float[1], SensorConnectionState.Disconnected));
                    return;
                }
                DataReceived?.Invoke(this,  new SensorDataReceivedEventArgs(_sensor,null, new float[] {lux}, SensorConnectionState.Connected));
            }
        }
  }
}
