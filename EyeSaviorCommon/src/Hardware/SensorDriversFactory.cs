namespace EyeSaviorCommon.Hardware
{
    /**
     * @brief 传感器驱动程序工厂类
     * @details 用于创建和管理传感器的驱动程序的实例
     */
    public abstract class SensorDriversFactory
    {
        /**
         * @brief 为传感器创建一个新的驱动程序
         * @param [in] sensor - 传感器类型*/
        public abstract ISensorDriver CreateSensorDriverInstance(Sensor sensor);
    }
}
