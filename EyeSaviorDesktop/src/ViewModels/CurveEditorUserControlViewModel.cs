using Prism.Mvvm;

namespace EyeSaviorDesktop.ViewModels
{
    /// <summary>
    /// A curve editor's view model: the shared model, and the editor's own operations once the
    /// editor has loaded.
    /// </summary>
    public class CurveEditorUserControlViewModel : BindableBase
    {
        public CommonModel CommonModel { get; }

        public ICurveEditorActions CurveEditorActions { get; set; }

        public CurveEditorUserControlViewModel(CommonModel commonModel)
        {
            CommonModel = commonModel;
        }
    }
}
