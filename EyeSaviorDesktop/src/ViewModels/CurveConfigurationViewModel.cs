using System.Collections.ObjectModel;
using EyeSaviorCommon.Wcf;
using Prism.Commands;
using Prism.Regions;

namespace EyeSaviorDesktop.ViewModels
{
    /// <summary>
    /// The brightness curve page: Apply sends the edited points to the service, Revert restores
    /// the points the editor started from.
    /// </summary>
    public class CurveConfigurationViewModel : PageViewModel
    {
        /// <summary>
        /// The embedded editor's view model, set by the page once it has loaded.
        /// </summary>
        public CurveEditorUserControlViewModel CurveEditorUserControlViewModel { get; set; }

        public DelegateCommand ApplyCommand { get; }

        public DelegateCommand RevertCommand { get; }

        public CurveConfigurationViewModel(CommonModel commonModel, IRegionManager regionManager) : base(commonModel, regionManager)
        {
            ApplyCommand = new DelegateCommand(() =>
                Apply(new ObservableCollection<CalibrationCurvePoint>(CurveEditorUserControlViewModel.CurveEditorActions.GetPoints())));
            RevertCommand = new DelegateCommand(() => CurveEditorUserControlViewModel.CurveEditorActions.Revert());
        }

        protected virtual void Apply(ObservableCollection<CalibrationCurvePoint> points)
        {
            CommonModel.CurvePoints = points;
        }
    }
}
