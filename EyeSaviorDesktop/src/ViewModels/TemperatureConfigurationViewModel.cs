using System.Collections.ObjectModel;
using EyeSaviorCommon.Wcf;
using Prism.Regions;

namespace EyeSaviorDesktop.ViewModels
{
    /// <summary>
    /// The temperature curve page: the same as the brightness curve page, for the temperature
    /// curve.
    /// </summary>
    public class TemperatureConfigurationViewModel : CurveConfigurationViewModel
    {
        public TemperatureConfigurationViewModel(CommonModel commonModel, IRegionManager regionManager) : base(commonModel, regionManager)
        {
        }

        protected override void Apply(ObservableCollection<CalibrationCurvePoint> points)
        {
            CommonModel.TemperatureCurvePoints = points;
        }
    }
}
