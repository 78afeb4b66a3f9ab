/*
 * Prism pub/sub event whose payload is a brightness value or null.
 */
using Prism.Events;

namespace EyeSaviorCommon.Display
{
    public class BrightnessEvent : PubSubEvent<float?>
    {
    }
}
