/*
 * Boots the desktop app on Prism with a Unity container: it registers the navigable views and
 * shared singletons, builds the main window, then starts WCF, logging and the process service
 * manager before navigating to the first view. A "--init" first argument makes the window hide
 * straight after it is shown. If any startup step throws AddressAlreadyInUseException, the app
 * sends ApplicationAlreadyRunning through the client from GetClientToThis and shuts down.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Windows;
using EyeSaviorCommon.Service;
using log4net;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Unity;
using EyeSaviorClientCommon.Wcf;
using EyeSaviorCommon.Unity;
using EyeSaviorCommon.Wcf;
using EyeSaviorDesktop.Proc;
using EyeSaviorDesktop.ViewModels;
using EyeSaviorDesktop.Views;
using EyeSaviorDesktop.Wcf;
using Unity;
using Unity.Lifetime;

namespace EyeSaviorDesktop
{
    public class Bootstrapper : UnityBootstrapper
    {
        /// <summary>
        /// Set only by the constructor; InitializeShell reads it to decide whether the window stays
        /// visible.
        /// </summary>
        private bool openedOnStartup;

        public Bootstrapper(string[] args)
        {
            // Only the first argument is checked, so "--init" elsewhere in the list has no effect.
            if (args.Length > 0 && args[0] == "--init")
            {
                openedOnStartup = true;
            }
        }
        private static readonly ILog Log = LogManager.GetLogger(typeof(Bootstrapper));


        #region overrides

        protected override void ConfigureViewModelLocator()
        {
            base.ConfigureViewModelLocator();
            Un.SetInstance(this.Container as Unity.UnityContainer);

            Container.RegisterTypeForNavigation<ViewInit>();
            Container.RegisterTypeForNavigation<ViewInfo>();
            Container.RegisterTypeForNavigation<ServiceNotConnected>();
            Container.RegisterTypeForNavigation<CurveConfiguration>();
            Container.RegisterTypeForNavigation<TemperatureConfiguration>();
            Container.RegisterTypeForNavigation<Settings>();
            Container.RegisterTypeForNavigation<QrCode>();

            // Registers the Type object itself under the interface name, so resolving Type with
            // that name gives the implementation type, not an instance of it.
            this.Container.RegisterInstance<Type>(nameof(IEyeSaviorClientService), typeof(EyeSaviorClientServiceImpl));
            this.Container.RegisterSingleton<WcfClientManager>();
            this.Container.RegisterSingleton<CommonModel>();
            this.Container.RegisterSingleton<ProcessServiceManager>();
            // A single EventAggregator instance is registered, so every resolve of it shares the
            // same events.
            this.Container.RegisterInstance(new EventAggregator());
        }

        protected override DependencyObject CreateShell()
        {
            return this.Container.Resolve<MainWindow>();
        }

        protected override void InitializeShell()
        {
            try
            {
                // Runs before logging is configured, so a failure here happens before the log file
                // is set up.
                this.Container.Resolve<WcfClientManager>().Initialize();

                var appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var logPath = Path.Combine(appDataFolder, "PelraRio", "EyeSaviorDesktop.log");
                LogInitializer.Configure(logPath);
                LogInitializer.LogUncaughtExceptions();

                this.Container.Resolve<ProcessServiceManager>().Start();
                Log.Info("Application started successfully");


                // The window is shown before it is hidden, so on "--init" it is created but left
                // invisible.
                Application.Current.MainWindow!.Show();
                if (openedOnStartup)
                {
                    Application.Current.MainWindow!.Hide();
                }

                this.Container.Resolve<IRegionManager>().RequestNavigate(Constants.TopRegion, nameof(ViewInit));
            }
            catch (AddressAlreadyInUseException ex)
            {
                // The same singleton WcfClientManager is resolved again to build the notification
                // client.
                var notificationClientFactory = this.Container.Resolve<WcfClientManager>();
                var client = notificationClientFactory.GetClientToThis();
                client.Notify(DataUpdatedEnum.ApplicationAlreadyRunning);
                Application.Current.Shutdown();
            }
        }

        #endregion

    }
}
