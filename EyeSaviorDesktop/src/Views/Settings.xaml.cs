/*
 * Code-behind that only loads the page's XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace EyeSaviorDesktop.Views
{
    public partial class Settings : UserControl
    {
        public Settings()
        {
            InitializeComponent();
        }
    }
}
