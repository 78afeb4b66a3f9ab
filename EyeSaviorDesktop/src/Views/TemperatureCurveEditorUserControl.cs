/*
 * Specialises the curve editor for colour temperature: values run from 1000 to 10000 on the chart,
 * the starting points come from the shared model's temperature curve, and the shared model
 * computes the curve.
 */
using System.Linq;
using System.Windows;
using EyeSaviorCommon.Wcf;
using EyeSaviorDesktop.ViewModels;

namespace EyeSaviorDesktop.Views
{
    /// <summary>
    /// The curve editor for the colour temperature curve, in kelvin.
    /// </summary>
    public class TemperatureCurveEditorUserControl : CurveEditorUserControl
    {
        protected override CalibrationCurvePoint[] InitalData =>
            ((TemperatureCurveEditorUserControlViewModel)DataContext).CommonModel.TemperatureCurvePoints.ToArray();

        protected override string ValueAxisLabel => Properties.Resources.TemperatureAxisLabel;

        protected override double MinValue => 1000;

        protected override double MaxValue => 10000;

        protected override ApproximatedValueArrays CalculateCollection(CalibrationCurvePoint[] curvePoints, float[] luxArray)
        {
            CommonModel? commonModel = null;
            // This runs on UpdateCurve's worker thread, and DataContext may only be read on the UI
            // thread, so the model is fetched through a blocking Invoke.
            Application.Current.Dispatcher.Invoke(() => commonModel = (DataContext as CurveEditorUserControlViewModel)?.CommonModel);
            return commonModel!.CalculateValuesCollection(curvePoints, luxArray);
        }
    }
}
