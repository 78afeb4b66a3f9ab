/*
 * Starts the eye service only when the first argument carries a time token close to the current
 * time. It then keeps a Windows Forms message loop running until an application-quit event arrives
 * with a true payload.
 */
using System;
using System.Text;
using System.Windows.Forms;
using log4net;
using EyeSaviorCommon.Unity;
using EyeSaviorCommon.Util;
using EyeSaviorCommon.Wcf;
using EyeSaviorService;
using Prism.Events;
using TextResources;
using Unity;

namespace Bootstrap
{
    internal static class Launcher
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Launcher));

        static void Main(string[] args)
        {
            // With no arguments, Main returns at once and nothing starts.
            if (args.Length >= 1)
            {
                string token;
                try
                {
                    // args[0] must pass Base64.TryParseBase64 with UTF-8. The resulting token must
                    // also parse with DateTime.Parse to a time within 60 seconds of local now, in
                    // either direction. For example, a token 45 seconds old passes, and one 61
                    // seconds old ends the process.
                    if (!Base64.TryParseBase64(Encoding.UTF8, args[0], out token)
                        || Math.Abs((DateTime.Now - DateTime.Parse(token)).TotalSeconds) > 60)
                        return;
                }
                catch (Exception)
                {
                    // DateTime.Parse throws on unreadable text, and that ends the process without
                    // logging.
                    return;
                }

                var eyeSaviorServiceLogic = new EyeServiceLogic();

                try
                {
                    eyeSaviorServiceLogic.Start();
                }
                catch (Exception exception)
                {
                    Logger.Debug(StringDecoder.GetStartFailedMessage(), exception);
                    return;
                }

                // Passing true to Subscribe keeps a strong reference to the lambda, so the handler
                // is not collected while the loop runs. A false payload is ignored.
                Un.Instance.Resolve<IEventAggregator>().GetEvent<ApplicationQuitEvent>().Subscribe(result =>
                {
                    if(result)
                    {
                        Logger.Debug(StringDecoder.GetStoppingMessage());
                        Application.Exit();
                    }
                }, true);

                // Application.Run with no form blocks until the quit handler calls
                // Application.Exit.
                Application.Run();
            }
        }
    }
}
