using System;
using System.ServiceModel;
using EyeSaviorCommon.Wcf;
using EyeSaviorServiceCommon.Wcf;
using Unity;

namespace EyeSaviorClientCommon.Wcf
{
    /// <summary>
    /// The client's side of the named pipes: the callback service the brightness service notifies,
    /// and channels to the service and to this client.
    /// </summary>
    public class WcfClientManager
    {
        private readonly Type _clientServiceType;
        private ServiceHost _serviceHost;

        /// <summary>
        /// One address per user, so a second copy of the client cannot open it.
        /// </summary>
        public string ClientServiceName { get; } = "net.pipe://localhost/EyeSaviorDesktop/" + Environment.UserName;

        public WcfClientManager([Dependency(nameof(IEyeSaviorClientService))] Type clientServiceType)
        {
            _clientServiceType = clientServiceType;
        }

        /// <summary>
        /// Throws AddressAlreadyInUseException when another copy of the client already hosts it.
        /// </summary>
        public void Initialize()
        {
            _serviceHost = new ServiceHost(_clientServiceType, new Uri(ClientServiceName));
            _serviceHost.AddServiceEndpoint(typeof(IEyeSaviorClientService), new NetNamedPipeBinding(NetNamedPipeSecurityMode.None), "");
            _serviceHost.Open();
        }

        /// <summary>
        /// A channel to the brightness service, at the address its host (WcfManager) opens.
        /// </summary>
        public IEyeSaviorService GetClient()
        {
            var address = WcfManager.GatePipeAddress + Resources.StringTable.GetText8();
            return new ChannelFactory<IEyeSaviorService>(new NetNamedPipeBinding(NetNamedPipeSecurityMode.None), new EndpointAddress(address))
                .CreateChannel();
        }

        /// <summary>
        /// A channel to the copy of the client that hosts this user's callback service.
        /// </summary>
        public IEyeSaviorClientService GetClientToThis()
        {
            return new ChannelFactory<IEyeSaviorClientService>(new NetNamedPipeBinding(NetNamedPipeSecurityMode.None), new EndpointAddress(ClientServiceName))
                .CreateChannel();
        }
    }
}
