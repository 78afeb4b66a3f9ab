using System;
using System.IO;
using System.Threading;
using EyeSaviorCommon.Unity;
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
