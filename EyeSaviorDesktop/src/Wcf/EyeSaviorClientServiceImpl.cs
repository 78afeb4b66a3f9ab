/*
 * Handles incoming WCF Notify calls by publishing the DataUpdatedEnum as a NotificationEvent
 * through the event aggregator.
 */
using System;
using Prism.Events;
using EyeSaviorCommon.Unity;
using EyeSaviorCommon.Wcf;
using Unity;
using ServiceBehaviorAttribute = System.ServiceModel.ServiceBehaviorAttribute;

namespace EyeSaviorDesktop.Wcf
{
    /// <summary>
    /// One service instance handles every call, and calls are not marshalled to the UI
    /// synchronization context, so Notify runs on a WCF thread.
    /// </summary>
    [ServiceBehavior(UseSynchronizationContext = false, IncludeExceptionDetailInFaults = true, InstanceContextMode = System.ServiceModel.InstanceContextMode.Single)]
    public class EyeSaviorClientServiceImpl : IEyeSaviorClientService
    {
        public void Notify(DataUpdatedEnum dataUpdated)
        {
            // Subscribers using Prism's default PublisherThread option therefore run on that WCF
            // thread.
            Un.Instance.Resolve<IEventAggregator>().GetEvent<NotificationEvent>().Publish(dataUpdated);
        }
    }
}
