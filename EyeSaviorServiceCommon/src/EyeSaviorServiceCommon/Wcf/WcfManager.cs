/*
 * Hosts the configured service type over a named pipe at an address built from the current Windows
 * account name. Initialize closes any earlier host, then builds and opens a ServiceHost with one
 * IEyeSaviorService endpoint, so it can be called again. Stop closes the host.
 */
using log4net;
using System;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Description;
using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Wcf;
using Resources;
using Unity;

namespace EyeSaviorServiceCommon.Wcf
{
    public class WcfManager
    {
        static readonly ILog LOGGER = LogManager.GetLogger(typeof(WcfManager));

        private Type _serviceType;
        private readonly string _gatePipeAdress;
        private ServiceHost _serviceHost;

        public WcfManager([Dependency("EyeSaviorWcfService")] Type serviceType)
        {
            _serviceType = serviceType;
            _gatePipeAdress = GatePipeAddress;
        }

        /// <summary>
        /// The host's base address for the current account; clients reach the service here.
        /// </summary>
        internal static string GatePipeAddress => StringTable.GetText7().FormatWith(WindowsIdentity.GetCurrent().Name.Replace('\\', '/'));
        
        public void Initialize()
        {
            if (_serviceHost != null)
            {
                _serviceHost.Close();
            }
            _serviceHost = new ServiceHost(_serviceType, new Uri(_gatePipeAdress));
            // Named-pipe transport with security mode None; the relative endpoint address is
            // appended to the base address.
            _serviceHost.AddServiceEndpoint(typeof(IEyeSaviorService), new NetNamedPipeBinding(NetNamedPipeSecurityMode.None), StringTable.GetText8());
            _serviceHost.Open();
        }

        public void Stop()
        {
            // Requires Initialize to have run first; until then _serviceHost is null.
            _serviceHost.Close();
        }
    }
}
