using System.Windows;
using EyeSaviorDesktop.ViewModels;

namespace EyeSaviorDesktop.Views
{
    public partial class CurveConfiguration : CommonCurveConfiguration
    {
        public CurveConfiguration()
        {
            InitializeComponent();
            Loaded += CurveConfiguration_Loaded;
        }

        /// <summary>
        /// Connects the page view model to the embedded editor's view model once both exist.
        /// </summary>
        private void CurveConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            ((CurveConfigurationViewModel)DataContext).CurveEditorUserControlViewModel =
                CurveEditor.DataContext as BrightnessCurveEditorUserControlViewModel;
            CenterMainWindow();
        }
    }
}
