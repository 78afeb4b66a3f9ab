/*
 * Links a light sensor, the display power controller, stored settings and connected client
 * processes. Sensor readings arrive through OnSensorChanged and brightness changes through the
 * event aggregator. Each updates a cached value and schedules a delayed message on the inner
 * handler, which later tells clients that the value changed, so a burst of changes produces one
 * notification. The configuration setters write to the settings service and push the change into
 * the display power controller or the sensor manager. They then notify every registered client
 * except the caller. Clients are named-pipe proxies held in one dictionary, guarded by a semaphore
 * that registration and background notification both take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using EyeSaviorCommon.Display;
using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Hardware;
using EyeSaviorCommon.Monitor;
using EyeSaviorCommon.Os;
using EyeSaviorCommon.Wcf;
using log4net;
using Microsoft.Win32;
using Prism.Events;
using static EyeSaviorCommon.Monitor.MonitorService;
using static Microsoft.Win32.SessionSwitchReason;



namespace EyeSaviorCommon.Service
{
    /// <summary>
    /// The sensor manager calls OnSensorChanged on this instance for each light sensor sample, as
    /// long as the listener is registered; SuspendProcessing and sensor unregistration remove it.
    /// </summary>
    public class EyeSaviorController : SensorEventListener
    {

        /// <summary>
        /// Sampling interval in milliseconds, used in every RegisterListener call: at construction,
        /// on sensor re-registration and on resume.
        /// </summary>
        private const int DefaultSensorSamplingMsDelay = 1000;
        private static readonly ILog Log = LogManager.GetLogger(typeof(EyeSaviorController));

        #region Fields
        private readonly IEventAggregator _eventAggregator;
        private readonly ISensorManager _sensorManager;
        private readonly MonitorService _monitorService;
        private readonly ISettingsService _settingsService;
        private readonly DisplayPowerController _displayPowerController;
        private readonly SensorTypesDatabase _sensorTypesDatabase;

        /// <summary>
        /// Last known monitor brightness, null until it is read from a monitor or received through
        /// BrightnessEvent; GetManualBrightness stores it after dividing out the monitor
        /// multiplier.
        /// </summary>
        private float? _physicalBrightness;
        /// <summary>
        /// Set once GetManualBrightness has read brightness from a monitor, and cleared on resume
        /// so the next read goes to hardware again instead of to the stored setting.
        /// </summary>
        private bool _manualBrightnessInitialized;
        /// <summary>
        /// Latest lux value; null when the sensor is disconnected, sent no values, or another
        /// sensor's registration changed while this one was online.
        /// </summary>
        private float? _currentIlluminance;
        /// <summary>
        /// Written from session-switch callbacks and client calls on different threads; volatile
        /// makes each write visible without a lock.
        /// </summary>
        private volatile bool _isSuspended;
        private bool _sensorOnline;
        /// <summary>
        /// Single-slot semaphore guarding _registeredClients; RegisterClient and each background
        /// notification pass hold it.
        /// </summary>
        private readonly SemaphoreSlim _clientsSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Client proxies keyed by the endpoint address string the client registered with;
        /// registering the same key again replaces its proxy.
        /// </summary>
        private readonly Dictionary<string, IEyeSaviorClientService> _registeredClients =
            new Dictionary<string, IEyeSaviorClientService>();
        /// <summary>
        /// Delays in ms before a lux or brightness notification fires; changes inside the window
        /// are absorbed by the message already scheduled.
        /// </summary>
        private const int DelayBeforeLuxEvent = 2000;
        private const int DelayBeforePhysicalBrighntessEvent = 100;
        private EyeSaviorMessageHandler _eyeSaviorMessageHandler;
        /// <summary>
        /// Suspended state captured at console disconnect, so that a reconnect resumes only if
        /// processing was running before the disconnect.
        /// </summary>
        private volatile bool prevIsSuspended;

        #endregion

    /// <summary>
    /// The listener is registered here only if a light sensor is already selected; otherwise
    /// OnSensorManagerChanged registers it once that sensor reports Registered. The true argument
    /// to Prism's Subscribe keeps strong references to the handlers.
    /// </summary>
    public EyeSaviorController(
            IEventAggregator eventAggregator,
            ISensorManager sensorManager,
            MonitorService monitorService,
            ISettingsService settingsService,
            DisplayPowerController displayPowerController,
            SensorTypesDatabase sensorTypesDatabase
            )
        {
            _eventAggregator = eventAggregator;
            _sensorManager = sensorManager;
            _monitorService = monitorService;
            _settingsService = settingsService;
            _displayPowerController = displayPowerController;
            _sensorTypesDatabase = sensorTypesDatabase;

            // Created before any listener registration, because OnSensorChanged uses it as soon as
            // samples arrive.
            _eyeSaviorMessageHandler = new EyeSaviorMessageHandler(this);

            sensorManager.SensorManagerChanged += OnSensorManagerChanged;
           
            var lightSensor = sensorManager.GetSelectedSensor(SensorKind.LIGHT);
            if (lightSensor != null)
            {
                sensorManager.RegisterListener(this, lightSensor, DefaultSensorSamplingMsDelay);
            }

            eventAggregator
                .GetEvent<BrightnessEvent>()
                .Subscribe(OnPhysicalBrightnessChanged, true);

            eventAggregator
                .GetEvent<NotificationEvent>()
                .Subscribe(eventKind => NotifyClients(eventKind, null), true);

            eventAggregator
                .GetEvent<MonitorOnlineStateEvent>()
                .Subscribe(OnMonitorsSelectionChanged, true);

            SystemEvents.SessionSwitch += OnSessionSwitch;

            Log.InfoFormat("Controller started.");


        }

        /// <summary>
        /// Example: if a client had suspended processing, disconnect stores true and the later
        /// reconnect leaves it suspended. Any other switch reason, such as lock or unlock, is
        /// ignored.
        /// </summary>
        private void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            Log.DebugFormat("OnSessionSwitch {0}", e.Reason);

            if (e.Reason == ConsoleDisconnect)
            {
                // cached suspended state
                prevIsSuspended = _isSuspended;
                SuspendProcessing(true, null);
            }
            else if (e.Reason == ConsoleConnect)
            {
                // restored
                if (!prevIsSuspended)
                    SuspendProcessing(false, null);
            }
        }

        public bool IsSuspended
        {
            get => _isSuspended;
            set => _isSuspended = value;
        }

        /// <summary>
        /// The setter always notifies clients with SensorState, so OnSensorChanged compares first
        /// to avoid sending a notification on every sample.
        /// </summary>
        public bool SensorOnline
        {
            get => _sensorOnline;
            set
            {
                _sensorOnline = value;
                NotifyClients(DataUpdatedEnum.SensorState);
            }
        }

        /// <summary>
        /// Example: readings of 120, 121 and 120 within 2 s. The first change schedules a Lux
        /// message 2000 ms ahead. The later changes update _currentIlluminance but find that
        /// message pending, so clients get one notification and GetCurrentValues then returns the
        /// last reading.
        /// </summary>
        public void OnSensorChanged(SensorEvent sensorEvent)
        {
            var sensorOnline = sensorEvent.SensorConnectionState == SensorConnectionState.Connected;
            if (SensorOnline != sensorOnline)
            {
                SensorOnline = sensorOnline;
            }


            var illuminance = sensorOnline && sensorEvent.Values.Length != 0
                ? sensorEvent.Values.First()
                : (float?) null;
            var lightIlluminanceChanged = _currentIlluminance != illuminance;
            _currentIlluminance = illuminance;

            // Init event with delay. Quite dirty, but I didn't find the way to avoid this illuminance bouncing 
            if (lightIlluminanceChanged && !_eyeSaviorMessageHandler.HasMessages(EyeSaviorMessageHandler.NotifyLuxChanged))
            {
                _eyeSaviorMessageHandler.SendEmptyMessageAtTime(EyeSaviorMessageHandler.NotifyLuxChanged,
                    DateTime.Now.GetTicksMs() + DelayBeforeLuxEvent, true);
            }
        }


        /// <summary>
        /// For the selected light sensor, Registered re-attaches the listener and any other state
        /// detaches it and marks the sensor offline. An event for a different sensor while online
        /// clears the lux value and marks the sensor offline.
        /// </summary>
        void OnSensorManagerChanged(object sender, SensorManagerChangedEventArgs args)
        {
            if (args.Sensor == _sensorManager.GetSelectedSensor(SensorKind.LIGHT))
            {
                if (args.SensorRegistrationState == SensorRegistrationState.Registered)
                {
                    _sensorManager.RegisterListener(this, args.Sensor, DefaultSensorSamplingMsDelay);
                }
                else
                {
                    _sensorManager.UnregisterListener(this);
                    SensorOnline = false;
                }
            }
            
            else if (SensorOnline)
            {
                _currentIlluminance = null;
                SensorOnline = false;
            }
        }

        /// <summary>
        /// clientId is excluded from the resulting notification; session switches pass null, so
        /// every client is notified. Suspending always unregisters the listener. Resuming
        /// re-registers it only when the state actually changed, so a repeated resume does not
        /// register twice. The settings and the display controller are updated on every call, and a
        /// display controller error is logged without skipping the notification.
        /// </summary>
        public void SuspendProcessing(bool isSusp, string? clientId)
        {
            Log.InfoFormat("SuspendProcessing called from [{0}] with isSusp = {1}", clientId, isSusp);

            var isSuspChanged = IsSuspended != isSusp;
            _isSuspended = isSusp;

            if (isSusp)
            {
                _sensorManager.UnregisterListener(this);
            }
            else if (isSuspChanged)
            {
                // restore sensorManager listener
                _manualBrightnessInitialized = false;
                var sensor = _sensorManager.GetSelectedSensor(SensorKind.LIGHT);
                if (sensor != null)
                {
                    _sensorManager.RegisterListener(this, sensor, DefaultSensorSamplingMsDelay);
                }

            }

            Log.DebugFormat("SuspendProcessing called with isSusp = {0}", isSusp);

            _settingsService.SetSuspended(isSusp);

            try
            {
                _displayPowerController.IsSuspended = isSusp;
            }
            catch (Exception e)
            {
                Log.Error("Error setting display power controller suspended state", e);
            }

            NotifyClients(DataUpdatedEnum.SuspendedState, clientId);
        }

        /// <summary>
        /// Returns at once; delivery runs on the thread pool, so slow pipes do not block the
        /// caller. It iterates a ToList snapshot because entries may be replaced or removed inside
        /// the loop. A failing client gets its proxy rebuilt and is retried once. If the retry
        /// fails it is removed and hears nothing more until it registers again.
        /// </summary>
        public void NotifyClients(DataUpdatedEnum dataUpdated, string? excludeClientId = null)
        {
            Task.Run(() =>
            {
                using var semaphoreSlimWrapper = new SemaphoreSlimWrapper(_clientsSemaphore);
                // ReSharper disable once RedundantDisableWarningComment
                semaphoreSlimWrapper.Wait();

                foreach (var pair in _registeredClients.ToList())
                {
                    if (pair.Key != excludeClientId)
                    {
                        try
                        {
                            pair.Value.Notify(dataUpdated);
                        }
                        catch (Exception ex)
                        {
                            Log.Debug($"Couldn't notify client {pair.Key}. Try to re-register", ex);
                            try
                            {
                                CreateClientProxy(pair.Key);
                                _registeredClients[pair.Key].Notify(dataUpdated);
                            }
                            catch (Exception e)
                            {
                                Log.Error($"Notification of client {pair.Key} failed. Unregistering", e);
                                _registeredClients.Remove(pair.Key);
                            }

                        }
                    }
                }
            });
        }

        #region Configuration

        public SerialPortInfo GetConfiguredSerialPort()
        {
            return _settingsService.GetValue<SerialPortInfo>(Constants.SERIAL_PORT_INFO);
        }

        /// <summary>
        /// Every light sensor is unregistered first, so after this call the new serial-port sensor
        /// is the only light sensor this method registers. A null info or port name only clears
        /// them. The sensor type is the one with Id 1, or null if the database has none.
        /// </summary>
        public void SetConfiguredSerialPort(SerialPortInfo serialPortInfo, string? clientId)
        {
            _settingsService.SetValue(Constants.SERIAL_PORT_INFO, serialPortInfo);

            _sensorManager
                .GetSensors(SensorKind.LIGHT)
                .ToList().ForEach(sensor => { _sensorManager.UnRegisterSensor(sensor); });

            // ReSharper disable once RedundantCheckBeforeAssignment
            if (serialPortInfo != null && serialPortInfo.PortName is { })
            {
                var sensor = new Sensor(
                    serialPortInfo.PortName, 
                    _sensorTypesDatabase.GetAllSensorTypes().FirstOrDefault(type => type.Id == 1L)
                    );

                _sensorManager
                    .RegisterSensor(sensor, true);

            }

            NotifyClients(DataUpdatedEnum.SerialPort, clientId);
        }

        /// <summary>
        /// When nothing is stored, a curve is built from the default constants; that default is not
        /// written back to settings.
        /// </summary>
        public CalibrationCurvePoint[] GetCalibrationCurve()
        {
            var curve = _settingsService.GetValue<CalibrationCurvePoint[]>(Constants.CALIBRATION_CURVE);
            return curve ?? CalibrationCurvePoint.FromArrays(Constants.DEFAULT_LUX_LEVELS, Constants.DEFAULT_BRIGHTNESS_VALUES)!;
        }

        public CalibrationCurvePoint[] GetTemperatureCalibrationCurve()
        {
            var curve = _settingsService.GetValue<CalibrationCurvePoint[]>(Constants.TEMPERATURE_CALIBRATION_CURVE);
            return curve ?? CalibrationCurvePoint.FromArrays(Constants.TEMP_DEFAULT_LUX_LEVELS, Constants.TEMP_DEFAULT_TEMPERATURE_VALUES)!;
        }
        /// <summary>
        /// The points are copied into a list before sorting by X, so the caller's array keeps its
        /// order. The interpolator is rebuilt only after the sorted curve is saved.
        /// </summary>
        public void SetCalibrationCurve(CalibrationCurvePoint[] calibrationCurvePoints, string? clientId)
        {
            var tempList = new List<CalibrationCurvePoint>(calibrationCurvePoints);
            tempList.Sort((p1, p2) => p1.X.CompareTo(p2.X));
            _settingsService.SetValue(Constants.CALIBRATION_CURVE, tempList.ToArray());
            _displayPowerController.ChangeInterpolator(
                    _displayPowerController.ConstructInterpolator()
                    );

            NotifyClients(DataUpdatedEnum.CalibrationCurve, clientId);
        }
        /// <summary>
        /// Same copy, sort and save for the temperature curve, but the display interpolator is not
        /// rebuilt and clients get the same CalibrationCurve kind.
        /// </summary>
        public void SetTemperatureCalibrationCurve(CalibrationCurvePoint[] calibrationCurvePoints, string? clientId)
        {
            var tempList = new List<CalibrationCurvePoint>(calibrationCurvePoints);
            tempList.Sort((p1, p2) => p1.X.CompareTo(p2.X));
            _settingsService.SetValue(Constants.TEMPERATURE_CALIBRATION_CURVE, tempList.ToArray());
            NotifyClients(DataUpdatedEnum.CalibrationCurve, clientId);
        }
        /// <summary>
        /// Only the value for the chosen mode is persisted: the adjustment in auto mode, the fixed
        /// brightness otherwise. The other stored value is left as it was. Clients are notified
        /// with the SensorState kind.
        /// </summary>
        public void RequestPowerState(DisplayPowerRequest displayPowerRequest, string? clientId)
        {
            _settingsService.SetValue(Constants.USE_AUTO_BRIGHTNESS, displayPowerRequest.UseAutoBrightness);
            if (displayPowerRequest.UseAutoBrightness)
            {
                _settingsService.SetValue(Constants.AUTO_BRIGHTNESS_ADJUSTMENT,
                    displayPowerRequest.ScreenAutoBrightnessAdjustment);
            }
            else
            {
                _settingsService.SetValue(Constants.SCREEN_BRIGHTNESS, displayPowerRequest.ScreenBrightness);
            }

            _displayPowerController.RequestPowerState(displayPowerRequest, false);

            NotifyClients(DataUpdatedEnum.SensorState, clientId);

        }

        /// <summary>
        /// A record matches when its index equals the monitor handle cast to int and its
        /// description is equal. The method returns 1.0 when no selection is stored, nothing
        /// matches, or the multiplier is within 0.0001 of 1; a matching record with multiplier 0.8
        /// returns 0.8.
        /// </summary>
        public double GetMultiplierPhysicalForMonitor(PhysicalMonitor physicalMonitor)
        {
            if (!(GetSelectedMonitors() is { } selectedMonitors))
            {
                return 1.0;
            }

            var selectedMonRecord = selectedMonitors.Find(mon =>
                    mon.VirtualMonitorIndex == (int)physicalMonitor.HPhysicalMonitor
                    && mon.Description == physicalMonitor.Description
                );
            return selectedMonRecord != null && !selectedMonRecord.Multiplier.NearlyEqual(1.0, 0.0001) ? selectedMonRecord.Multiplier : 1.0;
        }

        /// <summary>
        /// The stored setting is returned only after a hardware read since construction or the last
        /// resume. Otherwise monitors are rescanned and the first online monitor's reading is
        /// divided by its multiplier and clamped; with multiplier 0.8, a reading becomes 1.25 times
        /// larger before clamping. On failure, or with no monitors, the stored setting or 0.5 is
        /// returned and the flag stays false, so the next call tries hardware again.
        /// </summary>
        public float GetManualBrightness()
        {
            var hasManualBrightnessInSettings = _settingsService.ContainsKey(Constants.SCREEN_BRIGHTNESS);
            if (hasManualBrightnessInSettings && _manualBrightnessInitialized)
            {
                

                return _settingsService.GetValue<float>(Constants.SCREEN_BRIGHTNESS);
            }

            // get real brightness from first monitor
            _monitorService.EnsureScannedMonitors(true);
            if (_monitorService.OnlineMonitors.Count > 0)
            {
                try
                {
                    var firstMonitor = _monitorService.OnlineMonitors[0];

                    var srcBrightnessData =
                        _monitorService.GetBrightnessDataForPhysicalMonitor(firstMonitor.HPhysicalMonitor);

                    _manualBrightnessInitialized = true;
                    _physicalBrightness =
                        DisplayFun.ClampAbsoluteBrightness(srcBrightnessData.BrightnessPercent /
                                                           Convert.ToSingle(GetMultiplierPhysicalForMonitor(firstMonitor)));


                    return (float)_physicalBrightness;
                }
                catch (MonitorServiceException e)
                {
                    Log.Error("Error in GetManualBrightness():", e);
                    return hasManualBrightnessInSettings
                        ? _settingsService.GetValue<float>(Constants.SCREEN_BRIGHTNESS)
                        : 0.5f;
                }
            }
            else
            {
                return hasManualBrightnessInSettings ? _settingsService.GetValue<float>(Constants.SCREEN_BRIGHTNESS) : 0.5f;
            }
        }
        #endregion

        /// <summary>
        /// Holding the semaphore keeps registration from interleaving with a notification pass that
        /// iterates or modifies the dictionary.
        /// </summary>
        public void RegisterClient(string clientServiceName)
        {
            using var semaphoreSlimWrapper = new SemaphoreSlimWrapper(_clientsSemaphore);
            // ReSharper disable once RedundantDisableWarningComment
            semaphoreSlimWrapper.Wait();
            CreateClientProxy(clientServiceName);
        }

        /// <summary>
        /// Callers must hold _clientsSemaphore. The binding uses no security, and clientServiceName
        /// is used directly as the endpoint address, so it must be a valid pipe URI or the
        /// EndpointAddress constructor throws.
        /// </summary>
        private void CreateClientProxy(string clientServiceName)
        {
            if (_registeredClients.ContainsKey(clientServiceName))
            {
                _registeredClients.Remove(clientServiceName);
            }

            var factory = new ChannelFactory<IEyeSaviorClientService>(
                    new NetNamedPipeBinding(NetNamedPipeSecurityMode.None),
                    new EndpointAddress(clientServiceName)
                );

            var channel = factory.CreateChannel();

            _registeredClients[clientServiceName] = channel;
        }
        /// <summary>
        /// Clients other than the caller are notified before the display controller is reset.
        /// </summary>
        public void SetSelectedMonitors(List<MonitorRecord> monitorRecords, string clientId)
        {
            _settingsService.SetValue(Constants.SELECTED_MONITORS, monitorRecords);

            NotifyClients(DataUpdatedEnum.SelectedMonitors, clientId);
            _displayPowerController.Reset();
        }

        /// <summary>
        /// Null means no selection was ever stored, which makes GetMultiplierPhysicalForMonitor
        /// fall back to 1.0.
        /// </summary>
        public List<MonitorRecord>? GetSelectedMonitors()
        {
            return _settingsService.ContainsKey(Constants.SELECTED_MONITORS)
                ? _settingsService.GetValue<List<MonitorRecord>>(Constants.SELECTED_MONITORS)
                : null;
        }

        /// <summary>
        /// The first call forces a hardware read; after that it returns the cached brightness,
        /// which BrightnessEvent keeps current.
        /// </summary>
        public CurrentValues GetCurrentValues()
        {
            if (!_manualBrightnessInitialized)
            {
                _physicalBrightness = GetManualBrightness();
            }


            return new CurrentValues
            {
                CurrentIlluminance = _currentIlluminance,
                CurrentMonitorBrightness = _physicalBrightness
            };
        }

        #region Event handling sink

        /// <summary>
        /// Same debounce as the lux path, but with a 100 ms window.
        /// </summary>
        private void OnPhysicalBrightnessChanged(float? physicalBrightness)
        {
            var physicalBrightnessChanged = _physicalBrightness != physicalBrightness;
            _physicalBrightness = physicalBrightness;

            if (physicalBrightnessChanged && !_eyeSaviorMessageHandler.HasMessages(EyeSaviorMessageHandler.NotifyBrightnessChanged))
            {
                _eyeSaviorMessageHandler.SendEmptyMessageAtTime(EyeSaviorMessageHandler.NotifyBrightnessChanged,
                    DateTime.Now.GetTicksMs() + DelayBeforePhysicalBrighntessEvent, true);
            }
        }
        #endregion

        #region Inner types

        /// <summary>
        /// Maps message codes to client notifications sent to all clients; a code matching neither
        /// constant is ignored.
        /// </summary>
        private class EyeSaviorMessageHandler : Handler
        {
            public const int NotifyLuxChanged = 3;
            public const int NotifyBrightnessChanged = 8;

            private readonly EyeSaviorController _controller;

            public EyeSaviorMessageHandler(EyeSaviorController controller)
            {
                _controller = controller;
            }

            protected override void HandleMessage(Message message)
            {
                if (message.What == NotifyLuxChanged)
                {
                    _controller.NotifyClients(DataUpdatedEnum.Lux);
                }
                else if (message.What == NotifyBrightnessChanged)
                {
                    _controller.NotifyClients(DataUpdatedEnum.CurrentMonitorBrightness);
                }
            }
        }

        #endregion

        #region _monitorService

        /// <summary>
        /// The online flag is not used; every state change notifies all clients with
        /// SelectedMonitors.
        /// </summary>
        private void OnMonitorsSelectionChanged(bool monitorsOnline)
        {
            NotifyClients(DataUpdatedEnum.SelectedMonitors);
        }
        #endregion
    }


}
