/*
 * Adds a command that calls the shared model's ScanMonitors; the rest is PageViewModel's
 * CommonModel binding and navigation.
 */
using Prism.Commands;
using Prism.Regions;

namespace EyeSaviorDesktop.ViewModels
{
    public class SettingsViewModel : PageViewModel
    {
        public DelegateCommand ScanMonitorsCommand { get; }

        public SettingsViewModel(CommonModel commonModel, IRegionManager regionManager) : base(commonModel, regionManager)
        {
            ScanMonitorsCommand = new DelegateCommand(() => commonModel.ScanMonitors());
        }
    }
}
