/*
 * Temperature curve page that, once loaded, passes the embedded TemperatureEditor's view model to
 * its own view model and calls CenterMainWindow.
 */
using System.Windows;
using System.Windows.Controls;
using EyeSaviorDesktop.ViewModels;

namespace EyeSaviorDesktop.Views
{
    public partial class TemperatureConfiguration : CommonCurveConfiguration
    {
        public TemperatureConfiguration()
        {
            InitializeComponent();
            Loaded += TemperatureConfiguration_Loaded;
        }

        private void TemperatureConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            ((TemperatureConfigurationViewModel)DataContext).CurveEditorUserControlViewModel =
                TemperatureEditor.DataContext as TemperatureCurveEditorUserControlViewModel;
            CenterMainWindow();
        }
    }
}
