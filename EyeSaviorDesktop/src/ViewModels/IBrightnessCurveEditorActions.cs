/*
 * Curve editors expose Revert and GetPoints; the brightness editor adds a method taking LastLux
 * and MonitorBrightnessPrc.
 */
using EyeSaviorCommon.Wcf;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace EyeSaviorDesktop.ViewModels
{
    public interface ICurveEditorActions {

        void Revert();

        CalibrationCurvePoint[] GetPoints();
    }
    public interface IBrightnessCurveEditorActions : ICurveEditorActions
    {
        void UpdateValuesPointPosition(double LastLux, double MonitorBrightnessPrc);
    }
}
