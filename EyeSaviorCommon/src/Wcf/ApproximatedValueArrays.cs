using System.Runtime.Serialization;

namespace EyeSaviorCommon.Wcf
{
    /// <summary>
    /// A curve preview: the adjusted values and, when the adjustment matters, the plain ones.
    /// </summary>
    [DataContract]
    public class ApproximatedValueArrays
    {
        [DataMember]
        public bool IsAdjustmentNeutral { get; set; }

        [DataMember]
        public float[] NonAdjustedArray { get; set; }

        [DataMember]
        public float[] AdjustedArray { get; set; }
    }
}
