/*
 * Keeps the registered sensors, the selected sensor of each kind, and one driver for each sensor
 * that has listeners. RegisterSensor and UnRegisterSensor change the sensor list and post a
 * SensorManagerChanged event. RegisterListener creates and starts a driver through the factory
 * when a sensor gets its first listener, and UnregisterListener stops that driver when the last
 * listener leaves. Drivers report through SensorManager_DataReceived, which passes each reading on
 * to that sensor's listeners. Every public member takes the one semaphore, so only one caller at a
 * time touches the lists and dictionaries.
 */
namespace EyeSaviorCommon.Hardware
{
    using EyeSaviorCommon.Extension;
    using EyeSaviorCommon.Os;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Passed with SensorManagerChanged to say which sensor was registered or unregistered.
    /// </summary>
    public class SensorManagerChangedEventArgs
    {

        public Sensor Sensor { get; internal set; }

        public SensorRegistrationState SensorRegistrationState { get; internal set; }
    }

    /**
     * @class SensorManager
     * @brief 传感器管理类
     * @details 用于管理传感器的驱动程序，提供传感器的查找。监控和调用接口
     */
    public class SensorManager : ISensorManager
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SensorManager));

        /// <summary>
        /// Shared by all SensorManager instances. Each registration takes the next value, so ids
        /// start at 0 and rise by one per RegisterSensor call.
        /// </summary>
        private static long sensorIdMaker = 0;

        /**
         * @brief 传感器管理器发生改变时激发的事件
         * @details 当前传感器列表发生改变时，激发该事件。这些改变包括添加/删除传感器。
         */
        public event EventHandler<SensorManagerChangedEventArgs> SensorManagerChanged;

        /// <summary>
        /// Guards all the collections below. SemaphoreSlim is not reentrant, so no member may call
        /// another locking member while it holds the semaphore.
        /// </summary>
        private SemaphoreSlim onSensorEventSemaphoreSlim = new SemaphoreSlim(1);

        private List<SensorType> sensorTypes = new List<SensorType>();

        SensorDriversFactory sensorDriversFactory;

        /// <summary>
        /// Holds registered sensors in registration order, which GetDefaultSensor and GetSensors
        /// rely on.
        /// </summary>
        private List<Sensor> sensors = new List<Sensor>();

        /// <summary>
        /// Holds at most one selected sensor per kind. Only RegisterSensor with selected set,
        /// SetSelectedSensor and UnRegisterSensor change it.
        /// </summary>
        private Dictionary<SensorKind, Sensor> selectedSensors = new Dictionary<SensorKind, Sensor>();

        /// <summary>
        /// Keyed by Sensor, whose Equals and GetHashCode use only Id, so a sensor must have its
        /// final Id before it is used as a key. Entries are never removed, only emptied.
        /// </summary>
        private Dictionary<Sensor, List<SensorEventListener>> sensorListeners = new Dictionary<Sensor, List<SensorEventListener>>();

        /**
         * @brief 传感器对应的传感器驱动
         */
        private Dictionary<Sensor, ISensorDriver> sensorDrivers = new Dictionary<Sensor, ISensorDriver>();

        /**
         * @brief 传感器对应的采样间隔
         */
        private Dictionary<Sensor, int> sensorSamplingPeriods = new Dictionary<Sensor, int>();

        /// <summary>
        /// Used to raise SensorManagerChanged through Post instead of invoking the handlers inline
        /// in the locked section.
        /// </summary>
        private Handler handler = new Handler();

        /**
         * @brief 构造函数
         * @param [in] typesDatabase - 支持的传感器类型数据库
         * @param [in] sensorDriversFactory - 传感器驱动程序工厂类*/
        public SensorManager(SensorTypesDatabase typesDatabase, SensorDriversFactory sensorDriversFactory)
        {
            this.sensorTypes = typesDatabase.GetAllSensorTypes();
            
            this.sensorDriversFactory = sensorDriversFactory;
        }

        /**
         * @brief 返回支持的传感器类型列表
         * @return 列表
         */
        public SensorType[] SensorTypes
        {
            get
            {
                // Returns a copy, so callers cannot change the manager's own list.
                return sensorTypes.ToArray();
            }
        }

        /**
         * @brief 返回请求的传感器类型的默认传感器
         * @param [in] sensorKind - 请求传感器类型
         * @return 一个传感器，如果没有，返回Null
         */
        public Sensor GetDefaultSensor(SensorKind sensorKind)
        {
            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(onSensorEventSemaphoreSlim))
            {
                wrapper.Wait();

                // Returns the first registered sensor of the kind, whether or not it is selected,
                // or null if there is none.
                return sensors.Find(s => s.SensorType.SensorKind == sensorKind);
            }
        }

        /**
         * @brief 注册一个实际的传感器
         * @details 当前实现是动态的添加到可用传感器中的列表。
         * @param [in] newSensor - 一个实际的传感器（硬件端口已打开）
         * @param [in] selected - 是否直接作为传感器类型的默认传感器
         */
        public void RegisterSensor(Sensor newSensor, bool selected = false)
        {
            log.Info("Hardware sensor {0} is registering.".FormatWith(newSensor));
            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(onSensorEventSemaphoreSlim))
            {
                wrapper.Wait();

                // The Id is assigned under the semaphore before the sensor becomes a key anywhere.
                // A sensor registered twice gets a new Id and appears twice in the list.
                newSensor.Id = sensorIdMaker++;

                sensors.Add(newSensor);

                if (selected)
                {
                    // Replaces any earlier selection for this kind.
                    selectedSensors[newSensor.SensorType.SensorKind] = newSensor;
                }

                handler.Post(c =>
                {
                    this.SensorManagerChanged?.Invoke(this, new SensorManagerChangedEventArgs() { Sensor = newSensor, SensorRegistrationState = SensorRegistrationState.Registered });
                }, true);
            }
        }

        /**
         * @brief 取消注册传感器
         * @param [in] sensor - 一个实际的传感器
         */
        public void UnRegisterSensor(Sensor sensor)
        {
            log.Info("Hardware sensor {0} is unregistering.".FormatWith(sensor));

            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(onSensorEventSemaphoreSlim))
            {                
                wrapper.Wait();

                // The listeners and the stored sampling period for this sensor are kept, so a
                // later RegisterListener reuses them.
                sensors.Remove(sensor);

                // Clears the selection only if this sensor is the selected one. No other sensor of
                // the kind is picked in its place, so GetSelectedSensor then returns null.
                if (selectedSensors.ContainsKey(sensor.SensorType.SensorKind) && selectedSensors[sensor.SensorType.SensorKind].Equals(sensor))
                {
                    selectedSensors.Remove(sensor.SensorType.SensorKind);
                }

                if (this.sensorDrivers.ContainsKey(sensor))
                {
                    // The driver is stopped before the handler is detached. Its entry is removed
                    // so that UnregisterListener finds no driver to stop.
                    this.sensorDrivers[sensor].Stop();
                    this.sensorDrivers[sensor].DataReceived -= SensorManager_DataReceived;
                    this.sensorDrivers.Remove(sensor);
                }

                handler.Post(c =>
                {
                    this.SensorManagerChanged?.Invoke(this, new SensorManagerChangedEventArgs() { Sensor = sensor, SensorRegistrationState = SensorRegistrationState.Unregistered });
                }, true);
            }
        }

        /**
         * @brief 向传感器注册监听器
         * @details 多次调用可以造成相同的传感器有多个监听器，每个监听器一个监听器回调可以通过 {@link #unregisterListener(SensorEventListener)} 删除一次
         * @note 客户端应该在需要时注册和取消注册监听器。因为这个类不会自动取消注册监听器，即使驱动程序已经关闭，也要确保取消注册监听器。
         * @param [in] listener - 渴望得到传感器值的监听器
         * @param [in] sensor - 传感器 Sensor
         * @param [in] samplingPeriodMs - 采样间隔周期（毫秒）。驱动程序使用所有监听器中最小的采样间隔
         */
        public void RegisterListener(SensorEventListener listener, Sensor sensor, int samplingPeriodMs)
        {
            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(onSensorEventSemaphoreSlim))
            {                
                wrapper.Wait();

                // A null sensor is refused before anything is stored.
                if (sensor == null)
                {
                    throw new ArgumentException(EnglishOrChinese.LightSensorIsNull);
                }

                if (!this.sensorListeners.ContainsKey(sensor))
                {
                    this.sensorListeners[sensor] = new List<SensorEventListener>();
                }

                // The same listener added twice for one sensor is kept only once, but the second
                // call can still lower the sampling period below.
                if (!this.sensorListeners[sensor].Contains(listener))
                {
                    this.sensorListeners[sensor].Add(listener);
                }

                int? samplingRate = null;

                // Trace: a first listener with 500 ms stores 500. A second with 1000 leaves 500
                // and pushes nothing. A third with 200 stores and pushes 200. The stored value
                // only goes down, because UnregisterListener never raises it.
                if (!this.sensorSamplingPeriods.ContainsKey(sensor))
                {
                    this.sensorSamplingPeriods[sensor] = samplingPeriodMs;
                    samplingRate = samplingPeriodMs;
                }
                
                if (samplingPeriodMs < this.sensorSamplingPeriods[sensor])
                {
                    this.sensorSamplingPeriods[sensor] = samplingPeriodMs;
                    samplingRate = samplingPeriodMs;
                }

                if (!this.sensorDrivers.ContainsKey(sensor))
                {
                    // The driver is built on the first listener, or built again after
                    // UnregisterListener or UnRegisterSensor removed it. The handler is attached
                    // before Start so that early connection events reach the manager.
                    this.sensorDrivers[sensor] = sensorDriversFactory.CreateSensorDriverInstance(sensor);
                    this.sensorDrivers[sensor].DataReceived += SensorManager_DataReceived;
                    this.sensorDrivers[sensor].Start();
                    samplingRate = this.sensorSamplingPeriods[sensor];
                }

                // The rate is pushed only when it changed or the driver is new, and after the
                // driver exists, so a new driver also gets the stored period.
                if (samplingRate != null)
                {
                    this.sensorDrivers[sensor].SamplingRateMs = samplingRate;
                }
            }            
        }

        /**
         * @brief 从 SensorManager 删除与传感器相关的监听器。
         * @note 客户端应该在需要时注册和取消注册监听器。
         * @warning 当传感器不再有监听器时，对应的驱动程序会被关闭。
         * @param [in] listener - 渴望得到传感器值的监听器
         */
        public void UnregisterListener(SensorEventListener listener)
        {
            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(onSensorEventSemaphoreSlim))
            {
                wrapper.Wait();

                // Removes the listener from every sensor it was registered on. Only the list
                // contents change during the loop, not the dictionary, so the enumeration stays
                // valid.
                foreach (var kv in this.sensorListeners)
                {
                    if (kv.Value.Contains(listener))
                    {
                        kv.Value.RemoveAll(l => l == listener);
                        // A sensor already unregistered has no driver left to stop.
                        if (kv.Value.Count == 0 && this.sensorDrivers.ContainsKey(kv.Key))
                        {
                            // The emptied list stays in sensorListeners, and the next
                            // RegisterListener on this sensor creates a fresh driver.
                            this.sensorDrivers[kv.Key].Stop();
                            this.sensorDrivers[kv.Key].DataReceived -= SensorManager_DataReceived;
                            this.sensorDrivers.Remove(kv.Key);
                        }
                    }
                }
            }
        }

        /**
         * @brief 返回具有需要 ID 的传感器
         * @param [in] sensorId - 传感器 ID
         * @return 对应的传感器类型。如果没有，返回Null
         */
        public Sensor GetSensor(long sensorId)
        {
            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(onSensorEventSemaphoreSlim))
            {
                wrapper.Wait();

                // Searches only registered sensors and returns null if no sensor has this id.
                return this.sensors.Find(s => s.Id == sensorId);
            }
        }

        /**
         * @brief 返回请求的传感器类型的当前选择传感器
         * @param [in] sensorKind - 传感器类型
         * @return 一个传感器，如果没有，返回Null
         */
        public Sensor GetSelectedSensor(SensorKind sensorKind)
        {
            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(onSensorEventSemaphoreSlim))
            {
                wrapper.Wait();

                // Returns only an explicit selection and does not fall back to the default sensor.
                return this.selectedSensors.ContainsKey(sensorKind) ? this.selectedSensors[sensorKind] : null;
            }
        }

        /// <summary>
        /// Runs on whichever thread the driver raises DataReceived from.
        /// </summary>
        private void SensorManager_DataReceived(object sender, SensorDataReceivedEventArgs e)
        {
            List<SensorEventListener> listeners;

            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(onSensorEventSemaphoreSlim))
            {
                wrapper.Wait();

                // The entry always exists here, since RegisterListener creates the list before it
                // creates the driver. The copy is taken inside the locked block and the listeners
                // are called outside it, so a listener may register or unregister from within
                // OnSensorChanged.
                listeners = new List<SensorEventListener>(this.sensorListeners[e.Sensor]);
            }

            // Each listener gets its own SensorEvent, but all of them share the same Values array.
            // Connection events from the driver carry null Values.
            listeners.ForEach(l => l.OnSensorChanged(new SensorEvent() { Values = e.Values, SensorConnectionState = e.SensorConnectionState }));
        }

        /**
         * @brief 切换当前传感器
         * @details 修改传感器类型的当前选择传感器
         * @param [in] sensor - 一个实际的传感器（硬件端口已打开）
         */
        public void SetSelectedSensor(Sensor sensor)
        {
            log.Info("Hardware sensor {0} is selecting.".FormatWith(sensor));

            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(onSensorEventSemaphoreSlim))
            {
                wrapper.Wait();

                // Only sensors that are currently registered can be selected.
                if (!this.sensors.Contains(sensor))
                {
                    throw new ArgumentException(EnglishOrChinese.TheSensorIsNotAvailableInCurrentSensorManager.FormatWith(sensor.SensorType.Description));
                }

                // Replaces the previous selection for this kind without touching drivers or
                // listeners.
                selectedSensors[sensor.SensorType.SensorKind] = sensor;
            }
        }

        /**
         * @brief 返回请求的传感器类型的所有传感器
         * @param [in] sensorKind - 传感器类型
         * @return 传感器，如果没有，返回空数组
         */
        public Sensor[] GetSensors(SensorKind sensorKind)
        {
            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(onSensorEventSemaphoreSlim))
            {
                wrapper.Wait();

                // Returns a new array in registration order, which is empty when no sensor
                // matches.
                return this.sensors.Where(s => s.SensorType.SensorKind == sensorKind).ToArray();
            }
        }
    }
}
