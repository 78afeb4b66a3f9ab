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

        /// <summary>
        /// The same port in a newly fetched list counts as the one already chosen.
        /// </summary>
        public override bool Equals(object obj) => obj is SerialPortInfo other && PortName == other.PortName;

        public override int GetHashCode() => PortName?.GetHashCode() ?? 0;
    }
}
