/*
 * Adds a Retry command to the page base, bound to the shared model's NavigateToServiceConnecting
 * as a method group, so it takes no parameter.
 */
using Prism.Commands;
using Prism.Regions;

namespace EyeSaviorDesktop.ViewModels
{
    public class ServiceNotConnectedViewModel : PageViewModel
    {
        public DelegateCommand RetryCommand { get; }

        public ServiceNotConnectedViewModel(CommonModel commonModel, IRegionManager regionManager) : base(commonModel, regionManager)
        {
            RetryCommand = new DelegateCommand(commonModel.NavigateToServiceConnecting);
        }
    }
}
