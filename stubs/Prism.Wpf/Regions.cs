// Stand-in for Prism.Regions (not served by NuGet): named regions on ContentControls, and
// navigation that puts the view registered under a name into a region.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        void RequestNavigate(string regionName, string source);
    }

    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }
    }

    public interface IRegion
    {
        IRegionNavigationService NavigationService { get; }
    }

    public interface IRegionNavigationService
    {
        IRegionNavigationJournal Journal { get; }
    }

    public interface IRegionNavigationJournal
    {
        void Clear();
    }

    public class RegionManager : IRegionManager, IRegionCollection
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        /// <summary>
        /// Regions of the one window this program shows, by name; a region made again (its view
        /// created anew) replaces the old one.
        /// </summary>
        private static readonly Dictionary<string, Region> RegionsByName = new Dictionary<string, Region>();

        /// <summary>
        /// Creates the views that navigation asks for by name.
        /// </summary>
        public static Func<string, object> ViewFactory { get; set; }

        public static void SetRegionName(DependencyObject target, string name) => target.SetValue(RegionNameProperty, name);

        public static string GetRegionName(DependencyObject target) => (string)target.GetValue(RegionNameProperty);

        private static void OnRegionNameChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            RegionsByName[(string)e.NewValue] = new Region((ContentControl)target);
        }

        public IRegionCollection Regions => this;

        public IRegion this[string regionName] => RegionsByName[regionName];

        public void RequestNavigate(string regionName, string source)
        {
            RegionsByName[regionName].Navigate(source);
        }

        private class Region : IRegion, IRegionNavigationService, IRegionNavigationJournal
        {
            private readonly ContentControl _host;
            private readonly List<string> _journal = new List<string>();

            public Region(ContentControl host)
            {
                _host = host;
            }

            public IRegionNavigationService NavigationService => this;

            public IRegionNavigationJournal Journal => this;

            public void Navigate(string viewName)
            {
                _host.Content = ViewFactory(viewName);
                _journal.Add(viewName);
            }

            public void Clear() => _journal.Clear();
        }
    }
}
