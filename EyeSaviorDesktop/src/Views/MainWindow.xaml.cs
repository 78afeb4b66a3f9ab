/*
 * Keeps the program reachable from the notification area: a tray icon's menu shuts the application
 * down, and a double-click on the icon brings the window back. Closing the window only hides it. A
 * NotificationEvent carrying ApplicationAlreadyRunning also brings the window forward, run through
 * the window's dispatcher.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using EyeSaviorCommon.Wcf;
using EyeSaviorDesktop.ViewModels;
using Prism.Events;
using Forms = System.Windows.Forms;

namespace EyeSaviorDesktop.Views
{
    /// <summary>
    /// The shell: hosts the top region and lives on in the tray when closed.
    /// </summary>
    public partial class MainWindow : Window, IWindow
    {
        private readonly Forms.NotifyIcon _notifyIcon;

        public MainWindow(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            var menu = new Forms.ContextMenuStrip();
            menu.Items.Add(Properties.Resources.MenuCloseApp, null, (s, e) => Application.Current.Shutdown());
            _notifyIcon = new Forms.NotifyIcon
            {
                // A blank placeholder: the program ships no icon of its own.
                Icon = System.Drawing.Icon.FromHandle(new Bitmap(16, 16).GetHicon()),
                Text = Properties.Resources.AppName,
                ContextMenuStrip = menu,
                Visible = true
            };
            _notifyIcon.DoubleClick += (s, e) => EnsureVisibility();

            // The true argument keeps a strong reference to the handler, so the subscription lasts
            // as long as the event aggregator.
            eventAggregator.GetEvent<NotificationEvent>().Subscribe(dataUpdated =>
            {
                if (dataUpdated == DataUpdatedEnum.ApplicationAlreadyRunning)
                {
                    // Prism runs handlers on the publishing thread by default, so the window is
                    // shown through its own dispatcher.
                    Dispatcher.BeginInvoke((Action)EnsureVisibility);
                }
            }, true);
        }

        public void CenterOnScreen()
        {
            // Centres the window within the work area, offset by its origin: a work area 1920 wide
            // starting at 0 with a window 800 wide gives Left 560.
            Left = (SystemParameters.WorkArea.Width - ActualWidth) / 2 + SystemParameters.WorkArea.Left;
            Top = (SystemParameters.WorkArea.Height - ActualHeight) / 2 + SystemParameters.WorkArea.Top;
        }

        public void EnsureVisibility()
        {
            Show();
            // Show alone does not restore a minimized window, so the state is reset before
            // Activate brings the window to the front.
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
            Activate();
        }

        /// <summary>
        /// Closing only hides the window; the tray menu ends the program.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Disposing removes the icon from the tray; otherwise it can remain there after the
            // program exits.
            _notifyIcon.Dispose();
            base.OnClosed(e);
        }
    }
}
