using System.Windows.Controls;
using EyeSaviorDesktop.ViewModels;

namespace EyeSaviorDesktop.Views
{
    /// <summary>
    /// The main page, also shown while connecting: each time it is shown it connects to the
    /// service, which does nothing while connected.
    /// </summary>
    public partial class ViewInfo : UserControl
    {
        public ViewInfo(CommonModel commonModel)
        {
            InitializeComponent();
            Loaded += async (s, e) => await commonModel.ConnectService();
        }
    }
}
