using Prism.Events;

namespace EyeSaviorCommon.Wcf
{
    /// <summary>
    /// Carries the kind of data that changed, to be passed on to the clients.
    /// </summary>
    public class NotificationEvent : PubSubEvent<DataUpdatedEnum>
    {
    }
}
