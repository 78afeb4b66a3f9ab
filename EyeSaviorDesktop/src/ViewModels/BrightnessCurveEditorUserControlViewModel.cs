namespace EyeSaviorDesktop.ViewModels
{
    /// <summary>
    /// The brightness curve editor's view model: the live reading moves the editor's marker.
    /// </summary>
    public class BrightnessCurveEditorUserControlViewModel : CurveEditorUserControlViewModel
    {
        /// <summary>
        /// The latest lux reading, or -1 while there is none.
        /// </summary>
        public double LastLux => CommonModel.LastLux ?? -1;

        public double MonitorBrightness => CommonModel.CurrentMonitorBrightness ?? -1;

        public BrightnessCurveEditorUserControlViewModel(CommonModel commonModel) : base(commonModel)
        {
            commonModel.PropertyChanged += (s, e) =>
            {
                if ((e.PropertyName == nameof(CommonModel.LastLux) || e.PropertyName == nameof(CommonModel.CurrentMonitorBrightness))
                    && LastLux >= 0 && CurveEditorActions is IBrightnessCurveEditorActions actions)
                {
                    actions.UpdateValuesPointPosition(LastLux, MonitorBrightness);
                }
            };
        }
    }
}
