using System.Windows;
using System.Windows.Controls;

namespace EyeSaviorDesktop.Views
{
    /// <summary>
    /// 用户控件
    /// </summary>
    public partial class CurrentValuePoint : UserControl
    {
        /// <summary>
        /// 构造
        /// </summary>
        public CurrentValuePoint()
        {
            // Loads the XAML markup; named elements of the control exist only after this call.
            this.InitializeComponent();
        }
    }
}
