using System.Linq;
using System.Runtime.Serialization;

namespace EyeSaviorCommon.Wcf
{
    /// <summary>
    /// One point of a calibration curve: X is the lux level, Y the value at that level.
    /// </summary>
    [DataContract]
    public class CalibrationCurvePoint
    {
        [DataMember]
        public float X { get; set; }

        [DataMember]
        public float Y { get; set; }

        /// <summary>
        /// Values hold one more entry than lux levels: values[0] is the point at lux 0 and
        /// values[i] sits at luxLevels[i - 1]. Any other shape gives null.
        /// </summary>
        public static CalibrationCurvePoint[]? FromArrays(float[] luxLevels, float[] values)
        {
            if (luxLevels == null || values == null || values.Length != luxLevels.Length + 1)
            {
                return null;
            }
            return values.Select((v, i) => new CalibrationCurvePoint { X = i == 0 ? 0 : luxLevels[i - 1], Y = v }).ToArray();
        }

        /// <summary>
        /// The inverse of FromArrays: the first point gives only its value.
        /// </summary>
        public static CalibratioArrays ConvertToArrays(CalibrationCurvePoint[] points)
        {
            return new CalibratioArrays
            {
                LuxLevels = points.Skip(1).Select(p => p.X).ToArray(),
                BrightnessValues = points.Select(p => p.Y).ToArray()
            };
        }
    }

    public class CalibratioArrays
    {
        public float[] LuxLevels { get; set; }

        public float[] BrightnessValues { get; set; }
    }
}
