/*
 * The class keeps bindable copies of the settings and live readings of a background brightness
 * service that it reaches over WCF, and it sends the user's edits back to that service.
 * ConnectService obtains a client, checks it with Hello and loads every value through
 * InitializeData. After that, NotificationEvent messages trigger targeted refreshes, and
 * PeriodicCheck pings the service every 30 seconds while connected. Service calls run on
 * thread-pool tasks and hand their results to the WPF dispatcher, and a WCF disconnect sends the
 * UI to the connecting view. Brightness changes go through a one-slot queue drained by a single
 * worker, so pending requests collapse to the newest one.
 */
using EyeSaviorClientCommon.Wcf;
using EyeSaviorCommon.Display;
using EyeSaviorCommon.Os;
using EyeSaviorDesktop.Proc;
using log4net;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Wcf;

namespace EyeSaviorDesktop.ViewModels
{
    /// <summary>
    /// Several values are loaded by writing the backing field and then calling
    /// RaisePropertyChanged. This skips the setters, whose side effects would otherwise send the
    /// freshly loaded value straight back to the service.
    /// </summary>
    public class CommonModel : BindableBase
    {
        #region Fields

        private static readonly ILog log = LogManager.GetLogger(typeof(CommonModel));
        /// <summary>
        /// ConnectServiceImpl makes this many attempts and pauses 3 seconds only after the first
        /// failure.
        /// </summary>
        private const int MAX_CONNECT_ATTEMPTS = 2;
        /// <summary>
        /// At 30_000 ms, PeriodicCheck sends one Hello every 30 seconds while AppState is
        /// CONNECTED.
        /// </summary>
        private const int CHECK_INTERVAL_MS = 30_000;

        private WcfClientManager wcfClientManager;
        private ProcessServiceManager processServiceManager;
        /// <summary>
        /// Holds pending power requests and is guarded by queueSema. UpdatePowerState clears it
        /// before every enqueue, so it never holds more than one waiting request.
        /// </summary>
        private Queue<DisplayPowerRequest> requestQueue = new();
        /// <summary>
        /// This is the worker that drains requestQueue. A null or completed value means the next
        /// request has to start a new worker.
        /// </summary>
        private Task queueTask;
        /// <summary>
        /// With an initial count of 1, this acts as a lock over both requestQueue and queueTask.
        /// </summary>
        private SemaphoreSlim queueSema = new(1);

        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Assigned in ConnectServiceImpl, which replaces it with a new client on each attempt.
        /// </summary>
        private IEyeSaviorService eyeSaviorService;

        private double brightness;
        private ObservableCollection<SerialPortInfo> serialPorts;
        private bool sensorConnected;
        private bool autoBrightnessEnabled;
        private AppState appState;
        private SerialPortInfo selectedSerialPort;
        CheckableCollection<MonitorInfoWithMultiplier> monitors;
        private ObservableCollection<CalibrationCurvePoint> curvePoints;
        private ObservableCollection<CalibrationCurvePoint> temperatureCurvePoints;
        private double sliderMinimum;
        private double sliderMaximum;
        private double? lastLux;
        private double? currentMonitorBrightness;
        private bool isSuspended;
        private Don.CryptoAddress cryptoAddress;

        /// <summary>
        /// Holds the write tasks that are currently running. They are counted for IsProcessing, and
        /// the set is guarded by sema.
        /// </summary>
        private HashSet<Task> tasks = new();
        private SemaphoreSlim sema = new(1);

        #endregion

        #region Public properties

        public double Brightness
        {
            get { return brightness; }
            // UpdatePowerState runs before the field is stored, so it receives the new value as
            // its argument. In auto mode the value is an adjustment (slider range -1 to 1); in
            // manual mode it is an absolute brightness (slider range 0 to 1).
            set { UpdatePowerState(value); SetProperty(ref brightness, value); }
        }

        public ObservableCollection<SerialPortInfo> SerialPorts
        {
            get { return serialPorts; }
            set { SetProperty(ref serialPorts, value); }
        }

        public CheckableCollection<MonitorInfoWithMultiplier> Monitors
        {
            get { return monitors; }
            // MonitorsNotified is derived from Monitors, so a binding to it has to be told as
            // well.
            set { SetProperty(ref monitors, value); RaisePropertyChanged("MonitorsNotified"); }
        }
        
        public bool SensorConnected
        {
            get { return sensorConnected; }
            set { SetProperty(ref sensorConnected, value); }
        }

