using Prism.Events;

namespace EyeSaviorCommon.Display
{
    // True if monitors are online
    public class MonitorOnlineStateEvent : PubSubEvent<bool>
    {
    }
}
