/*
 * Base view for curve pages; CenterMainWindow asks the main window, if it is an IWindow, to
 * EnsureVisibility.
 */
using System.Windows;
using System.Windows.Controls;
using EyeSaviorDesktop.ViewModels;

namespace EyeSaviorDesktop.Views
{
    public class CommonCurveConfiguration : UserControl
    {
        protected void CenterMainWindow()
        {
            var mainWindow = Application.Current.MainWindow as IWindow;
            mainWindow?.EnsureVisibility();
        }
    }
}
