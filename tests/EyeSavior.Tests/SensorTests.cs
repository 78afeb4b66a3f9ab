using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using EyeSaviorCommon;
using EyeSaviorCommon.Display;
using EyeSaviorCommon.Hardware;
using EyeSaviorCommon.Monitor;
using EyeSaviorCommon.Wcf;
using EyeSaviorServiceCommon.Wcf;
using Xunit;

namespace EyeSavior.Tests
{
    /// <summary>
    /// The light sensor path end to end, with the serial device stand-in on a pty; the test
    /// host runs with the pty shim preloaded (build.sh).
    /// </summary>
    [Collection("service")]
    public class SensorTests : IDisposable
    {
        private static readonly string StartDevice = Path.GetFullPath(Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "sensor", "start-device.sh"));

        private readonly string _port = Path.Combine(Path.GetTempPath(), "eyesavior-test-sensor-" + Guid.NewGuid().ToString("N"));
        private readonly string _luxFile = Path.GetTempFileName();
        private Process _device;
        private readonly EyeSaviorServiceImpl _service = new EyeSaviorServiceImpl();
        private readonly MonitorService _monitors = ServiceFixture.Resolve<MonitorService>();

        public SensorTests()
        {
            ServiceFixture.ManualWithoutSelection(_service);
            SetLux(250);
            _device = Process.Start(new ProcessStartInfo(StartDevice, _port + " " + _luxFile) { UseShellExecute = false });
            Assert.True(ServiceFixture.WaitFor(() => File.Exists(_port)));
        }

        public void Dispose()
        {
            StopDevice();
            ServiceFixture.WaitFor(() => !_service.IsSensorOnline() && _service.GetCurrentValues().CurrentIlluminance == null);
            _service.SetConfiguredSerialPort(null, "test");
            File.Delete(_luxFile);
            File.Delete(_port);
        }

        private void SetLux(float lux) => File.WriteAllText(_luxFile, lux.ToString(System.Globalization.CultureInfo.InvariantCulture));

        private void StopDevice()
        {
            if (!_device.HasExited)
            {
                Process.Start("pkill", "-f " + _luxFile).WaitForExit();
                _device.WaitForExit();
            }
        }

        private void ConnectSensor()
        {
            _service.SetConfiguredSerialPort(new SerialPortInfo { PortName = _port }, "test");
            Assert.True(ServiceFixture.WaitFor(() => _service.IsSensorOnline() && _service.GetCurrentValues().CurrentIlluminance != null, 30000));
        }

        private uint Brightness() => _monitors.GetBrightnessDataForPhysicalMonitor(_monitors.AllPhysicalMonitors[0].HPhysicalMonitor).CurrentBrightness;

        public static uint CurveBrightness(EyeSaviorServiceImpl service, float lux) =>
            (uint)Math.Round(100 * service.CalculateBrightnessCollection(service.GetCalibrationCurve(), new[] { lux }).AdjustedArray[1]);

        private void Auto(float adjustment) => _service.RequestPowerState(
            new DisplayPowerRequest { UseAutoBrightness = true, ScreenBrightness = -1, ScreenAutoBrightnessAdjustment = adjustment }, "test");

        /// <summary>
        /// The monitor has come to rest within rounding of the expected value.
        /// </summary>
        private bool MonitorNear(uint expected) => ServiceFixture.WaitFor(() =>
        {
            uint before = Brightness();
            System.Threading.Thread.Sleep(700);
            return before == Brightness() && Math.Abs((int)before - (int)expected) <= 1;
        }, 30000);

        [Fact]
        public void ChoosingThePortConnectsTheSensorAndNullDisconnectsIt()
        {
            ConnectSensor();

            Assert.Equal(_port, _service.GetConfiguredSerialPort().PortName);
            Assert.Equal(250f, _service.GetCurrentValues().CurrentIlluminance);

            _service.SetConfiguredSerialPort(null, "test");
            Assert.True(ServiceFixture.WaitFor(() => !_service.IsSensorOnline() && _service.GetCurrentValues().CurrentIlluminance == null));
            Assert.Null(_service.GetConfiguredSerialPort());
        }

