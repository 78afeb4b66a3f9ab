using EyeSaviorDesktop.Proc;
using log4net;
using Prism.Unity;
using System.Windows;
using Unity;

namespace EyeSaviorDesktop
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Application));

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            new Bootstrapper(e.Args).Run();
        }


        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            EyeSaviorCommon.Unity.Un.Instance.Resolve<ProcessServiceManager>().Stop(true);
            log.Info(EyeSaviorCommon.GlobalValue.UNITY_EXIT);
        }
    }
}
