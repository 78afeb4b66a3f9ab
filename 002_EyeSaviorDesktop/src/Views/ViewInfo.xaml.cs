using System.Windows.Controls;

namespace EyeSaviorDesktop.Views
{
    public partial class ViewInfo : UserControl
    {
        public ViewInfo()
        {
            InitializeComponent();
        }
    }
}
