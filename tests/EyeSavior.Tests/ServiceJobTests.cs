/*
 * These tests call the service operations on a fresh EyeSaviorServiceImpl against the shared
 * in-process start; the "service" collection makes them run one after another. Before each test
 * the constructor calls ServiceFixture.ManualWithoutSelection. Helpers request manual brightness
 * through RequestPowerState and read each simulated monitor back through MonitorService.
 * ServiceFixture.WaitFor polls until both monitors reach the expected values. The service state is
 * shared between tests, so tests that change curves or suspend processing put it back before they
 * finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EyeSaviorCommon;
using EyeSaviorCommon.Display;
using EyeSaviorCommon.Monitor;
using EyeSaviorCommon.Wcf;
using EyeSaviorServiceCommon.Service;
using EyeSaviorServiceCommon.Wcf;
using Prism.Events;
using Xunit;

namespace EyeSavior.Tests
{
    /// <summary>
    /// Each IEyeSaviorService operation, called on the service as WCF would construct it, after
    /// the in-process start; monitor values are read back from the monitor stand-in.
    /// </summary>
    [Collection("service")]
    public class ServiceJobTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own service
        /// object over the same started service.
        /// </summary>
        private readonly EyeSaviorServiceImpl _service = new EyeSaviorServiceImpl();
        private readonly MonitorService _monitors = ServiceFixture.Resolve<MonitorService>();

        public ServiceJobTests()
        {
            // Tests that first wait for 50/50 without setting anything rely on the state this call
            // leaves.
            ServiceFixture.ManualWithoutSelection(_service);
        }

        /// <summary>
        /// Brightness is a fraction; on the simulated monitors 0.3 shows up as 30.
        /// </summary>
        private void SetManual(float brightness) =>
            _service.RequestPowerState(new DisplayPowerRequest { UseAutoBrightness = false, ScreenBrightness = brightness }, "test");

        /// <summary>
        /// Index 0 or 1 into AllPhysicalMonitors, so this needs both simulated monitors to be
        /// present.
        /// </summary>
        private uint Brightness(int monitor) =>
            _monitors.GetBrightnessDataForPhysicalMonitor(_monitors.AllPhysicalMonitors[monitor].HPhysicalMonitor).CurrentBrightness;

        /// <summary>
        /// Returns false on timeout instead of throwing, which is why callers wrap it in
        /// Assert.True.
        /// </summary>
        private bool MonitorsReach(uint first, uint second) => ServiceFixture.WaitFor(() => Brightness(0) == first && Brightness(1) == second);

        [Fact]
        public void HelloAnswers()
        {
            Assert.StartsWith("Hello", _service.Hello());
        }

        [Fact]
        public void MonitorsAreListedAndRescanned()
        {
            // Rescanning first means the list below is built from a fresh scan.
            _service.ScanMonitors("test");

            var monitors = _service.GetMonitors();
            // Assert.Equal compares sequences, so the order of the monitors matters as well as
            // their names.
            Assert.Equal(new[] { "Simulated Monitor 1", "Simulated Monitor 2" }, monitors.Select(m => m.Description));
            Assert.All(monitors, m => Assert.True(m.SupportsBrightness && !m.MonitorDisconnected));
        }

        [Fact]
        public void ManualBrightnessRampsEveryMonitor()
        {
            SetManual(0.3f);
            Assert.True(MonitorsReach(30, 30));
            // The last argument is decimal precision, which absorbs float rounding.
            Assert.Equal(0.3f, _service.GetCurrentValues().CurrentMonitorBrightness.Value, 2);
            Assert.Equal(0.3f, ServiceFixture.Resolve<EyeSaviorCommon.Server.IDisplayPowerState>().ScreenBrightness, 2);
            Assert.Equal(0.3f, _service.GetManualBrightness(), 2);
            Assert.False(_service.GetUseAutoBrightness());

            SetManual(0.7f);
            Assert.True(MonitorsReach(70, 70));
        }

        [Fact]
        public void OnlySelectedMonitorsAreDrivenWithTheirMultiplier()
        {
            Assert.True(MonitorsReach(50, 50));
            var second = _service.GetMonitors()[1];
            // Only the second monitor is selected, with multiplier 1.2.
            var selection = new List<MonitorRecord> { new MonitorRecord { VirtualMonitorIndex = second.VirtualMonitorIndex, Description = second.Description, Multiplier = 1.2 } };

            _service.SetSelectedMonitors(selection, "test");
            SetManual(0.4f);

            // The unselected first monitor keeps 50; the second gets 0.4 × 1.2 = 0.48, i.e. 48.
            Assert.True(MonitorsReach(50, 48));
            Assert.Equal(1.2, Assert.Single(_service.GetSelectedMonitors()).Multiplier);
        }

        [Fact]
        public void AutomaticModeSettingsAreStored()
        {
            // In automatic mode the test checks only that the flag and the adjustment are stored.
            _service.RequestPowerState(new DisplayPowerRequest { UseAutoBrightness = true, ScreenBrightness = -1, ScreenAutoBrightnessAdjustment = 0.4f }, "test");

            Assert.True(_service.GetUseAutoBrightness());
            Assert.Equal(0.4f, _service.GetAutoBrightnessAdjustment());
        }

        [Fact]
        public void BrightnessCurveIsStoredSortedAndDrivesTheController()
        {
            // Storing the defaults first keeps curves left by earlier tests out of the first
            // comparison.
            var defaults = CalibrationCurvePoint.FromArrays(Constants.DEFAULT_LUX_LEVELS, Constants.DEFAULT_BRIGHTNESS_VALUES);
            _service.SetCalibrationCurve(defaults, "test");
            Assert.Equal(defaults.Select(p => p.Y), _service.GetCalibrationCurve().Select(p => p.Y));

            // The points are given out of order, X 1000 before X 0.
            var curve = new[] { new CalibrationCurvePoint { X = 1000, Y = 0.9f }, new CalibrationCurvePoint { X = 0, Y = 0.1f } };
            _service.SetCalibrationCurve(curve, "test");

            Assert.Equal(new[] { 0f, 1000f }, _service.GetCalibrationCurve().Select(p => p.X));
            var interpolator = ServiceFixture.Resolve<DisplayPowerController>().ConstructInterpolator();
            // Lux 500 lies halfway between (0, 0.1) and (1000, 0.9), so the curve gives 0.5.
            Assert.Equal(0.5f, interpolator.CalculateValue(500, 0), 3);
            // Restores the defaults so later tests on the shared service see the usual curve.
            _service.SetCalibrationCurve(defaults, "test");
        }

        [Fact]
        public void TemperatureCurveHasItsOwnDefaultAndIsStoredSorted()
        {
            var curve = _service.GetTemperatureCalibrationCurve();
            // With no temperature curve stored yet, the Y values equal the temperature defaults,
            // not the brightness ones.
            Assert.Equal(Constants.TEMP_DEFAULT_TEMPERATURE_VALUES, curve.Select(p => p.Y));

            _service.SetTemperatureCalibrationCurve(new[] { new CalibrationCurvePoint { X = 100, Y = 5000 }, new CalibrationCurvePoint { X = 0, Y = 3000 } }, "test");

            // Stored sorted by X, so the X 0 point (3000) comes before the X 100 point (5000).
            Assert.Equal(new[] { 3000f, 5000f }, _service.GetTemperatureCalibrationCurve().Select(p => p.Y));
        }

        [Fact]
        public void CurvePreviewsFollowTheGivenCurve()
        {
            // One lux level with two values; the preview below is expected to return four entries
            // for three lux inputs.
            var curve = CalibrationCurvePoint.FromArrays(new[] { 1000f }, new[] { 0.1f, 0.9f });
            var lux = new[] { 0f, 500f, 1000f };

            var brightness = _service.CalculateBrightnessCollection(curve, lux);
            // Rounding to three places absorbs float error before the exact comparison.
            Assert.Equal(new[] { 0.1f, 0.1f, 0.5f, 0.9f }, brightness.AdjustedArray.Select(v => (float)Math.Round(v, 3)));

            var values = _service.CalculateValuesCollection(CalibrationCurvePoint.FromArrays(new[] { 1000f }, new[] { 2700f, 6500f }), lux);
            // 4600 is the midpoint of 2700 and 6500 at lux 500.
            Assert.Equal(new[] { 2700f, 2700f, 4600f, 6500f }, values.AdjustedArray.Select(v => (float)Math.Round(v)));
            Assert.True(values.IsAdjustmentNeutral);
        }

        [Fact]
        public void SuspendStopsMonitorWritesUntilResumed()
        {
            Assert.True(MonitorsReach(50, 50));
            // The finally block resumes processing even when an assertion fails, so later tests
            // never run against a suspended service.
            _service.SuspendProcessing(true, "test");
            try
            {
                Assert.True(_service.IsSuspended());
                // While suspended, a power request throws instead of being queued.
                Assert.Throws<InvalidOperationException>(() => SetManual(0.8f));
                // This wait is expected to time out: monitor 0 must stay at 50 for the whole 1500
                // ms.
                Assert.False(ServiceFixture.WaitFor(() => Brightness(0) != 50, 1500));
            }
            finally
            {
                _service.SuspendProcessing(false, "test");
            }
            Assert.False(_service.IsSuspended());
            // After resuming, the same request is accepted and ramps both monitors.
            SetManual(0.8f);
            Assert.True(MonitorsReach(80, 80));
        }

        [Fact]
        public void CurrentValuesWithoutSensorHaveNoLux()
        {
            Assert.True(MonitorsReach(50, 50));
            var values = _service.GetCurrentValues();

            // Without a sensor, illuminance is null while monitor brightness is still reported.
            Assert.Null(values.CurrentIlluminance);
            Assert.Equal(0.5f, values.CurrentMonitorBrightness.Value, 2);
            Assert.False(_service.IsSensorOnline());
        }

        [Fact]
        public async System.Threading.Tasks.Task DonationAddressIsFetchedFromTheAddressUrl()
        {
            // A temporary file stands as the address source, reached through a file URI.
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "first-address\n");
                DonCheck.AddressUrl = new Uri(file).AbsoluteUri;
                // Clearing the stored address makes the first read return null until the
                // background fetch finishes.
                ServiceFixture.Resolve<EyeSaviorCommon.Service.ISettingsService>().SetValue<Don.CryptoAddress>(EyeSaviorCommon.Service.ISettingsServiceConst.CryptoAddressKey, null);

                Assert.Null(_service.GetCryptoAddress());
                // The trailing newline written to the file is not part of the expected address.
                Assert.True(ServiceFixture.WaitFor(() => _service.GetCryptoAddress()?.Address == "first-address"));

                File.WriteAllText(file, "second-address");
                // Requests a fetch of the changed file.
                _service.LoadNewCryptoAddress();
                Assert.True(ServiceFixture.WaitFor(() => _service.GetCryptoAddress().Address == "second-address"));

                DonCheck.AddressUrl = new Uri(file + ".missing").AbsoluteUri;
                // Runs one check against a missing file and waits for it to finish.
                await DonCheck.DoCheck(new EyeSaviorServiceImpl.DonCheckExchange(_service));
                _service.LoadNewCryptoAddress();
                // After the failed fetch, the previously stored address is still returned.
                Assert.Equal("second-address", _service.GetCryptoAddress().Address);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SettingsAreSavedAndReadBackByAFreshStart()
        {
            SetManual(0.3f);
            Assert.True(MonitorsReach(30, 30));
            // Saving is asynchronous, so this polls for up to 5000 ms, reading the file through a
            // separate FileSettingsService with its own event aggregator.
            Assert.True(ServiceFixture.WaitFor(() => File.Exists(ServiceFixture.SettingsFile)
                && new FileSettingsService(new EventAggregator()).GetValue<float>(Constants.SCREEN_BRIGHTNESS) == 0.3f, 5000));

            var output = new System.Text.StringBuilder();
            // Starts a second process; the test reads its collected output only while holding the
            // lock on output.
            using (var process = LauncherTests.Launch(LauncherTests.Token(DateTime.Now), output))
            {
                // The output line for monitor 2 at 30 shows the saved 0.3 was read and applied by
                // the new start.
                bool applied = ServiceFixture.WaitFor(() => { lock (output) return output.ToString().Contains("monitor 2 brightness 30"); });
                // The process is killed before the assertion so it cannot outlive the test; the
                // captured output becomes the failure message.
                process.Kill();
                lock (output) Assert.True(applied, output.ToString());
            }
        }
    }
}
