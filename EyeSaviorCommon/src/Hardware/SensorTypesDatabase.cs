namespace EyeSaviorCommon.Hardware
{
    using System.Collections.Generic;

    /**
     * @brief 支持的传感器类型的数据集
     */
    public abstract class SensorTypesDatabase
    {
        /**
         * @brief 获取所有支持的传感器
         * @return 传感器列表*/
        public abstract List<SensorType> GetAllSensorTypes();
    }
}
