// Stand-in for Prism.Mvvm.ViewModelLocator (not served by NuGet): a view marked AutoWireViewModel
// gets the view model named after it, Views.X -> ViewModels.XViewModel, as its DataContext.
using System;
using System.Windows;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, OnAutoWireChanged));

        public static bool GetAutoWireViewModel(DependencyObject view) => (bool)view.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject view, bool value) => view.SetValue(AutoWireViewModelProperty, value);

        private static void OnAutoWireChanged(DependencyObject view, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue && view is FrameworkElement element)
            {
                var viewType = view.GetType();
                var name = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
                // A view with no matching view model throws here in this stub, whereas Prism
                // leaves the DataContext unset; Prism also maps a name ending in View to
                // XViewModel.
                var viewModelType = viewType.Assembly.GetType(name, true);
                element.DataContext = ViewModelLocationProvider.Create(viewModelType);
            }
        }
    }

    public static class ViewModelLocationProvider
    {
        private static Func<Type, object> _factory = Activator.CreateInstance;

        public static void SetDefaultViewModelFactory(Func<Type, object> factory) => _factory = factory;

        public static object Create(Type viewModelType) => _factory(viewModelType);
    }
}
