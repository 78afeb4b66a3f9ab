/*
 * Keeps a cached list of display monitors and their physical monitors, and reads and sets
 * brightness on physical handles. EnsureScannedMonitors does the scan under one lock. It gets
 * display monitor handles through user32, asks dxva2 for each one's physical monitors, and tests
 * brightness support with a trial read. The result replaces the cached list as a whole. Monitors
 * hands out copies of that list, which AllPhysicalMonitors and OnlineMonitors flatten and filter.
 * Brightness reads and writes go straight to a handle and turn a failed call into
 * MonitorServiceException. MarkNotScanned makes the next ensure call scan again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace EyeSaviorCommon.Monitor
{
    /// <summary>
    /// Finds the display monitors and their physical monitors and reads and sets their brightness
    /// over DDC/CI through the Windows monitor configuration API.
    /// </summary>
    public class MonitorService
    {
        /// <summary>
        /// Guards _monitors and _scanned. The Monitors getter, MarkNotScanned and
        /// EnsureScannedMonitors all take it, so a copy is never made while a scan swaps the list.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Each scan replaces this list rather than changing it, so copies already handed out keep
        /// the old monitors.
        /// </summary>
        private List<DisplayMonitor> _monitors = new List<DisplayMonitor>();
        /// <summary>
        /// False before the first scan and after MarkNotScanned.
        /// </summary>
        private bool _scanned;

        /// <summary>
        /// The display monitors found by the last scan.
        /// </summary>
        public List<DisplayMonitor> Monitors
        {
            // The copy is shallow: callers get their own list, but the DisplayMonitor objects
            // inside are shared.
            get { lock (_lock) { return _monitors.ToList(); } }
        }

        /// <summary>
        /// Every physical monitor, connected or not, with or without brightness support.
        /// </summary>
        public List<PhysicalMonitor> AllPhysicalMonitors => Monitors.SelectMany(m => m.PhysicalMonitors).ToList();

        /// <summary>
        /// The physical monitors not marked as disconnected.
        /// </summary>
        public List<PhysicalMonitor> OnlineMonitors => AllPhysicalMonitors.Where(m => !m.MonitorDisconnected).ToList();

        /// <summary>
        /// After this, the next EnsureScannedMonitors call scans whatever checkForChanges says.
        /// </summary>
        public void MarkNotScanned()
        {
            lock (_lock)
            {
                _scanned = false;
            }
        }

        /// <summary>
        /// Scans when no scan has been made yet; with checkForChanges it also scans again when the
        /// set of display monitors differs from the last scan.
        /// </summary>
        public void EnsureScannedMonitors(bool checkForChanges = false)
        {
            lock (_lock)
            {
                if (_scanned && checkForChanges)
                {
                    // Compares handles in order, so the same monitors reported in another order
                    // also count as a change and cause a rescan.
                    _scanned = EnumerateDisplayMonitors().SequenceEqual(_monitors.Select(m => m.HMonitor));
                }
                if (!_scanned)
                {
                    // Scan runs inside the lock, so concurrent callers wait and then find _scanned
                    // already set.
                    Scan();
                }
            }
        }

        /// <summary>
        /// Must run with _lock held. It first destroys every physical handle of the previous scan,
        /// so a PhysicalMonitor taken from an earlier scan no longer holds a valid handle
        /// afterwards.
        /// </summary>
        private void Scan()
        {
            foreach (var monitor in _monitors)
            {
                var handles = monitor.PhysicalMonitors.Select(p => new PHYSICAL_MONITOR { hPhysicalMonitor = p.HPhysicalMonitor }).ToArray();
                NativeMethods.DestroyPhysicalMonitors((uint)handles.Length, handles);
            }

            var monitors = new List<DisplayMonitor>();
            foreach (var hMonitor in EnumerateDisplayMonitors())
            {
                var physicalMonitors = new List<PhysicalMonitor>();
                // A display monitor whose count call fails or returns zero is still added, with an
                // empty physical list.
                if (NativeMethods.GetNumberOfPhysicalMonitorsFromHMONITOR(hMonitor, out uint count) && count > 0)
                {
                    var array = new PHYSICAL_MONITOR[count];
                    // If fetching the array fails, this display monitor likewise gets no physical
                    // monitors.
                    if (NativeMethods.GetPhysicalMonitorsFromHMONITOR(hMonitor, count, array))
                    {
                        foreach (var p in array)
                        {
                            // Support means the read succeeded at scan time;
                            // UpdateSupportBrightness can change it later.
                            var supportsBrightness = NativeMethods.GetMonitorBrightness(p.hPhysicalMonitor, out _, out _, out _);
                            physicalMonitors.Add(new PhysicalMonitor(p.hPhysicalMonitor, p.szPhysicalMonitorDescription, supportsBrightness));
                        }
                    }
                }
                // Display monitors are kept in enumeration order, which the change check in
                // EnsureScannedMonitors relies on.
                monitors.Add(new DisplayMonitor(hMonitor, physicalMonitors));
            }
            _monitors = monitors;
            _scanned = true;
        }

        /// <summary>
        /// Passing no device context and no clip rectangle covers every display monitor; the
        /// callback returns true to keep enumeration going.
        /// </summary>
        private static List<IntPtr> EnumerateDisplayMonitors()
        {
            var handles = new List<IntPtr>();
            NativeMethods.EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, (IntPtr hMonitor, IntPtr hdc, IntPtr rect, IntPtr data) =>
            {
                handles.Add(hMonitor);
                return true;
            }, IntPtr.Zero);
            return handles;
        }

        /// <summary>
        /// Reads the live values from the monitor on each call; nothing is cached.
        /// </summary>
        public BrightnessData GetBrightnessDataForPhysicalMonitor(IntPtr hPhysicalMonitor)
        {
            if (!NativeMethods.GetMonitorBrightness(hPhysicalMonitor, out uint minimum, out uint current, out uint maximum))
            {
                // The dxva2 imports set the last error, so the error of this call is what the
                // exception carries.
                throw new MonitorServiceException(nameof(NativeMethods.GetMonitorBrightness), ExceptionHandling.LastError);
            }
            return new BrightnessData(minimum, current, maximum);
        }

        /// <summary>
        /// The brightness is in the monitor's own units, not a fraction;
        /// BrightnessData.BrightnessFromPercent converts one.
        /// </summary>
        public void SetBrightnessDataForPhysicalMonitor(IntPtr hPhysicalMonitor, uint brightness)
        {
            if (!NativeMethods.SetMonitorBrightness(hPhysicalMonitor, brightness))
            {
                throw new MonitorServiceException(nameof(NativeMethods.SetMonitorBrightness), ExceptionHandling.LastError);
            }
        }

        /// <summary>
        /// One handle from EnumDisplayMonitors and the physical monitors found behind it, possibly
        /// none.
        /// </summary>
        public class DisplayMonitor
        {
            public IntPtr HMonitor { get; }

            public List<PhysicalMonitor> PhysicalMonitors { get; }

            public DisplayMonitor(IntPtr hMonitor, List<PhysicalMonitor> physicalMonitors)
            {
                HMonitor = hMonitor;
                PhysicalMonitors = physicalMonitors;
            }
        }

        /// <summary>
        /// The handle and description are fixed from the scan; the two flags are the only state
        /// that changes afterwards.
        /// </summary>
        public class PhysicalMonitor
        {
            public IntPtr HPhysicalMonitor { get; }

            public string Description { get; }

            public bool SupportsBrightness { get; private set; }

            public bool MonitorDisconnected { get; private set; }

            public PhysicalMonitor(IntPtr hPhysicalMonitor, string description, bool supportsBrightness)
            {
                HPhysicalMonitor = hPhysicalMonitor;
                Description = description;
                SupportsBrightness = supportsBrightness;
            }

            public void UpdateSupportBrightness(bool supportsBrightness)
            {
                SupportsBrightness = supportsBrightness;
            }

            /// <summary>
            /// OnlineMonitors filters on this flag. Scan never sets it, so every new
            /// PhysicalMonitor starts as connected.
            /// </summary>
            public void UpdateMonitorDisconnected(bool monitorDisconnected)
            {
                MonitorDisconnected = monitorDisconnected;
            }
        }

        /// <summary>
        /// A monitor's brightness range and current value, in the monitor's own units.
        /// </summary>
        public class BrightnessData
        {
            public uint MinimumBrightness { get; }

            public uint CurrentBrightness { get; set; }

            public uint MaximumBrightness { get; }

            public BrightnessData(uint minimum, uint current, uint maximum)
            {
                MinimumBrightness = minimum;
                CurrentBrightness = current;
                MaximumBrightness = maximum;
            }

            /// <summary>
            /// The current value as a fraction of the range, 0 to 1.
            /// </summary>
            public float BrightnessPercent => MaximumBrightness == MinimumBrightness
                ? 0f
                : (float)(CurrentBrightness - MinimumBrightness) / (MaximumBrightness - MinimumBrightness);

            /// <summary>
            /// The monitor value for a fraction of the range, rounded; e.g. 0.3 of 0..100 is 30.
            /// </summary>
            public uint BrightnessFromPercent(float percent)
            {
                // Adds the rounded offset to the minimum; e.g. a range of 20..80 and 0.5 give 20 +
                // round(0.5 × 60) = 50.
                return MinimumBrightness + (uint)Math.Round(percent * (MaximumBrightness - MinimumBrightness));
            }
        }

        /// <summary>
        /// Matches the Win32 PHYSICAL_MONITOR layout: a handle, then a fixed 128-character Unicode
        /// description.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct PHYSICAL_MONITOR
        {
            public IntPtr hPhysicalMonitor;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szPhysicalMonitorDescription;
        }

        /// <summary>
        /// Callback shape for EnumDisplayMonitors; returning false would stop the enumeration.
        /// </summary>
        private delegate bool MonitorEnumProc(IntPtr hMonitor, IntPtr hdcMonitor, IntPtr lprcMonitor, IntPtr dwData);

        /// <summary>
        /// Only the dxva2 imports set the last error; the return value of EnumDisplayMonitors is
        /// not checked by EnumerateDisplayMonitors.
        /// </summary>
        private static class NativeMethods
        {
            [DllImport("user32.dll")]
            public static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, MonitorEnumProc lpfnEnum, IntPtr dwData);

            [DllImport("dxva2.dll", SetLastError = true)]
            public static extern bool GetNumberOfPhysicalMonitorsFromHMONITOR(IntPtr hMonitor, out uint pdwNumberOfPhysicalMonitors);

            [DllImport("dxva2.dll", SetLastError = true)]
            public static extern bool GetPhysicalMonitorsFromHMONITOR(IntPtr hMonitor, uint dwPhysicalMonitorArraySize, [Out] PHYSICAL_MONITOR[] pPhysicalMonitorArray);

            [DllImport("dxva2.dll", SetLastError = true)]
            public static extern bool DestroyPhysicalMonitors(uint dwPhysicalMonitorArraySize, PHYSICAL_MONITOR[] pPhysicalMonitorArray);

            [DllImport("dxva2.dll", SetLastError = true)]
            public static extern bool GetMonitorBrightness(IntPtr hMonitor, out uint pdwMinimumBrightness, out uint pdwCurrentBrightness, out uint pdwMaximumBrightness);

            [DllImport("dxva2.dll", SetLastError = true)]
            public static extern bool SetMonitorBrightness(IntPtr hMonitor, uint dwNewBrightness);
        }
    }
}
