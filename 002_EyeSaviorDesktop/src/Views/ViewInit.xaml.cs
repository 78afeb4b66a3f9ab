using System.Windows.Controls;
using EyeSaviorDesktop.ViewModels;
using Prism.Regions;

namespace EyeSaviorDesktop.Views
{
    /// <summary>
    /// The top page: holds the content region, shows the connecting page and connects to the
    /// service.
    /// </summary>
    public partial class ViewInit : UserControl
    {
        public ViewInit(CommonModel commonModel, IRegionManager regionManager)
        {
            InitializeComponent();
            Loaded += async (s, e) =>
            {
                regionManager.RequestNavigate(PageViewModel.ContentRegion, nameof(ViewInfo));
                await commonModel.ConnectService();
            };
        }
    }
}