        public bool AutoBrightnessEnabled
        {
            get { return autoBrightnessEnabled; }
            set {
                // The flag is stored first so that UpdatePowerState builds its request for the new
                // mode.
                SetProperty(ref autoBrightnessEnabled, value);
                // readBrightness true makes UpdatePowerState reload the stored adjustment or
                // manual value from the service, because the slider value left over from the old
                // mode has a different meaning in the new one. These service calls run
                // synchronously on the setter's thread.
                UpdatePowerState(brightness, true);
            }
        }

        public AppState AppState {
            get { return appState; }
            set
            {
                SetProperty(ref appState, value);
            }
        }

        public SerialPortInfo SelectedSerialPort
        {
            get { return selectedSerialPort; }
            set {
                SetProperty(ref selectedSerialPort, value);
                // The save runs in the background after the field is set. InitializeData and
                // UpdateSerialPorts write the field directly, so loading a port does not save it
                // back.
                SaveSelectedSerialPort();
            }
        }

        public ObservableCollection<CalibrationCurvePoint> CurvePoints
        {
            get { return curvePoints; }
            set
            {
                SetProperty(ref curvePoints, value);
                // The curve is sent on a background task, so the setter returns before the service
                // has received it.
                UpdateCurvePoints(value);
            }
        }

        public ObservableCollection<CalibrationCurvePoint> TemperatureCurvePoints
        {
            get { return temperatureCurvePoints; }
            set
            {
                SetProperty(ref temperatureCurvePoints, value);
                // Works like CurvePoints but sends the temperature curve. Refreshes from the
                // service write the field directly to avoid this send.
                UpdateTemperatureCurvePoints(value);
            }
        }

        public double SliderMinimum
        {
            get { return sliderMinimum; }
            set { SetProperty(ref sliderMinimum, value); }
        }

        public double SliderMaximum
        {
            get { return sliderMaximum; }
            set { SetProperty(ref sliderMaximum, value); }
        }

        public double? LastLux
        {
            get { return lastLux; }
            set { SetProperty(ref lastLux, value); }
        }

        public double? CurrentMonitorBrightness
        {
            get { return currentMonitorBrightness; }
            set { SetProperty(ref currentMonitorBrightness, value); }
        }

        public bool IsSuspended
        {
            get { return isSuspended; }
            set {
                {
                    // The service is told to suspend or resume on a background task, then the
                    // local value is stored. Loads from the service write isSuspended directly
                    // instead.
                    UpdateSuspended(value);
                    SetProperty(ref isSuspended, value);
                }
            }
        }

        public Don.CryptoAddress CryptoAddress
        {
            get { return cryptoAddress; }
            set { SetProperty(ref cryptoAddress, value); }
        }

        /// <summary>
        /// Null while Monitors is unset; otherwise lists the items whose Checked flag is set.
        /// </summary>
        public List<MonitorInfoWithMultiplier> MonitorsNotified => Monitors?.GetCheckedItems();

        public bool IsProcessing {
            get {
                using SemaphoreSlimWrapper wrapper = new(sema);
                // Waits synchronously on sema, the same lock AddTask and RemoveTask take, so the
                // count read here is consistent.
                wrapper.Wait();
                // True while any write started by UpdateSuspended, UpdateCurvePoints,
                // UpdateTemperatureCurvePoints, SaveSelectedSerialPort or ScanMonitors is between
                // AddTask and RemoveTask.
                return tasks.Count > 0;
            }
        }

        #endregion

        #region Tasks count

