namespace EyeSaviorCommon.Hardware
{
    using EyeSaviorCommon.Extension;
    using System.Linq;

    /**
     * @brief 传感器类
     */
    public class Sensor
    {
        /**
         * @brief 传感器序列号
         */
        public long Id { get; internal set; } = 0;

        /**
         * @brief 串口名称
         */
        public string PortName { get; private set; }

        /**
         * @brief 传感器类型
         */
        public SensorType SensorType { get; private set; }

        /**
         * @brief 构造函数
         * @param [in] portName - 传感器端口名称
         * @param [in] sensorType - 传感器类型
         */
        public Sensor(string portName, SensorType sensorType)
        {
            this.PortName = portName;
            this.SensorType = sensorType;
        }

        /**
         * @brief Overridden from object*/
        public override bool Equals(object obj)
        {
            // Equality and hashing use only Id, so two sensors on different ports compare equal
            // until RegisterSensor assigns distinct ids; every new Sensor starts at 0.
            Sensor other = obj as Sensor;
            return other != null && this.Id == other.Id;
        }

        /**
         * @brief Overridden from object*/
        public override int GetHashCode()
        {
            // Consistent with Equals: equal Ids give equal hashes, which the manager's
            // dictionaries keyed by Sensor rely on.
            return 2108858624 + this.Id.GetHashCode();
        }

        /**
         * @brief Overridden from object*/
        public override string ToString()
        {
            // Example: Id 3 on port COM4 formats as "3@COM4(" followed by the SensorType text and
            // ")".
            return "{0}@{1}({2})".FormatWith(this.Id, this.PortName, this.SensorType);
        }
    }
}
