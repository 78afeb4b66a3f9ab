/*
 * Adds nothing; it is the type the temperature editor auto-wires to and that its InitalData casts
 * to.
 */
namespace EyeSaviorDesktop.ViewModels
{
    public class TemperatureCurveEditorUserControlViewModel : CurveEditorUserControlViewModel
    {
        public TemperatureCurveEditorUserControlViewModel(CommonModel commonModel) : base(commonModel)
        {
        }
    }
}
