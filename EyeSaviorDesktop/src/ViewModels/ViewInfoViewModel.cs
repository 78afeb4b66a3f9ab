/*
 * The main page's view model: only PageViewModel's shared model and navigation commands.
 */
using Prism.Regions;

namespace EyeSaviorDesktop.ViewModels
{
    public class ViewInfoViewModel : PageViewModel
    {
        public ViewInfoViewModel(CommonModel commonModel, IRegionManager regionManager) : base(commonModel, regionManager)
        {
        }
    }
}
