using System.Windows.Controls;
using EyeSaviorDesktop.ViewModels;
using Prism.Regions;

namespace EyeSaviorDesktop.Views
{
    /// <summary>
    /// The top page: holds the content region and shows the connecting page.
    /// </summary>
    public partial class ViewInit : UserControl
    {
        public ViewInit(IRegionManager regionManager)
        {
            InitializeComponent();
            Loaded += (s, e) => regionManager.RequestNavigate(PageViewModel.ContentRegion, nameof(ViewInfo));
        }
    }
}
