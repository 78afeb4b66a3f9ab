// Stand-in for Prism.Unity (not served by NuGet): the bootstrapper that sets up the Unity
// container, the view model locator and the shell, and registration of views for navigation.
using System.Windows;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Unity;

namespace Prism.Unity
{
    public abstract class UnityBootstrapper
    {
        protected IUnityContainer Container { get; private set; }

        protected DependencyObject Shell { get; private set; }

        /// <summary>
        /// Container, view model locator, shell as the main window, its regions, then the
        /// shell's own start.
        /// </summary>
        public void Run()
        {
            Container = new UnityContainer();
            Container.RegisterSingleton<IEventAggregator, EventAggregator>();
            Container.RegisterSingleton<IRegionManager, RegionManager>();
            RegionManager.ViewFactory = name => Container.Resolve<object>(name);
            ConfigureViewModelLocator();
            Shell = CreateShell();
            Application.Current.MainWindow = (Window)Shell;
            InitializeShell();
        }

        protected virtual void ConfigureViewModelLocator()
        {
            ViewModelLocationProvider.SetDefaultViewModelFactory(type => Container.Resolve(type));
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }
    }
}

namespace Prism.Ioc
{
    public static class UnityContainerNavigationExtensions
    {
        /// <summary>
        /// Registers a view for navigation under its type name.
        /// </summary>
        public static IUnityContainer RegisterTypeForNavigation<TView>(this IUnityContainer container) =>
            container.RegisterType<object, TView>(typeof(TView).Name);
    }
}
