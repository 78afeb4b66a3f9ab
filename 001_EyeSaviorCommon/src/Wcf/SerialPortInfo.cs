using System.Runtime.Serialization;

namespace EyeSaviorCommon.Wcf
{
    [DataContract]
    public class SerialPortInfo
    {
        [DataMember]
        public string PortName { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
