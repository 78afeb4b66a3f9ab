using System;
using System.IO;
using System.Threading;
using EyeSaviorCommon.Display;
using EyeSaviorCommon.Monitor;
using EyeSaviorCommon.Unity;
using EyeSaviorServiceCommon.Wcf;
using EyeSaviorService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EyeSavior.Tests
{
    /// <summary>
    /// Starts the service in-process once, as Launcher does, on an empty settings file; the
    /// container is static, so every test that needs the service shares this start. Settings
    /// saved before the run are put back afterwards.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public static readonly string SettingsFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            Resources.StringTable.GetText11(), Resources.StringTable.GetText12());

        private readonly string _savedSettings = SettingsFile + ".before-tests";

        public ServiceFixture()
        {
            if (File.Exists(SettingsFile))
            {
                File.Copy(SettingsFile, _savedSettings, true);
                File.Delete(SettingsFile);
            }
            new EyeServiceLogic().Start();
        }

        public void Dispose()
        {
            File.Delete(SettingsFile);
            if (File.Exists(_savedSettings))
            {
                File.Move(_savedSettings, SettingsFile);
            }
        }

        /// <summary>
        /// Puts the service back to manual 0.5 with no monitor selection, so every monitor is
        /// driven.
        /// </summary>
        public static void ManualWithoutSelection(EyeSaviorServiceImpl service)
        {
            WaitFor(() => Resolve<MonitorService>().OnlineMonitors.Count == 2);
            service.RequestPowerState(new DisplayPowerRequest { UseAutoBrightness = false, ScreenBrightness = 0.5f }, "test");
            // The selection resets the power controller, which throws until a first request applied.
            WaitFor(() =>
            {
                try { service.SetSelectedMonitors(null, "test"); return true; }
                catch (NullReferenceException) { return false; }
            });
        }

        public static T Resolve<T>() => global::Unity.UnityContainerExtensions.Resolve<T>(Un.Instance);

        public static bool WaitFor(Func<bool> condition, int timeoutMs = 15000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Thread.Sleep(100);
            }
            return true;
        }
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
