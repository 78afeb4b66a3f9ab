using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using EyeSaviorClientCommon.Wcf;
using log4net;

namespace EyeSaviorDesktop.Proc
{
    /// <summary>
    /// Starts and stops the brightness service program, Bootstrap.exe beside this program.
    /// </summary>
    public class ProcessServiceManager
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ProcessServiceManager));
        private const string ServiceProgram = "Bootstrap";

        private readonly WcfClientManager _wcfClientManager;

        /// <summary>
        /// Set once this copy of the client has started the service; only then does Stop quit it.
        /// </summary>
        private bool _started;

        public ProcessServiceManager(WcfClientManager wcfClientManager)
        {
            _wcfClientManager = wcfClientManager;
        }

        /// <summary>
        /// The service takes the current local time, Base64 of its UTF-8 text, as its token.
        /// </summary>
        public void Start()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ServiceProgram + ".exe");
            var token = Convert.ToBase64String(Encoding.UTF8.GetBytes(DateTime.Now.ToString()));
            Process.Start(new ProcessStartInfo(path, token) { UseShellExecute = false, CreateNoWindow = true });
            _started = true;
            Log.Info("Service started");
        }

        public void EnsureServiceRunning()
        {
            if (Process.GetProcessesByName(ServiceProgram).Length == 0)
            {
                Start();
            }
        }

        /// <summary>
        /// Asks the service to quit, if this copy started it; with wait, gives it five seconds to end.
        /// </summary>
        public void Stop(bool wait)
        {
            if (!_started)
            {
                return;
            }
            try
            {
                _wcfClientManager.GetClient().Quit();
            }
            catch (Exception e)
            {
                Log.Error("Could not ask the service to quit", e);
            }
            if (wait)
            {
                foreach (var process in Process.GetProcessesByName(ServiceProgram))
                {
                    process.WaitForExit(5000);
                }
            }
        }
    }
}
