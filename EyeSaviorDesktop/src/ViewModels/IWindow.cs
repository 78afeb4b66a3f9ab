/*
 * Declares window operations for centering on screen and ensuring visibility.
 */
namespace EyeSaviorDesktop.ViewModels
{
    public interface IWindow {
		void CenterOnScreen();
		void EnsureVisibility();
	}
}
