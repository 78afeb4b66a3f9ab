using System.Runtime.Serialization;

namespace EyeSaviorCommon.Wcf
{
    /// <summary>
    /// A selected monitor as saved in settings, with its brightness multiplier.
    /// </summary>
    [DataContract]
    public class MonitorRecord
    {
        [DataMember]
        public int VirtualMonitorIndex { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public double Multiplier { get; set; }
    }
}
