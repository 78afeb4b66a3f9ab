using System;
using System.Collections.Generic;
using EyeSaviorCommon.Hardware;
using Xunit;

namespace EyeSavior.Tests
{
    public class SensorManagerTests
    {
        private class RecordingDriver : ISensorDriver
        {
            public event EventHandler<SensorDataReceivedEventArgs> DataReceived;
            public int? SamplingRateMs { get; set; }
            public bool Running;
            public void Start() => Running = true;
            public void Stop() => Running = false;
            public void Send(Sensor sensor, float lux) =>
                DataReceived?.Invoke(this, new SensorDataReceivedEventArgs(sensor, new[] { "lux" }, new[] { lux }, SensorConnectionState.Connected));
        }

        private class Factory : SensorDriversFactory
        {
            public readonly List<RecordingDriver> Drivers = new List<RecordingDriver>();
            public override ISensorDriver CreateSensorDriverInstance(Sensor sensor)
            {
                var driver = new RecordingDriver();
                Drivers.Add(driver);
                return driver;
            }
        }

        private class Types : SensorTypesDatabase
        {
            public override List<SensorType> GetAllSensorTypes() => new List<SensorType> { new SensorType(1, SensorKind.LIGHT, "light") };
        }

        private class Listener : SensorEventListener
        {
            public readonly List<float> Values = new List<float>();
            public void OnSensorChanged(SensorEvent sensorEvent) => Values.Add(sensorEvent.Values[0]);
        }

        [Fact]
        public void RegisteredSensorIsSelectedAndItsDriverFeedsListenersAtTheSmallestPeriod()
        {
            var factory = new Factory();
            var manager = new SensorManager(new Types(), factory);
            var sensor = new Sensor("port", manager.SensorTypes[0]);
            manager.RegisterSensor(sensor, true);
            Assert.Same(sensor, manager.GetSelectedSensor(SensorKind.LIGHT));

            var first = new Listener();
            var second = new Listener();
            manager.RegisterListener(first, sensor, 500);
            manager.RegisterListener(first, sensor, 500);
            manager.RegisterListener(second, sensor, 200);
            manager.RegisterListener(second, sensor, 1000);
            var driver = Assert.Single(factory.Drivers);
            Assert.True(driver.Running);
            Assert.Equal(200, driver.SamplingRateMs);

            driver.Send(sensor, 42);
            Assert.Equal(new[] { 42f }, first.Values);
            Assert.Equal(new[] { 42f }, second.Values);

            manager.UnregisterListener(first);
            Assert.True(driver.Running);
            manager.UnregisterListener(second);
            Assert.False(driver.Running);
        }

        [Fact]
        public void UnregisteringClearsTheSelectionAndUnknownSensorsCannotBeSelected()
        {
            var manager = new SensorManager(new Types(), new Factory());
            var sensor = new Sensor("port", manager.SensorTypes[0]);
            manager.RegisterSensor(sensor, true);

            manager.UnRegisterSensor(sensor);

            Assert.Null(manager.GetSelectedSensor(SensorKind.LIGHT));
            Assert.Empty(manager.GetSensors(SensorKind.LIGHT));
            Assert.Throws<ArgumentException>(() => manager.SetSelectedSensor(sensor));
            Assert.Throws<ArgumentException>(() => manager.RegisterListener(new Listener(), null, 500));
        }
    }
}
