/*
 * Service object for client connections that exposes serial ports, monitors, calibration curves,
 * brightness, suspension and the crypto address. The constructor obtains its collaborators through
 * Resolve calls and then registers itself. Most methods pass straight to EyeSaviorController,
 * DisplayPowerController, MonitorService or the settings service, and any clientId goes to the
 * controller unchanged. GetSerialPorts pairs the OS port names with captions from a management
 * query. The crypto-address methods combine stored settings with DonCheck through the nested
 * DonCheckExchange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Reflection;
using System.ServiceModel;
using log4net;
using EyeSaviorCommon.Display;
using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Monitor;
using EyeSaviorCommon.Service;
using EyeSaviorCommon.Wcf;
using Prism.Events;
using Unity;
using System.IO.Ports;
using System.Text.RegularExpressions;
using EyeSaviorCommon.Unity;
using Resources;

namespace EyeSaviorServiceCommon.Wcf
{
    /// <summary>
    /// One instance serves every client. Calls are not posted to a captured synchronization
    /// context, and faults sent to clients carry exception details.
    /// </summary>
    [ServiceBehavior(UseSynchronizationContext = false, IncludeExceptionDetailInFaults = true, InstanceContextMode = InstanceContextMode.Single)]
    public class EyeSaviorServiceImpl : IEyeSaviorService
    {
        private static readonly ILog LOGGER = LogManager.GetLogger(typeof(EyeSaviorServiceImpl));
        
        private MonitorService _monitorService;

        private ISettingsService _settingsService;

        private DisplayPowerController _displayPowerController;
        private IEventAggregator _eventAggregator;
        private EyeSaviorController _eyeSaviorController;

        public EyeSaviorServiceImpl()
        {
            _monitorService = Un.Instance.Resolve<MonitorService>();
            _settingsService = Un.Instance.Resolve<ISettingsService>();
            _displayPowerController = Un.Instance.Resolve<DisplayPowerController>();
            _eyeSaviorController = Un.Instance.Resolve<EyeSaviorController>();

            // Registered under both the interface and the concrete type.
            Un.Instance.RegisterInstance(this as IEyeSaviorService);
            Un.Instance.RegisterInstance(this);

            _eventAggregator = Un.Instance.Resolve<IEventAggregator>();
            LOGGER.Info("EyeSaviorServiceImpl");
        }

        public SerialPortInfo[] GetSerialPorts()
        {
            using (var searcher = new ManagementObjectSearcher(StringTable.GetText1()))
            {
                // The Select is lazy over the materialized list, so the captions are enumerated
                // again for each port looked up below.
                var ports = searcher.Get().Cast<ManagementBaseObject>().ToList().Select(m => m["Caption"].ToString());
                var systemPorts = SerialPort.GetPortNames();
                // The name must stand as a whole word, so COM1 does not match a caption for COM10.
                var joinedPorts = systemPorts.Select(c =>
                {
                    // Description stays null when no caption contains the port name.
                    return new SerialPortInfo
                    {
                        PortName = c,
                        Description = ports.FirstOrDefault(p=>Regex.IsMatch(p, @"\b" + Regex.Escape(c) + @"\b"))
                    };
                }).ToArray();
                return joinedPorts;
            }
        }


        public string Hello()
        {
            // Simple reachability call returning the service's local time.
            return $"Hello, time is: {DateTime.Now}";
        }

        /// <summary>
        /// Flattens every logical monitor into its physical monitors, in scan order.
        /// </summary>
        public MonitorInfo[] GetMonitors()
        {
            _monitorService.EnsureScannedMonitors();
            return _monitorService.Monitors.SelectMany(m => m.PhysicalMonitors.Select(p=> new MonitorInfo(p))).ToArray();
        }
        
        public SerialPortInfo GetConfiguredSerialPort()
        {
            return _eyeSaviorController.GetConfiguredSerialPort();
        }

        public void SetConfiguredSerialPort(SerialPortInfo serialPortInfo, string clientId)
        {
            _eyeSaviorController.SetConfiguredSerialPort(serialPortInfo, clientId);
        }

        public CalibrationCurvePoint[] GetCalibrationCurve()
        {
            return _eyeSaviorController.GetCalibrationCurve();
        }

        public void SetCalibrationCurve(CalibrationCurvePoint[] calibrationCurvePoints, string clientId)
        {
            _eyeSaviorController.SetCalibrationCurve(calibrationCurvePoints, clientId);
        }

        public CalibrationCurvePoint[] GetTemperatureCalibrationCurve()
        {
            return _eyeSaviorController.GetTemperatureCalibrationCurve();
        }

        public void SetTemperatureCalibrationCurve(CalibrationCurvePoint[] calibrationCurvePoints, string clientId)
        {
            _eyeSaviorController.SetTemperatureCalibrationCurve(calibrationCurvePoints, clientId);
        }

        public void RequestPowerState(DisplayPowerRequest displayPowerRequest, string clientId)
        {
            _eyeSaviorController.RequestPowerState(displayPowerRequest, clientId);
        }

        public float GetManualBrightness()
        {
            return _eyeSaviorController.GetManualBrightness();
        }

        public float GetAutoBrightnessAdjustment()
        {
            // A missing offset reads as 0.
            if (_settingsService.ContainsKey(ISettingsServiceConst.AutoBrightnessOffsetKey))
            {
                return _settingsService.GetValue<float>(ISettingsServiceConst.AutoBrightnessOffsetKey);
            }
            return 0f;
        }

        public bool GetUseAutoBrightness()
        {
            return _settingsService.GetValue<bool>(ISettingsServiceConst.UseAutoBrightnessKey);
        }

        public void RegisterClient(string clientServiceName)
        {
            _eyeSaviorController.RegisterClient(clientServiceName);
        }

        public bool IsSensorOnline()
        {
            return _eyeSaviorController.SensorOnline;
        }

        public void SetSelectedMonitors(List<MonitorRecord> monitorRecords, string clientId)
        {
            _eyeSaviorController.SetSelectedMonitors(monitorRecords, clientId);
        }

        public List<MonitorRecord> GetSelectedMonitors()
        {
            return _eyeSaviorController.GetSelectedMonitors();
        }

        public CurrentValues GetCurrentValues()
        {
            return _eyeSaviorController.GetCurrentValues();
        }

        public void SuspendProcessing(bool isSuspended, string clientId)
        {
            _eyeSaviorController.SuspendProcessing(isSuspended, clientId);
        }

        public bool IsSuspended()
        {
            return _eyeSaviorController.IsSuspended;
        }

        public ApproximatedValueArrays CalculateBrightnessCollection(CalibrationCurvePoint[] curvePoints, float[] luxArray)
        {
            return _displayPowerController.CalculateBrightnessCollection(curvePoints, luxArray);
        }
        public ApproximatedValueArrays CalculateValuesCollection(CalibrationCurvePoint[] curvePoints, float[] luxArray)
        {
            return _displayPowerController.CalculateValuesCollection(curvePoints, luxArray);
        }

        public void Quit()
        {
            // Only publishes true on ApplicationQuitEvent; the shutdown work belongs to its
            // subscribers.
            _eventAggregator.GetEvent<ApplicationQuitEvent>().Publish(true);
        }

        public Don.CryptoAddress GetCryptoAddress()
        {
            var cryptoAddress = GetCryptoAddressInternal();
            // When nothing is stored, a DonCheck run is started, and this call still returns null;
            // PostResult on the exchange is the path that stores an address and notifies clients.
            if (cryptoAddress == null)
            {
                DonCheck.DoCheck(new DonCheckExchange(this));
            }
            return cryptoAddress;
        }


        private Don.CryptoAddress GetCryptoAddressInternal()
        {
            return  _settingsService.GetValue<Don.CryptoAddress>(ISettingsServiceConst.CryptoAddressKey);
        }

        public void LoadNewCryptoAddress()
        {
            // Stores a fixed old timestamp under the address-time key before the check; this is
            // the value DonCheckExchange.CryptoAddressTime reads back.
            _settingsService.SetValue(ISettingsServiceConst.CryptoAddressTimeKey,new DateTime(1900,1,1));
            DonCheck.DoCheck(new DonCheckExchange(this));
        }

        public void ScanMonitors(string clientId)
        {
            _monitorService.MarkNotScanned();
            _monitorService.EnsureScannedMonitors(false);
            // Clients are notified only after the rescan call returns, so a client that reacts and
            // reads the monitors gets the rescanned list.
            _eyeSaviorController.NotifyClients(DataUpdatedEnum.SelectedMonitors);

        }

        /// <summary>
        /// Gives DonCheck read and write access to the enclosing service's two crypto settings and
        /// to client notification.
        /// </summary>
        public class DonCheckExchange : IDonCheckExchange
        {
            private EyeSaviorServiceImpl _eyeSaviorServiceImpl;

            public DonCheckExchange(EyeSaviorServiceImpl eyeSaviorServiceImpl)
            {
                _eyeSaviorServiceImpl = eyeSaviorServiceImpl;
            }


            public DateTime? CryptoAddressTime
            {
                // GetValue<DateTime> cannot return null, so the getter always yields a value; with
                // FileSettingsService, a missing key gives DateTime.MinValue.
                get => _eyeSaviorServiceImpl._settingsService.GetValue<DateTime>(ISettingsServiceConst.CryptoAddressTimeKey);
                set => _eyeSaviorServiceImpl._settingsService.SetValue(ISettingsServiceConst.CryptoAddressTimeKey, value);
            }

            public Don.CryptoAddress GetStoredAddress()
            {
                return _eyeSaviorServiceImpl._settingsService.GetValue<Don.CryptoAddress>(ISettingsServiceConst.CryptoAddressKey);
            }

            public void PostResult(Don.CryptoAddress cryptoAddress)
            {
                // Stored before notifying, so clients that react to CryptoAddress read the new
                // value.
                _eyeSaviorServiceImpl._settingsService.SetValue(ISettingsServiceConst.CryptoAddressKey, cryptoAddress);
                _eyeSaviorServiceImpl._eyeSaviorController.NotifyClients(DataUpdatedEnum.CryptoAddress);
            }
        }
    }
}
