/*
 * The latest illuminance and monitor brightness sent to clients; either may be null.
 */
using System.Runtime.Serialization;

namespace EyeSaviorCommon.Wcf
{
    [DataContract]
    public class CurrentValues
    {
        [DataMember]
        public float? CurrentIlluminance { get; set; }

        [DataMember]
        public float? CurrentMonitorBrightness { get; set; }
    }
}
