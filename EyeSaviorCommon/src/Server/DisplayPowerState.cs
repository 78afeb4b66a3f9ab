using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EyeSaviorCommon.Common;
using EyeSaviorCommon.Display;
using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Monitor;
using EyeSaviorCommon.Os;
using EyeSaviorCommon.Service;
using EyeSaviorCommon.Unity;
using EyeSaviorCommon.Wcf;
using log4net;
using Prism.Events;
using Unity;

namespace EyeSaviorCommon.Server
{
    public class DisplayPowerState : IDisplayPowerState
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DisplayPowerState));
        private readonly MonitorService _monitorService;
        private readonly IEventAggregator _eventAggregator;
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Keyed by physical handle. Entries are never removed here, so a handle that becomes
        /// invalid keeps its stale data.
        /// </summary>
        private readonly Dictionary<IntPtr, MonitorService.BrightnessData> _onlineBrightnessCache = new Dictionary<IntPtr, MonitorService.BrightnessData>();
        /// <summary>
        /// Serializes cache access between the brightness getter and setter; the polling thread
        /// does not take this lock.
        /// </summary>
        private readonly SemaphoreSlim _displayLock = new SemaphoreSlim(1);
        private volatile bool _monitorsOnline;

        private readonly Task _monitorPollingTask;
        private readonly CancellationTokenSource _ctsTask;

        private const int MonitorReconnectDelayMilliseconds = 10000;

        public DisplayPowerState(MonitorService monitorService, IEventAggregator eventAggregator, ISettingsService settingsService)
        {
            _monitorService = monitorService;
            _eventAggregator = eventAggregator;
            _settingsService = settingsService;
            _monitorsOnline = false;
            _ctsTask = new CancellationTokenSource();
            // ReSharper disable once MethodSupportsCancellation
            _monitorPollingTask = Task.Factory.StartNew(() => MonitorPolling(_ctsTask.Token), _ctsTask.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            Log.Info(Strings.DisplayPowerState_Instance_created_in_Display_Power_State_);
        }

        private void CaptureOnlineMonitorBrightness()
        {
            List<PhysicalMonitorWithMultiplier> physicalMonitors = EnsureMonitorMultiplierList();
            List<int> failedMonitors = new List<int>();
            foreach (PhysicalMonitorWithMultiplier m in physicalMonitors)
            {
                // Brightness data is fetched once per handle and then reused, so later reads of
                // the current brightness rely on the setter keeping CurrentBrightness up to date
                // after each write.
                if (!_onlineBrightnessCache.ContainsKey(m.PhysicalMonitor.HPhysicalMonitor))
                {
                    try
                    {
                        MonitorService.BrightnessData brightnessData = _monitorService.GetBrightnessDataForPhysicalMonitor(m.PhysicalMonitor.HPhysicalMonitor);
                        _onlineBrightnessCache[m.PhysicalMonitor.HPhysicalMonitor] = brightnessData;
                    }
                    catch (MonitorServiceException ex)
                    {
                        // Transmit and communication failures count as a display that is briefly
                        // unreachable and it stays in the saved record; any other service error
                        // takes it out of the record.
                        if (!ex.IsTransmitFailure && !ex.IsCommunicationFailureError)
                        {
                            failedMonitors.Add((int)m.PhysicalMonitor.HPhysicalMonitor);
                        }
                        Log.Debug(Strings.Capture_initial_monitor_brightness_of_monitor_0_caused_an_exception_1_.FormatWith(ex));
                    }
                    catch (Exception e)
                    {
                        Log.Debug(Strings.Capture_initial_monitor_brightness_of_monitor_0_caused_an_exception_1_.FormatWith(e));
                    }
                }
            }
            RemoveFailedMonitors(failedMonitors);
        }

        /// <summary>
        /// Failed handles are matched against VirtualMonitorIndex because the records store each
        /// handle cast to int as that index. Returns true only if a SelectedMonitors notification
        /// was published.
        /// </summary>
        private bool RemoveFailedMonitors(List<int> monitors)
        {
            if (monitors.Count == 0)
                return false;
            Log.Info(Strings.Removing_monitor_handles_with_monitor_indices________0____because_they_are_no_longer_online_.FormatWith(string.Join(Strings.DisplayPowerState____, monitors)));
            // KLUDGE: Remove physical monitors from monitor record which are no longer online
            List<MonitorRecord> monitorRecords = _settingsService.ContainsKey(SettingKeys.LastMonitorRecordUsed) ? _settingsService.GetValue<List<MonitorRecord>>(SettingKeys.LastMonitorRecordUsed) : null;
            if (monitorRecords != null)
            {
                // Changes the list read from settings and then writes it back, so the removal is
                // saved.
                monitorRecords.RemoveAll(m => monitors.Contains(m.VirtualMonitorIndex));
                _settingsService.SetValue(SettingKeys.LastMonitorRecordUsed, monitorRecords);
            }
            _eventAggregator.GetEvent<NotificationEvent>().Publish(DataUpdatedEnum.SelectedMonitors);
            return true;
        }

        public float ScreenBrightness
        {
            get
            {
                // Check for possibly monitor configuration changes, including the possibility that the program was recently started
                _monitorService.EnsureScannedMonitors(true);
                using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(_displayLock))
                {
                    wrapper.Wait();
                    CaptureOnlineMonitorBrightness();
                    List<KeyValuePair<IntPtr, MonitorService.BrightnessData>> monitorList = _onlineBrightnessCache.ToList();
                    if (monitorList.Count > 0)
                    {
                        KeyValuePair<IntPtr, MonitorService.BrightnessData> data = monitorList[0];
                        // Returns the first cached display's brightness as a 0.0 to 1.0 fraction,
                        // as the setter takes it; which display comes first depends on dictionary
                        // order, and with two displays only one of them is read.
                        return data.Value.BrightnessPercent;
                    }
                }
                // Reached only when no display has cached brightness data, for example when none
                // is online or every capture failed.
                return 0.5f;
            }
            // Value is an absolute brightness percent value between 0.0 and 1.0 for the screens that correspond to the supplied monitors
            // We need to adjust absolute value using the monitor brightness multiplier, if available.
            set
            {
                // While the controller is suspended no brightness is written and no displays are
                // scanned.
                if (Un.Instance.Resolve<EyeSaviorController>().IsSuspended)
                {
                    // Do nothing. Use Case: This is called while user is attempting to turn off Zalrenex Eye Savior, but did not resume first
                    return;
                }
                _monitorService.EnsureScannedMonitors(true);
                List<PhysicalMonitorWithMultiplier> monitors = EnsureMonitorMultiplierList();

                float brightnessPercent = value;
                using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(_displayLock))
                {
                    wrapper.Wait();
                    CaptureOnlineMonitorBrightness();
                    List<int> newFailedMonitorCaptures = new List<int>();
                    bool monitorConnectionStateHasChanged = false;
                    foreach (PhysicalMonitorWithMultiplier m in monitors)
                    {
                        if (_onlineBrightnessCache.ContainsKey(m.PhysicalMonitor.HPhysicalMonitor))
                        {
                            MonitorService.BrightnessData brightnessData = _onlineBrightnessCache[m.PhysicalMonitor.HPhysicalMonitor];
                            // Make sure to round value to perfect 100 when multiplying is close to 1
                            float fullBrightnessValue = m.Multiplier.NearlyEqual(1.0, 0.0001) ? brightnessPercent : DisplayFun.ClampAbsoluteBrightness(brightnessPercent * Convert.ToSingle(m.Multiplier));
                            uint finalBrightnessValue = brightnessData.BrightnessFromPercent(fullBrightnessValue);
                            // Skips the hardware call when the display already has this value, so
                            // setting the same brightness again sends nothing.
                            if (brightnessData.CurrentBrightness != finalBrightnessValue)
                            {
                                try
                                {
                                    _monitorService.SetBrightnessDataForPhysicalMonitor(m.PhysicalMonitor.HPhysicalMonitor, finalBrightnessValue);
                                    brightnessData.CurrentBrightness = finalBrightnessValue;
                                    if (!m.PhysicalMonitor.SupportsBrightness)
                                    {
                                        m.PhysicalMonitor.UpdateSupportBrightness(true);
                                        monitorConnectionStateHasChanged = true;
                                    }
                                }
                                catch(MonitorServiceException ex)
                                {
                                    // A transmit failure marks the display as disconnected but
                                    // keeps its settings, so the polling loop can bring it back
                                    // once it answers again.
                                    if (!ex.IsTransmitFailure && !ex.IsCommunicationFailureError)
                                    {
                                        newFailedMonitorCaptures.Add((int)m.PhysicalMonitor.HPhysicalMonitor);
                                    }
                                    else if (ex.IsTransmitFailure && !m.PhysicalMonitor.MonitorDisconnected)
                                    {
                                        m.PhysicalMonitor.UpdateMonitorDisconnected(true);
                                        monitorConnectionStateHasChanged = true;
                                    }

                                    Log.Debug(Strings.Attempt_to_set_monitor_brightness_of_monitor_0_caused_an_exception_1_.FormatWith(ex));
                                }
                            }
                        }
                    }
                    // RemoveFailedMonitors already publishes SelectedMonitors when it removes
                    // anything, so this second publish runs only when nothing was removed but a
                    // flag changed.
                    if (!RemoveFailedMonitors(newFailedMonitorCaptures) && monitorConnectionStateHasChanged)
                    {
                        Task.Run(() =>
                        {
                            // This is running on a different thread, send it through the UI's dispatcher
                            _eventAggregator.GetEvent<NotificationEvent>().Publish(DataUpdatedEnum.SelectedMonitors);
                        });
                    }
                }
            }
        }
        public bool MonitorsOnline
        {
            get
            {
                return _monitorsOnline;
            }
            // Each assignment publishes the event on a thread-pool thread, so subscribers get it
            // asynchronously and possibly out of order with other notifications.
            private set
            {
                _monitorsOnline = value;
                Task.Run(() =>
                {
                    // This is running on a different thread, send it through the UI's dispatcher
                    _eventAggregator.GetEvent<MonitorOnlineStateEvent>().Publish(value);
                });
            }
        }
        /// <summary>
        /// Our monitor configuration has changed and we are no longer attached to a valid monitor
        /// Our service monitor needs to be able to poll for when our display monitors come alive
        /// </summary>
        private void MonitorPolling(CancellationToken cancellationToken)
        {
            int previousMonitorCount = 0;
            while (!cancellationToken.IsCancellationRequested)
            {
                if (!Un.Instance.Resolve<EyeSaviorController>().IsSuspended)
                {
                    _monitorService.EnsureScannedMonitors(true);
                    List<PhysicalMonitorWithMultiplier> monitors = EnsureAllConnectedMonitorMultiplierList();
                    var monitorConnectionStateHasChanged = false;
                    bool monitorOnline = false;
                    int monitorOnlineCount = 0;
                    foreach (PhysicalMonitorWithMultiplier m in monitors)
                    {
                        try
                        {
                            _monitorService.GetBrightnessDataForPhysicalMonitor(m.PhysicalMonitor.HPhysicalMonitor);
                            monitorOnline = true;
                            monitorOnlineCount++;
                            if (m.PhysicalMonitor.MonitorDisconnected)
                            {
                                m.PhysicalMonitor.UpdateMonitorDisconnected(false);
                                monitorConnectionStateHasChanged = true;
                            }
                        }
                        catch (MonitorServiceException ex)
                        {
                            // Only a transmit failure counts as offline here. Any other service
                            // error still shows the display is there, so it is counted as online.
                            if (ex.IsTransmitFailure)
                            {
                                if (!m.PhysicalMonitor.MonitorDisconnected)
                                {
                                    m.PhysicalMonitor.UpdateMonitorDisconnected(true);
                                    monitorConnectionStateHasChanged = true;
                                }
                            }
                            else
                            {
                                monitorOnline = true;
                                monitorOnlineCount++;
                                if (m.PhysicalMonitor.MonitorDisconnected)
                                {
                                    m.PhysicalMonitor.UpdateMonitorDisconnected(false);
                                    monitorConnectionStateHasChanged = true;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Debug(Strings.Attempt_to_get_monitor_brightness_repeated_of_monitor_0_caused_an_exception_1_.FormatWith(e));
                        }
                    }
                    // A change in the online count triggers a notification even when no single
                    // display's disconnected flag has changed.
                    if (monitorOnlineCount != previousMonitorCount)
                    {
                        monitorConnectionStateHasChanged = true;
                    }

                    // The online state event is published only when the aggregate state flips. A
                    // count change without a flip goes out as SelectedMonitors instead.
                    if (!monitorOnline && MonitorsOnline)
                    {
                        Log.Debug(Strings.All_monitors_are_offline);
                        MonitorsOnline = false;
                    }
                    else if (monitorOnline && !MonitorsOnline)
                    {
                        Log.Debug(Strings.At_least_one_monitor_is_online);
                        MonitorsOnline = true;
                    }
                    else if (monitorConnectionStateHasChanged)
                    {
                        Task.Run(() =>
                        {
                            // This is running on a different thread, send it through the UI's dispatcher
                            _eventAggregator.GetEvent<NotificationEvent>().Publish(DataUpdatedEnum.SelectedMonitors);
                        });
                    }
                    previousMonitorCount = monitorOnlineCount;
                }
                // Waits 10 seconds between polls. Cancelling during the wait makes Wait throw an
                // AggregateException, which ends the loop and faults the task.
                Task.Delay(MonitorReconnectDelayMilliseconds, cancellationToken).Wait();
            }
        }

        /// <summary>
        /// Lists online displays with their brightness multipliers. With no saved record it
        /// includes only displays that support brightness, at a multiplier of 1. With a record it
        /// includes only displays whose handle index and description both match an entry.
        /// </summary>
        private List<PhysicalMonitorWithMultiplier> EnsureMonitorMultiplierList()
        {
            List<MonitorService.PhysicalMonitor> physicalMonitors = _monitorService.OnlineMonitors;
            // KLUDGE There is ALWAYS an entry in the settings service, even when there are not any saved settings.
            // This is because initialization of the control sets the last used record (which may be empty)
            List<MonitorRecord> monitorRecords = _settingsService.ContainsKey(SettingKeys.LastMonitorRecordUsed) ? _settingsService.GetValue<List<MonitorRecord>>(SettingKeys.LastMonitorRecordUsed) : null;
            if (monitorRecords == null)
            {
                // Since there are no saved settings, use all Online Monitors with a multiplier of 1, but filter out monitors that don't support brightness
                return physicalMonitors.Where(m => m.SupportsBrightness).Select(m => new PhysicalMonitorWithMultiplier {PhysicalMonitor = m, Multiplier = 1.0}).ToList();
            }
            else
            {
                // We have just and only the monitors that were saved to the settings service, adapt as needed.
                return physicalMonitors.Where(m => monitorRecords.Any(n => (int)m.HPhysicalMonitor == n.VirtualMonitorIndex
                                                                          && m.Description == n.Description)).Select(
                    m =>
                    {
                        MonitorRecord monitorRecord = monitorRecords.Find(n => n.VirtualMonitorIndex == (int)m.HPhysicalMonitor && n.Description == m.Description);
                        return new PhysicalMonitorWithMultiplier {PhysicalMonitor = m, Multiplier = monitorRecord.Multiplier};
                    }).ToList();
            }
        }

        /// <summary>
        /// Works like EnsureMonitorMultiplierList but uses every physical display, online or not
        /// and with or without brightness support, so polling can find displays coming back.
        /// </summary>
        private List<PhysicalMonitorWithMultiplier> EnsureAllConnectedMonitorMultiplierList()
        {
            List<MonitorService.PhysicalMonitor> physicalMonitors = _monitorService.AllPhysicalMonitors;
            // KLUDGE There is ALWAYS an entry in the settings service, even when there are not any saved settings.
            // This is because initialization of the control sets the last used record (which may be empty)
            List<MonitorRecord> monitorRecords = _settingsService.ContainsKey(SettingKeys.LastMonitorRecordUsed) ? _settingsService.GetValue<List<MonitorRecord>>(SettingKeys.LastMonitorRecordUsed) : null;
            if (monitorRecords == null)
            {
                // Since there are no saved settings, use all connected monitors with a multiplier of 1
                return physicalMonitors.Select(m => new PhysicalMonitorWithMultiplier { PhysicalMonitor = m, Multiplier = 1.0 }).ToList();
            }
            else
            {
                // We have just and only the monitors that were saved to the settings service, adapt as needed.
                return physicalMonitors.Where(m => monitorRecords.Any(n => (int)m.HPhysicalMonitor == n.VirtualMonitorIndex
                                                                           && m.Description == n.Description)).Select(
                    m =>
                    {
                        MonitorRecord monitorRecord = monitorRecords.Find(n => n.VirtualMonitorIndex == (int)m.HPhysicalMonitor && n.Description == m.Description);
                        return new PhysicalMonitorWithMultiplier { PhysicalMonitor = m, Multiplier = monitorRecord.Multiplier };
                    }).ToList();
            }
        }

        private class PhysicalMonitorWithMultiplier
        {
            public MonitorService.PhysicalMonitor PhysicalMonitor { get; set; }   
            public double Multiplier { get; set; }   
        }
    }
}