        [Fact]
        public void AutomaticBrightnessFollowsTheCurveForTheSensorsLux()
        {
            ConnectSensor();

            Auto(0);
            Assert.True(MonitorNear(CurveBrightness(_service, 250)), $"{Brightness()} for 250 lux");

            SetLux(2000);
            Assert.True(MonitorNear(CurveBrightness(_service, 2000)), $"{Brightness()} for 2000 lux");

            uint plain = Brightness();
            Auto(0.5f);
            Assert.True(ServiceFixture.WaitFor(() => Brightness() > plain + 1));
            var preview = _service.CalculateBrightnessCollection(_service.GetCalibrationCurve(), new[] { 2000f });
            Assert.False(preview.IsAdjustmentNeutral);
            Assert.True(preview.AdjustedArray[1] > preview.NonAdjustedArray[1]);

            // Resuming opens a new session with the sensor, which then reports the new lux.
            _service.SuspendProcessing(true, "test");
            SetLux(20);
            _service.SuspendProcessing(false, "test");
            Assert.True(ServiceFixture.WaitFor(() => _service.IsSensorOnline() && _service.GetCurrentValues().CurrentIlluminance == 20f, 30000));
            Assert.True(MonitorNear(CurveBrightness(_service, 20)), $"{Brightness()} for 20 lux after resuming");
        }

        /// <summary>
        /// The serial driver on its own skips a line that is not a reading and reads on.
        /// </summary>
        [Fact]
        public void TheSerialDriverSkipsALineThatIsNotAReading()
        {
            var events = new List<SensorDataReceivedEventArgs>();
            var driver = new SerialPortBasedDriver(new Sensor(_port, ServiceFixture.Resolve<ISensorManager>().SensorTypes[0]));
            driver.DataReceived += (s, e) => { lock (events) events.Add(e); };
            Func<float, bool> seen = lux => ServiceFixture.WaitFor(() => { lock (events) return events.Any(e => e.Values?.FirstOrDefault() == lux); });
            driver.Start();
            try
            {
                Assert.True(ServiceFixture.WaitFor(() => { lock (events) return events.Count > 0; }));
                driver.WriteData("start");
                Assert.True(seen(250));

                File.WriteAllText(_luxFile, "dark");
                System.Threading.Thread.Sleep(1500);
                SetLux(30);

                Assert.True(seen(30));
                lock (events) Assert.DoesNotContain(events, e => e.SensorConnectionState == SensorConnectionState.Disconnected);
            }
            finally
            {
                driver.Stop();
            }
        }

        [Fact]
        public void LosingTheSensorKeepsTheLastBrightness()
        {
            ConnectSensor();
            Auto(0);
            Assert.True(MonitorNear(CurveBrightness(_service, 250)));
            uint last = Brightness();

            StopDevice();

            Assert.True(ServiceFixture.WaitFor(() => !_service.IsSensorOnline() && _service.GetCurrentValues().CurrentIlluminance == null));
            Assert.False(ServiceFixture.WaitFor(() => Brightness() != last, 2000));
        }

        [Fact]
        public void AFreshStartRegistersTheSavedPortAndResumesAutomaticModeWithTheSavedCurve()
        {
            var defaults = _service.GetCalibrationCurve();
            _service.SetCalibrationCurve(CalibrationCurvePoint.FromArrays(new[] { 100f, 1000f }, new[] { 0.2f, 0.4f, 0.7f }), "test");
            ConnectSensor();
            Auto(0);
            uint expected = CurveBrightness(_service, 250);
            Assert.True(MonitorNear(expected));
            Assert.True(ServiceFixture.WaitFor(() => File.Exists(ServiceFixture.SettingsFile) && File.ReadAllText(ServiceFixture.SettingsFile).Contains(_port), 5000));

            // This service must let go of the port, so that the new one alone reads the device.
            var sensorManager = ServiceFixture.Resolve<ISensorManager>();
            sensorManager.GetSensors(SensorKind.LIGHT).ToList().ForEach(sensorManager.UnRegisterSensor);

            var output = new StringBuilder();
            using (var process = LauncherTests.Launch(LauncherTests.Token(DateTime.Now), output))
            {
                bool resumed = ServiceFixture.WaitFor(() => { lock (output) return output.ToString().Contains($"monitor 1 brightness {expected}\n"); }, 40000);
                process.Kill();
                lock (output) Assert.True(resumed, output.ToString());
            }
            _service.SetCalibrationCurve(defaults, "test");
        }
    }
}
