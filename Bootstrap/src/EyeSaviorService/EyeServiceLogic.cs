/*
 * Brings the service up. It sends logging to a file under the user's application-data folder and
 * registers the service's components in the shared Unity container, mostly as singletons. It then
 * resolves and initializes the display power controller, the sensor manager initializer and the
 * WCF manager. All registrations must come before the first Resolve, because resolving builds each
 * object from what is registered. Any exception from Start propagates to the launcher, which logs
 * it and exits. Dispose does nothing.
 */
using log4net;
using EyeSaviorCommon.Hardware;
using EyeSaviorCommon.Monitor;
using EyeSaviorCommon.Server;
using EyeSaviorCommon.Service;
using EyeSaviorCommon.Unity;
using EyeSaviorServiceCommon.Wcf;
using System;
using EyeSaviorCommon.Display;
using EyeSaviorServiceCommon.Hardware;
using EyeSaviorServiceCommon.Service;
using Prism.Events;
using Unity;
using System.IO;
using TextResources;

namespace EyeSaviorService
{
    public class EyeServiceLogic : IEyeService, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(EyeServiceLogic));

        public void Dispose()
        {
            
        }

        public void Start()
        {
            // 1st of all - configuring log
            LogInitializer.Configure( Path.Combine(Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), StringDecoder.GetDataFolderName(), StringDecoder.GetLogFileName() ) );
            // This runs after Configure, so the log target exists before the first message is
            // written.
            LogInitializer.LogUncaughtExceptions();
            Logger.Info(StringDecoder.GetStartingMessage());

            // Dependency injection initialization
            IUnityContainer container = Un.Instance;

            // Registers a Type object, not a service instance, named by the decoded service name.
            // Resolving Type under that name yields typeof(EyeSaviorServiceImpl).
            container.RegisterInstance<Type>(
                StringDecoder.GetServiceName(),
                typeof (EyeSaviorServiceImpl));

            container.RegisterSingleton<MonitorService>();

            // A single EventAggregator is shared by every component built from this container. The
            // launcher subscribes to the quit event on this same instance through Un.Instance.
            container.RegisterInstance<IEventAggregator>(
                new EventAggregator());

            container.RegisterSingleton<ISettingsService, FileSettingsService>();
            container.RegisterSingleton<WcfManager>();
            container.RegisterSingleton<IDisplayPowerState, DisplayPowerState>();
            container.RegisterSingleton<SensorTypesDatabase, CodeSensorTypesDatabase>();
            container.RegisterSingleton<ISensorManager, SensorManager>();
            container.RegisterSingleton<DisplayPowerController>();
            container.RegisterSingleton<SensorDriversFactory, CodeSensorDriverFactory>();
            container.RegisterSingleton<SensorManagerInitializer>();
            container.RegisterSingleton<EyeSaviorController>();

            // The returned object is discarded. As a registered singleton, it stays held by the
            // container.
            container.Resolve<DisplayPowerController>();

            // Resolved from the same container, so the initializer gets the singletons registered
            // above, such as the one ISensorManager.
            SensorManagerInitializer sensorManagerInitializer = container.Resolve<SensorManagerInitializer>();
            sensorManagerInitializer.Initialize();

            WcfManager wcfManager = container.Resolve<WcfManager>();
            wcfManager.Initialize();

            Logger.Info(StringDecoder.GetStartedMessage());
        }
    }
}