        /// <summary>
        /// Adds t to the set under sema, then raises IsProcessing on the dispatcher because
        /// bindings must be notified on the UI thread. Awaiting the DispatcherOperation waits until
        /// that notification has run.
        /// </summary>
        private async Task AddTask(Task t)
        {
            using (var wrapper = new SemaphoreSlimWrapper(sema))
            {
                await wrapper.WaitAsync();
                tasks.Add(t);
            }
            await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
            {
                RaisePropertyChanged("IsProcessing");
            }));
        }

        /// <summary>
        /// Mirrors AddTask. Removing a task that is not in the set leaves the set unchanged, and
        /// IsProcessing is raised anyway.
        /// </summary>
        private async Task RemoveTask(Task t)
        {
            using (var wrapper = new SemaphoreSlimWrapper(sema))
            {
                await wrapper.WaitAsync();
                tasks.Remove(t);
            }
            await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
            {
                RaisePropertyChanged("IsProcessing");
            }));
        }

        // values set remotely with wcf

        private async Task UpdateSuspended(bool value)
        {
            // The same pattern serves all five write methods. The call starts on the thread pool,
            // the task is registered and awaited, and it is unregistered in finally so
            // IsProcessing falls even when the call throws. A WCF disconnect switches to the
            // connecting view, and any other exception is rethrown to whoever awaits this method.
            Task t = Task.Run(() =>
            {
                eyeSaviorService.SuspendProcessing(value, wcfClientManager.ClientServiceName);

            });
            try
            {
                // The task is already running before it is registered, so a very short call may
                // finish before it is counted. The finally block still removes it.
                await AddTask(t);
                try
                {
                    await t;
                } finally
                {
                    await RemoveTask(t);
                }
            }
            catch (Exception e)
            {
                // Only a disconnect is handled here. Navigation goes through the dispatcher
                // because it changes regions and AppState.
                if (e.IsWcfDisconnected())
                {
                    await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                    {
                        NavigateToServiceConnecting();
                    }));
                }
                else
                {
                    throw e;
                }
            }
        }

        private async Task UpdateCurvePoints(ObservableCollection<CalibrationCurvePoint> value)
        {
            Task t = Task.Run(() =>
            {
                // ToArray runs inside the task, so the collection's contents are copied at the
                // moment the task runs, not when the setter was called.
                eyeSaviorService.SetCalibrationCurve(value.ToArray(), wcfClientManager.ClientServiceName);
            });

            try
            {
                await AddTask(t);
                try
                {
                    await t;
                }
                finally
                {
                    await RemoveTask(t);
                }
            }
            catch (Exception e)
            {
                if (e.IsWcfDisconnected())
                {
                    await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                    {
                        NavigateToServiceConnecting();
                    }));
                }
                else
                {
                    throw e;
                }
            }
        }

        private async Task UpdateTemperatureCurvePoints(ObservableCollection<CalibrationCurvePoint> value)
        {
            Task t = Task.Run(() =>
            {
                // Same flow as UpdateCurvePoints but calls the temperature curve endpoint.
                eyeSaviorService.SetTemperatureCalibrationCurve(value.ToArray(), wcfClientManager.ClientServiceName);
            });
            try
            {
                await AddTask(t);
                try
                {
                    await t;
                }
                finally
                {
                    await RemoveTask(t);
                }
            }
            catch (Exception e)
            {
                if (e.IsWcfDisconnected())
                {
                    await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                    {
                        NavigateToServiceConnecting();
                    }));
                }
                else
                {
                    throw e;
                }
            }
        }

        private async Task SaveSelectedSerialPort()
        {
            Task t = Task.Run(() =>
            {
                // Reads the SelectedSerialPort property when the task runs, not when the save was
                // triggered.
                eyeSaviorService.SetConfiguredSerialPort(SelectedSerialPort, wcfClientManager.ClientServiceName);
            });
            try
            {
                await AddTask(t);
                try
                {
                    await t;
                }
                finally
                {
                    await RemoveTask(t);
                }
            }
            catch (Exception e)
            {
                if (e.IsWcfDisconnected())
                {
                    await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                    {
                        NavigateToServiceConnecting();
                    }));
                }
                else
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Public and awaitable. It asks the service to scan but does not read the monitor list
        /// itself; the list changes here only through RefreshSelectedMonitors or InitializeData.
        /// </summary>
        public async Task ScanMonitors()
        {
            Task t = Task.Run(() =>
            {
                eyeSaviorService.ScanMonitors(wcfClientManager.ClientServiceName);
            });
            try
            {
                await AddTask(t);
                try
                {
                    await t;
                }
                finally
                {
                    await RemoveTask(t);
                }
            }
            catch (Exception e)
            {
                if (e.IsWcfDisconnected()) {
                    await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                    {
                        NavigateToServiceConnecting();
                    }));
                } else
                {
                    throw e;
                }
            }
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Starts in the CONNECTING state with the sensor marked disconnected and the slider range
        /// 0 to 1. Connecting happens later, through ConnectService.
        /// </summary>
        public CommonModel(IRegionManager regionManager, WcfClientManager wcfClientManager, IEventAggregator eventAggregator, ProcessServiceManager processServiceManager)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            this.wcfClientManager = wcfClientManager;
            this.processServiceManager = processServiceManager;

            // Only properties without side effects are set here. The Brightness and
            // AutoBrightnessEnabled setters would call the service, which has no client yet.
            SensorConnected = false;
            AppState = AppState.CONNECTING;
            SliderMaximum = 1.0;
            SliderMinimum = 0.0;

            // Each notification kind maps to the narrowest refresh that covers it. Every refresh
            // except AllData does its own thread-pool fetch and dispatcher update.
            _eventAggregator.GetEvent<NotificationEvent>().Subscribe((DataUpdatedEnum d) =>
            {
                switch(d) {
                    case DataUpdatedEnum.AllData:
                        // A full reload runs on the thread pool. Any failure, including a
                        // disconnect, goes to the not-connected view rather than the connecting
                        // view.
                        Task.Run(async () => {
                            try
                            {
                                await InitializeData();
                            } catch (Exception e) {
                                log.Error("could not initialize data from services", e);
                                    await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                                    {
                                        NavigateToServiceNotConnected();
                                    }));
                            }
                        });
                        break;

                    case DataUpdatedEnum.SensorState:
                        RefreshBrightnessState();
                        break;

                    case DataUpdatedEnum.CryptoAddress:
                        // Passing false makes the refresh unconditional.
                        RefreshCryptoAddress(false);
                        break;

                    case DataUpdatedEnum.Lux:
                    // Both kinds are served by one GetCurrentValues call, which returns lux and
                    // monitor brightness together.
                    case DataUpdatedEnum.CurrentMonitorBrightness:
                        RefreshCurrentValues();
                        break;

                    case DataUpdatedEnum.SelectedMonitors:
                        RefreshSelectedMonitors();
                        break;

                    case DataUpdatedEnum.SerialPort:
                        RefreshSerialPort();
                        break;

                    case DataUpdatedEnum.CalibrationCurve:
                        RefreshCalibrationCurve();
                        break;

                    case DataUpdatedEnum.TemperatureCalibrationCurve:
                        RefreshTemperatureCalibrationCurve();
                        break;

                    case DataUpdatedEnum.SuspendedState:
                        RefreshSuspendedState();
                        break;
                }
            });

            // Started without being awaited. The constructor returns at the loop's first
            // Task.Delay, and the loop then runs for the object's lifetime.
            PeriodicCheck();

        }

        #endregion // Constructors

        /// <summary>
        /// This loop never exits. Each pass pings the service only when the state is CONNECTED and
        /// then waits CHECK_INTERVAL_MS.
        /// </summary>
        private async Task PeriodicCheck()
        {
            while(true)
            {
                if (AppState == AppState.CONNECTED)
                {
                    try
                    {
                        // Any exception from Hello, not just a disconnect, is treated as a lost
                        // connection.
                        eyeSaviorService.Hello();
                    }
                    catch (Exception)
                    {
                        await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                        {
                            NavigateToServiceConnecting();
                        }));
                    }
                }
                await Task.Delay(CHECK_INTERVAL_MS);

            }
        }

        public async Task ConnectService()
        {
            // Does nothing when already connected.
            if (AppState != AppState.CONNECTED)
            {
                // The Action wraps an async lambda, so awaiting BeginInvoke completes when
                // ConnectServiceImpl reaches its first await, not when the connection is finished.
                await Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    (Action)(async () => await ConnectServiceImpl()));
            }
        }

        /// <summary>
        /// Trace: attempt 0 fails, 3000 ms wait, attempt 1 fails, no wait, then the not-connected
        /// view. Success on either attempt sets CONNECTED through the dispatcher and returns before
        /// that final navigation.
        /// </summary>
        private async Task ConnectServiceImpl()
        {

            AppState = AppState.CONNECTING;

            for (int i = 0; i < MAX_CONNECT_ATTEMPTS; i++)
            {
                try
                {
                    // Each attempt asks wcfClientManager for a client afresh, and Hello checks it
                    // before any data is loaded.
                    eyeSaviorService = wcfClientManager.GetClient();
                    eyeSaviorService.Hello();
                    // InitializeData registers this client with the service only after all reads
                    // succeed, and the state becomes CONNECTED only after the data is in place.
                    await InitializeData();

                    await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                    {
                        AppState = AppState.CONNECTED;
                    }));
                    return;
                }
                catch (System.ServiceModel.EndpointNotFoundException e)
                {
                    log.Error("could not connect to EyeSavior eye protection service", e);
                }
                catch (Exception e)
                {
                    // Other failures show the not-connected view at once, and the loop still makes
                    // its remaining attempt.
                    log.Error("could not connect to EyeSavior eye protection service", e);

                    await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                    {
                        NavigateToServiceNotConnected();
                    }));
                }

                if (i == 0) await Task.Delay(3000);
            }

            // Reached only when every attempt failed. NavigateToServiceNotConnected skips
            // navigation if the state is already WAITING, so repeating it after the catch above
            // only clears the queue again.
            await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
            {
                NavigateToServiceNotConnected();
            }));
        }


        // Values set remotely with wcf

        private void RefreshBrightnessState()
        {
            // Four reads happen off the UI thread and are then applied together on the dispatcher,
            // so the slider range, value and mode flags change in one step.
            Task.Run(() =>
            {
                try
                {
                    var useab = eyeSaviorService.GetUseAutoBrightness();
                    var sonl = eyeSaviorService.IsSensorOnline();
                    var adj = eyeSaviorService.GetAutoBrightnessAdjustment();
                    var man = eyeSaviorService.GetManualBrightness();

                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                    {
                        UpdateBrightnessStateWithParams(useab, adj, man, sonl);
                    }));
                }
                catch (Exception e)
                {
                    if (e.IsWcfDisconnected())
                    {
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                        {
                            NavigateToServiceConnecting();
                        }));
                    }
                    else
                    {
                        throw e;
                    }
                }
            });
        }

        private void RefreshCurrentValues()
        {
            Task.Run(() =>
            {
                try
                {
                    var currentValues = eyeSaviorService.GetCurrentValues();
                    var lux = currentValues.CurrentIlluminance;
                    // The nullable value is carried through unchanged. When the service reports no
                    // monitor brightness, CurrentMonitorBrightness becomes null.
                    float? cmb = null;
                    if (currentValues.CurrentMonitorBrightness.HasValue)
                        cmb = currentValues.CurrentMonitorBrightness.Value;

                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                    {
                        LastLux = lux;
                        CurrentMonitorBrightness = cmb;
                    }));
                }
                catch (Exception e)
                {
                    if (e.IsWcfDisconnected())
                    {
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                        {
                            NavigateToServiceConnecting();
                        }));
                    }
                    else
                    {
                        throw e;
                    }
                }
            });

        }

        /// <summary>
        /// Every read happens on the calling thread before anything in the UI changes, so a failure
        /// partway through leaves the previous values in place. The collected values are then
        /// applied in a single dispatcher block.
        /// </summary>
        public async Task InitializeData()
        {
            try
            {
                var spl = new ObservableCollection<SerialPortInfo>(eyeSaviorService.GetSerialPorts());
                // Every monitor starts with multiplier 1.0. UpdateMonitorList then replaces the
                // checked state and multiplier from the service's saved selection.
                var monl = CheckableCollection<MonitorInfoWithMultiplier>
                    .CheckedFromList(eyeSaviorService.GetMonitors()
                        .Select(m => new MonitorInfoWithMultiplier(m.VirtualMonitorIndex, m.Description, m.SupportsBrightness, m.MonitorDisconnected, 1.0))
                        .ToArray());

                var selport = eyeSaviorService.GetConfiguredSerialPort();
                var cpoints = new ObservableCollection<CalibrationCurvePoint>(eyeSaviorService.GetCalibrationCurve());
                var tpoints = new ObservableCollection<CalibrationCurvePoint>(eyeSaviorService.GetTemperatureCalibrationCurve());
                var useab = eyeSaviorService.GetUseAutoBrightness();
                var adj = eyeSaviorService.GetAutoBrightnessAdjustment();
                var man = eyeSaviorService.GetManualBrightness();
                var sonl = eyeSaviorService.IsSensorOnline();
                var selmons = eyeSaviorService.GetSelectedMonitors();
                var cvals = eyeSaviorService.GetCurrentValues();
                var issusp = eyeSaviorService.IsSuspended();
                var cra = eyeSaviorService.GetCryptoAddress();

                var lux = cvals.CurrentIlluminance;
                float? cmb = null;
                if (cvals.CurrentMonitorBrightness.HasValue)
                    cmb = cvals.CurrentMonitorBrightness.Value;

                // Registration comes after all reads, so a client that failed to load is not
                // registered.
                eyeSaviorService.RegisterClient(wcfClientManager.ClientServiceName);

                await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                {
                    UpdateMonitorList(monl, selmons);
                    this.SerialPorts = spl;
                    // A blank SerialPortInfo is placed at index 0 of the list, ahead of the
                    // detected ports.
                    SerialPorts.Insert(0, new SerialPortInfo ());
                    if (selport != null)
                    {
                        // Ports are matched by PortName. A configured port that is not among the
                        // detected ones is appended, so it can still be selected. For example,
                        // with COM1 and COM3 detected and COM5 configured, the list becomes blank,
                        // COM1, COM3, COM5, and COM5 is selected.
                        var selectCandidate = spl.FirstOrDefault(s => { return s.PortName == selport.PortName; });
                        if (selectCandidate == null)
                        {
                            this.SerialPorts.Add(selport);
                            selectCandidate = selport;
                        }
                        // The field is written directly so that the SelectedSerialPort setter does
                        // not save the port back to the service.
                        this.selectedSerialPort = selectCandidate;
                        RaisePropertyChanged("SelectedSerialPort");
                    }
                    // The curve and suspended fields are written directly so that their setters do
                    // not send the loaded values back. The matching change events are raised at
                    // the end of this block.
                    this.curvePoints = cpoints;
                    UpdateBrightnessStateWithParams(useab, adj, man, sonl);
                    LastLux = lux;
                    CurrentMonitorBrightness = cmb;
                    this.isSuspended = issusp;
                    this.temperatureCurvePoints = tpoints;
                    // The CryptoAddress setter has no side effects, so it can be used directly.
                    CryptoAddress = cra;
                    RaisePropertyChanged("IsSuspended");
                    RaisePropertyChanged("CurvePoints");
                    RaisePropertyChanged("TemperatureCurvePoints");
                }));

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Same selection logic as in InitializeData, used by RefreshSerialPort. It must run on the
        /// UI thread because it replaces bound collections.
        /// </summary>
        private void UpdateSerialPorts(ObservableCollection<SerialPortInfo> spl, SerialPortInfo selport)
        {
            this.SerialPorts = spl;
            SerialPorts.Insert(0, new SerialPortInfo());
            if (selport != null)
            {
                var selectCandidate = spl.FirstOrDefault(s => { return s.PortName == selport.PortName; });
                if (selectCandidate == null)
                {
                    this.SerialPorts.Add(selport);
                    selectCandidate = selport;
                }
                this.selectedSerialPort = selectCandidate;
                RaisePropertyChanged("SelectedSerialPort");
            }
        }

        /// <summary>
        /// Handlers are detached from the old items first so they stop sending selections. The
        /// saved selection is applied before handlers are reattached, so setting Checked and
        /// Multiplier here does not trigger SetSelectedMonitors.
        /// </summary>
        private void UpdateMonitorList(CheckableCollection<MonitorInfoWithMultiplier> monitors, List<MonitorRecord> selectedMonitors)
        {
            if (Monitors != null)
            {
                foreach (var m in Monitors)
                {
                    m.Item.PropertyChanged -= Monitors_CheckedChanged;
                    m.PropertyChanged -= Monitors_CheckedChanged;
                }
            }
            // The field is written directly so that the Monitors and MonitorsNotified
            // notifications are raised once, at the end.
            this.monitors = monitors;
            if (selectedMonitors != null)
            {
                foreach (var m in Monitors)
                {
                    // A monitor matches a saved one only when both index and description agree. A
                    // monitor whose description changed counts as unselected and gets multiplier
                    // 1.0.
                    var selm = selectedMonitors.Find(sm => sm.VirtualMonitorIndex == m.Item.VirtualMonitorIndex && sm.Description == m.Item.Description);
                    m.Checked = selm != null;
                    m.Item.Multiplier = selm == null ? 1.0 : selm.Multiplier;
                }

            }
            else
            {
                // With no saved selection (null), every monitor that supports brightness is
                // checked. An empty saved list takes the other branch and leaves everything
                // unchecked.
                foreach (var m in Monitors) m.Checked = m.Item.SupportsBrightness;
            }

            foreach (var m in Monitors)
            {
                // Both the wrapper (for Checked) and the item (for Multiplier) report changes to
                // the same handler.
                m.PropertyChanged += Monitors_CheckedChanged;
                m.Item.PropertyChanged += Monitors_CheckedChanged;
            }
            RaisePropertyChanged("Monitors");
            RaisePropertyChanged("MonitorsNotified");
        }

        private void Monitors_CheckedChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change rebuilds and sends the whole selection. The snapshot is taken on
            // the UI thread before Task.Run, so the background call does not touch the bound
            // collection.
            var selmons = Monitors.GetCheckedItems().Select(i => new MonitorRecord { VirtualMonitorIndex = i.VirtualMonitorIndex, Description = i.Description, Multiplier = i.Multiplier }).ToList();
            Task.Run(() =>
            {
                try
                {
                    eyeSaviorService.SetSelectedMonitors(selmons, wcfClientManager.ClientServiceName);

                }
                catch (Exception e)
                {
                    if (e.IsWcfDisconnected())
                    {
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                        {
                            NavigateToServiceConnecting();
                        }));
                    }
                    else
                    {
                        throw e;
                    }
                }
            });
            RaisePropertyChanged("MonitorsNotified");
        }

        /// <summary>
        /// Writes the brightness and mode fields directly to skip their setters. Those setters
        /// would queue a power request or re-read from the service. Auto mode uses a -1 slider
        /// minimum for the adjustment, manual mode uses 0, and SliderMaximum stays 1.0.
        /// </summary>
        private void UpdateBrightnessStateWithParams(bool useab, float adj, float man, bool sonl)
        {
            SensorConnected = sonl;
            autoBrightnessEnabled = useab;

            if (useab)
            {
                sliderMinimum = -1;
                brightness = adj;
            }
            else
            {
                sliderMinimum = 0;
                brightness = man;
            }
            RaisePropertyChanged("SliderMinimum");
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("AutoBrightnessEnabled");
        }

        public void NavigateToServiceNotConnected()
        {
            // Queued power requests are dropped whenever the connection is declared lost.
            using (var wrapper = new SemaphoreSlimWrapper(queueSema))
            {
                wrapper.Wait();
                requestQueue.Clear();
            }
            // Navigation and the suspended reset happen only on the first transition into WAITING.
            // isSuspended is cleared locally without telling the service.
            if (AppState != AppState.WAITING)
            {
                AppState = AppState.WAITING;
                isSuspended = false;
                RaisePropertyChanged("IsSuspended");
                _regionManager.RequestNavigate("ContentRegion", "ServiceNotConnected");
            }

        }

        public void NavigateToServiceConnecting()
        {
            // Unlike the not-connected path, this one navigates every time it is called.
            processServiceManager.EnsureServiceRunning();

            AppState = AppState.CONNECTING;
            using (var wrapper = new SemaphoreSlimWrapper(queueSema))
            {
                wrapper.Wait();
                requestQueue.Clear();
            }
            // Clearing the journal stops back navigation from returning to a view from the lost
            // connection.
            _regionManager.Regions["ContentRegion"].NavigationService.Journal.Clear();
            _regionManager.RequestNavigate("ContentRegion", "ViewInfo");
        }

        /// <summary>
        /// Trace: auto on with br 0.3 gives UseAutoBrightness true, ScreenBrightness -1 and
        /// adjustment 0.3. Manual with br 0.7 gives ScreenBrightness 0.7 and adjustment 0.
        /// </summary>
        private void UpdatePowerState(double br, bool readBrightness = false)
        {
            var pr = new DisplayPowerRequest();
            pr.UseAutoBrightness = AutoBrightnessEnabled;
            pr.ScreenBrightness = AutoBrightnessEnabled ? -1.0f : Convert.ToSingle(br);
            pr.ScreenAutoBrightnessAdjustment = AutoBrightnessEnabled ? (float)br : 0.0f;

            // Replaces the request's value with the one the service has stored for the current
            // mode, and moves the slider range to match. These service calls run synchronously on
            // the caller's thread.
            if (readBrightness)
            {
                float adj = eyeSaviorService.GetAutoBrightnessAdjustment();
                float man = eyeSaviorService.GetManualBrightness();
                if (AutoBrightnessEnabled)
                {
                    SliderMinimum = -1;
                    brightness = adj;
                    pr.ScreenAutoBrightnessAdjustment = adj;
                }
                else
                {
                    SliderMinimum = 0;
                    brightness = man;
                    pr.ScreenBrightness = man;
                }

                RaisePropertyChanged("Brightness");
            }

            using (var wrapper = new SemaphoreSlimWrapper(queueSema))
            {
                wrapper.Wait();
                // A request still waiting unsent is replaced by the newest one. A request the
                // worker has already dequeued is not affected.
                if (requestQueue.Count > 0)
                {
                    requestQueue.Clear();
                }
                requestQueue.Enqueue(pr);
                // The worker is started only when none is running. This check shares the lock with
                // the worker's reset of queueTask, so no enqueued request is left without a
                // worker.
                if (queueTask == null || queueTask.IsCompleted)
                {
                    queueTask = Task.Run(() =>
                    {
                        try
                        {
                            ProcessPowerRequests();
                        }
                        catch (Exception e)
                        {
                            // If the worker throws, queueTask ends faulted, so IsCompleted lets
                            // the next request start a fresh worker.
                            if (e.IsWcfDisconnected())
                            {
                                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                                {
                                    NavigateToServiceConnecting();
                                }));
                            }
                            else
                            {
                                throw e;
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// The worker takes one request at a time under the lock and sends it outside the lock, so
        /// the UI can enqueue during a slow call. The 100 ms pause limits it to about ten sends per
        /// second while the slider is being dragged.
        /// </summary>
        private void ProcessPowerRequests()
        {
            while (true)
            {
                DisplayPowerRequest r;
                using (var wrapper = new SemaphoreSlimWrapper(queueSema))
                {
                    wrapper.Wait();
                    if (requestQueue.Count == 0)
                    {
                        // Cleared under the queue lock, so a request queued from now on starts a
                        // new worker.
                        queueTask = null;
                        break;
                    }

                    r = requestQueue.Dequeue();
                }

                try
                {
                    // The request has already been dequeued, so a request whose send throws is not
                    // retried.
                    eyeSaviorService.RequestPowerState(r, wcfClientManager.ClientServiceName);
                }
                catch (Exception e)
                {

                    log.Error("could not send requests", e);

                    throw e;
                }
                // Blocks the thread-pool thread between sends.
                Task.Delay(100).Wait();
            }
        }

        /// <summary>
        /// Builds the monitor list the same way as InitializeData, with every multiplier starting
        /// at 1.0, then applies the saved selection on the UI thread.
        /// </summary>
        private void RefreshSelectedMonitors()
        {
            PerformRefreshAction(() =>
            {
                var monl = CheckableCollection<MonitorInfoWithMultiplier>
                    .CheckedFromList(eyeSaviorService.GetMonitors()
                        .Select(m => new MonitorInfoWithMultiplier(m.VirtualMonitorIndex, m.Description, m.SupportsBrightness, m.MonitorDisconnected, 1.0))
                        .ToArray());

                var selmons = eyeSaviorService.GetSelectedMonitors();

                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                {
                    UpdateMonitorList(monl, selmons);
                }));
            });
        }

        private void RefreshCalibrationCurve()
        {
            PerformRefreshAction(() =>
            {
                var cpoints = new ObservableCollection<CalibrationCurvePoint>(eyeSaviorService.GetCalibrationCurve());
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                {
                    // The field is written directly so that the CurvePoints setter does not send
                    // the curve back to the service.
                    curvePoints = cpoints;
                    RaisePropertyChanged("CurvePoints");
                }));
            });
        }

        private void RefreshTemperatureCalibrationCurve()
        {
            PerformRefreshAction(() =>
            {
                var cpoints = new ObservableCollection<CalibrationCurvePoint>(eyeSaviorService.GetTemperatureCalibrationCurve());
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                {
                    // The field is written directly so that the temperature curve is not sent back
                    // to the service.
                    temperatureCurvePoints = cpoints;
                    RaisePropertyChanged("TemperatureCurvePoints");
                }));
            });
        }

        private void RefreshSerialPort()
        {
            PerformRefreshAction(() =>
            {
                // The configured port is read before the port list. UpdateSerialPorts then matches
                // the two by PortName on the UI thread.
                var selport = eyeSaviorService.GetConfiguredSerialPort();
                var spl = new ObservableCollection<SerialPortInfo>(eyeSaviorService.GetSerialPorts());

                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                {
                    UpdateSerialPorts(spl, selport);
                }));
            });
        }

        private void RefreshSuspendedState()
        {
            PerformRefreshAction(() =>
            {
                var issusp = eyeSaviorService.IsSuspended();
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                {
                    // The field is written directly so that the IsSuspended setter does not call
                    // SuspendProcessing.
                    isSuspended = issusp;
                    RaisePropertyChanged("IsSuspended");
                }));
            });
        }

        public void RefreshCryptoAddress(bool onlyIfNull = false)
        {
            // With onlyIfNull false, the address is always fetched. With true, it is fetched only
            // when connected and no address has been loaded yet.
            if ((AppState == AppState.CONNECTED && onlyIfNull && cryptoAddress == null) || !onlyIfNull)
            {
                PerformRefreshAction(() =>
                {
                    var cra = eyeSaviorService.GetCryptoAddress();
                    // A null answer keeps the address already shown.
                    if (cra != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                        {
                            cryptoAddress = cra;
                            RaisePropertyChanged("CryptoAddress");
                        }));
                    }
                });
            }
        }

        /// <summary>
        /// Asks the service to load a new address but does not read it back; CryptoAddress changes
        /// only when a refresh runs.
        /// </summary>
        public void LoadNewCryptoAddress()
        {
            PerformRefreshAction(() =>
            {
                eyeSaviorService.LoadNewCryptoAddress();
            });
        }

        /// <summary>
        /// Shared wrapper for the refresh methods. It runs the action on the thread pool and maps a
        /// WCF disconnect to the connecting view. The task is not returned to callers.
        /// </summary>
        private void PerformRefreshAction(Action action)
        {
            Task.Run(() =>
            {
                try
                {
                    action.Invoke();
                }
                catch (Exception e)
                {
                    if (e.IsWcfDisconnected())
                    {
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Delegate)(() =>
                         {
                             NavigateToServiceConnecting();
                         }));
                    }
                    else
                    {
                        throw e;
                    }
                }
            });
        }

        /// <summary>
        /// A synchronous pass-through on the caller's thread with no disconnect handling, so
        /// exceptions reach the caller. CalculateValuesCollection works the same way.
        /// </summary>
        public ApproximatedValueArrays CalculateBrightnessCollection(CalibrationCurvePoint[] curvePoints, float[] luxArray)
        {
            return eyeSaviorService.CalculateBrightnessCollection(curvePoints, luxArray);
        }

        public ApproximatedValueArrays CalculateValuesCollection(CalibrationCurvePoint[] curvePoints, float[] luxArray)
        {
            return eyeSaviorService.CalculateValuesCollection(curvePoints, luxArray);
        }

    }
}
