using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using EyeSaviorCommon.Serialization;
using EyeSaviorCommon.Wcf;
using Xunit;

namespace EyeSavior.Tests
{
    public class SerializationTests
    {
        [Fact]
        public void SettingsDictionaryKeepsItsValueTypes()
        {
            var settings = new Dictionary<string, object>
            {
                ["brightness"] = 0.3f,
                ["auto"] = true,
                ["time"] = new DateTime(2026, 1, 2, 3, 4, 5),
                ["curve"] = CalibrationCurvePoint.FromArrays(new[] { 10f }, new[] { 0.1f, 0.5f }),
                ["monitors"] = new List<MonitorRecord> { new MonitorRecord { VirtualMonitorIndex = 2, Description = "m", Multiplier = 1.2 } },
                ["port"] = new SerialPortInfo { PortName = "/dev/ttyS0" },
            };

            var back = settings.SerializeToString().DeserializeFromString<Dictionary<string, object>>();

            Assert.Equal(0.3f, Assert.IsType<float>(back["brightness"]));
            Assert.True(Assert.IsType<bool>(back["auto"]));
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), Assert.IsType<DateTime>(back["time"]));
            Assert.Equal(0.5f, Assert.IsType<CalibrationCurvePoint[]>(back["curve"])[1].Y);
            Assert.Equal(1.2, Assert.Single(Assert.IsType<List<MonitorRecord>>(back["monitors"])).Multiplier);
            Assert.Equal("/dev/ttyS0", Assert.IsType<SerialPortInfo>(back["port"]).PortName);
        }

        private static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void ServiceDataContractsRoundTrip()
        {
            Assert.Equal(0.5f, RoundTrip(CalibrationCurvePoint.FromArrays(new[] { 10f }, new[] { 0.1f, 0.5f }))[1].Y);
            Assert.Equal(new[] { 1f, 2f }, RoundTrip(new ApproximatedValueArrays { AdjustedArray = new[] { 1f, 2f } }).AdjustedArray);
            Assert.Equal(new MonitorInfo(1, "m", true, false), RoundTrip(new MonitorInfo(1, "m", true, false)));
            Assert.Equal(1.2, RoundTrip(new MonitorRecord { Multiplier = 1.2 }).Multiplier);
            Assert.Equal(250f, RoundTrip(new CurrentValues { CurrentIlluminance = 250 }).CurrentIlluminance);
            Assert.Equal("COM3", RoundTrip(new SerialPortInfo { PortName = "COM3" }).PortName);
            Assert.Equal("addr", RoundTrip(new Don.CryptoAddress { Address = "addr" }).Address);
        }
    }
}
