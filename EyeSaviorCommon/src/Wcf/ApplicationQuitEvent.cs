using Prism.Events;

namespace EyeSaviorCommon.Wcf
{
    /// <summary>
    /// True asks the program to quit.
    /// </summary>
    public class ApplicationQuitEvent : PubSubEvent<bool>
    {
    }
}
