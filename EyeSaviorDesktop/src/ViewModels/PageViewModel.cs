using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;

namespace EyeSaviorDesktop.ViewModels
{
    /// <summary>
    /// A page in the content region: it binds the shared CommonModel and can move to another page.
    /// </summary>
    public class PageViewModel : BindableBase
    {
        public const string ContentRegion = "ContentRegion";

        public CommonModel CommonModel { get; }

        /// <summary>
        /// Goes to the page named by the command parameter.
        /// </summary>
        public DelegateCommand<string> NavigateCommand { get; }

        public DelegateCommand BackCommand { get; }

        public PageViewModel(CommonModel commonModel, IRegionManager regionManager)
        {
            CommonModel = commonModel;
            NavigateCommand = new DelegateCommand<string>(page => regionManager.RequestNavigate(ContentRegion, page));
            BackCommand = new DelegateCommand(() => regionManager.RequestNavigate(ContentRegion, nameof(Views.ViewInfo)));
        }
    }
}
