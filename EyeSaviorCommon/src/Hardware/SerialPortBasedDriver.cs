/*
 * Reads a sensor over a serial port on a background task and reports each parsed line, along with
 * connection changes, through DataReceived. Start cancels any earlier run and starts RunLoop with
 * a new cancellation token. RunLoop opens the port, retries every PORT_RECONNECT_DELAY_SEC after a
 * failure, and reads lines until it is cancelled. Stop cancels the token and closes the port from
 * the caller's thread. Start, Stop and WriteData share one semaphore, while RunLoop works on its
 * own local reference to the port.
 */
namespace EyeSaviorCommon.Hardware
{
    using EyeSaviorCommon.Os;
    using EyeSaviorCommon.Util;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO.Ports;
    using System.Threading;
    using System.Threading.Tasks;

    /**
     * @brief 基于SerialPort类的驱动程序示例类
     */
    public class SerialPortBasedDriver : ISensorDriver
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SerialPortBasedDriver));

        /**
         * @brief 串口重连尝试延迟
         */
        public const int PORT_RECONNECT_DELAY_SEC = 30;

        /**
         * @brief 串口连接超时
         */
        private const int PORT_CONNECT_TIMEOUT_MS = 3000;

        /**
         * @brief 当获取一次完整数据或连接断开状态 events 被触发*/
        public event EventHandler<SensorDataReceivedEventArgs> DataReceived;

        private Sensor mSensor;
        /// <summary>
        /// Set by RunLoop when it starts and cleared by Stop. WriteData uses this field, while
        /// RunLoop keeps its own local copy.
        /// </summary>
        private SerialPort mSerialPort;

        /**
         * @brief 采样间隔（毫秒）
         * @sa SensorManager.RegisterListener*/
        public int? SamplingRateMs { get; set; }

        /// <summary>
        /// Non-null only between Start and Stop. Stop uses it to tell whether there is a run to
        /// end.
        /// </summary>
        CancellationTokenSource _cts;
        Task task;

        /// <summary>
        /// Guards _cts and mSerialPort for Start, Stop and WriteData. RunLoop does not take it.
        /// </summary>
        private SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);
        /**
         * @brief 构造函数
         * @details 没有打开串口，使用Start() 开启*/
        public SerialPortBasedDriver(Sensor sensor)
        {
            mSensor = sensor;
        }

        /**
         * @brief 启动驱动并尝试连接硬件端口*/
        public void Start()
        {
            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(semaphoreSlim))
            {
                wrapper.Wait();

                // A second Start cancels the previous run. The old loop exits at its next token
                // check, which may come only after its current read or wait.
                if (_cts != null)
                {
                    try
                    {
                        _cts.Cancel();
                    }
                    catch (Exception)
                    {

                    }

                    _cts = null;
                }
            }

            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(semaphoreSlim))
            {
                wrapper.Wait();
                _cts = new CancellationTokenSource();

                // The task is LongRunning because RunLoop blocks on reads and waits for the whole
                // life of the driver. Any exception escaping RunLoop, including the
                // AggregateException from a cancelled wait, ends the task and is only logged.
                task = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        RunLoop(_cts.Token);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Hardware: Port listening task has some exception - " + ex.ToString());
                    }
                    finally
                    {
                        Trace.WriteLine("Hardware: Port listening task has finished.");
                    }
                }, _cts.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }
        }

        private void RunLoop(CancellationToken token)
        {
            Sensor sensor = mSensor;

            bool portOpened = false;

            // Set one hour in the past, so the first pass opens the port at once instead of
            // waiting 30 s.
            DateTime lastOpenTryTime = DateTime.Now.Subtract(new TimeSpan(1, 0, 0));

            mSerialPort = new SerialPort();
            SerialPort serialPort = mSerialPort;
            serialPort.PortName = sensor.PortName;
            serialPort.BaudRate = 115200;
            serialPort.Parity = Parity.None;
            serialPort.DataBits = 8;
            serialPort.StopBits = StopBits.One;
            serialPort.Handshake = Handshake.XOnXOff;
            // Reads time out after 3 s without a full line, which lets the loop check the token.
            serialPort.ReadTimeout = PORT_CONNECT_TIMEOUT_MS;
            serialPort.WriteTimeout = PORT_CONNECT_TIMEOUT_MS;

            try
            {
                while (true)
                {
                    if (!portOpened)
                    {
                        // Tries to open only if more than 30 s have passed since the last try.
                        // After a failure, the wait at the end of the loop provides that gap.
                        if ((DateTime.Now - lastOpenTryTime).TotalSeconds > PORT_RECONNECT_DELAY_SEC)
                        {
                            token.ThrowIfCancellationRequested();
                            lastOpenTryTime = DateTime.Now;

                            try
                            {
                                // try open serial port
                                serialPort.Open();
                                portOpened = true;
                                // If cancelled right after opening, the OperationCanceledException
                                // handler below returns, and the finally block closes the port.
                                token.ThrowIfCancellationRequested();

                                if (null != DataReceived)
                                {
                                    DataReceived(this, new SensorDataReceivedEventArgs(sensor, null, null, SensorConnectionState.Connected));
                                }
                            }
                            catch (OperationCanceledException)
                            {
                                return;
                            }
                            catch (System.Exception ee)
                            {
                                Trace.WriteLine("Hardware: SerialPort connect failed - " + ee.ToString());
                                // Sent on every failed attempt, so listeners may see repeated
                                // Disconnected events while the device is missing.
                                SendDisconnectedSensorEvent(sensor);
                                portOpened = false;                     
                            }                            
                        }
                    }

                    if (portOpened)
                    {
                        token.ThrowIfCancellationRequested();

                        String rawData;

                        try
                        {
                            // ReadLine blocks until a newline or the 3 s timeout. A timeout only
                            // restarts the loop, with the port still open.
                            rawData = serialPort.ReadLine().Trim();
                            token.ThrowIfCancellationRequested();
                        }
                        catch (TimeoutException)
                        {
                            continue;
                        }
                        catch (System.Exception ee)
                        {
                            Trace.WriteLine(DebugUtil.TimeStamp + " - Hardware: SerialPort-related exception happened - " + ee.ToString());
                            // Any other read error closes the port and waits before reopening it.
                            if (serialPort.IsOpen)
                            {
                                serialPort.Close();
                            }
                            portOpened = false;
                            SendDisconnectedSensorEvent(sensor);
                            continue;
                        }

                        // Without subscribers, the line is read and dropped.
                        if (DataReceived != null)
                        {
                            List<String> names = new List<String>();
                            List<float> values = new List<float>();
                            // Each line is comma separated "name=value" pairs, e.g.
                            // "lux=12.5,cct=4000" gives names lux and cct with values 12.5 and
                            // 4000; a line with a pair without "=" or a bad number is skipped. An
                            // empty line still throws and ends the loop, since a port whose device
                            // has gone may read as endless empty lines.
                            String[] rowValues = rawData.Split(',');
                            try
                            {
                                foreach (var kv in rowValues)
                                {
                                    var itemParts = kv.Split('=');
                                    var name = itemParts[0];
                                    // Only the part after the first '=' is parsed, so "lux=1=2"
                                    // yields 1. InvariantCulture keeps '.' as the decimal point
                                    // whatever the machine locale.
                                    var value = float.Parse(itemParts[1], CultureInfo.InvariantCulture);
                                    names.Add(name);
                                    values.Add(value);
                                }
                            }
                            catch (System.Exception ee) when (rawData.Length > 0)
                            {
                                Trace.WriteLine(DebugUtil.TimeStamp + " - Hardware: SerialPort line skipped - " + ee.ToString());
                                continue;
                            }
    
                            // Names and values have the same length and matching order.
                            DataReceived(this, new SensorDataReceivedEventArgs(sensor, names.ToArray(), values.ToArray(), SensorConnectionState.Connected));
                        }
                    }

                    if (!portOpened)
                    {
                        // Cancelling during this wait makes Wait throw an AggregateException,
                        // which leaves RunLoop through the finally block.
                        Task.Delay(PORT_RECONNECT_DELAY_SEC * 1000, token).Wait();
                        token.ThrowIfCancellationRequested();
                    }
                }
            }
            finally
            {
                // do not forget to close the serial port
                if (serialPort != null && serialPort.IsOpen)
                {
                    // Runs on every exit from the loop, so subscribers get a final Disconnected
                    // event, including after Stop.
                    serialPort.Close();
                }
                SendDisconnectedSensorEvent(sensor);
                Trace.WriteLine(DebugUtil.TimeStamp + " - SerialPortBasedDriver :RunLoop is finished");
            }
        }

        private void SendDisconnectedSensorEvent(Sensor sensor)
        {
            if (null != DataReceived)
            {
                // Names and values are null for connection-state events.
                DataReceived(this, new SensorDataReceivedEventArgs(sensor, null, null, SensorConnectionState.Disconnected));
            }   
        }

        /**
         * @brief 通过串口写入数据*/
        public void WriteData(string data)
        {
            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(semaphoreSlim))
            {
                wrapper.Wait();

                // Data is dropped without error when the port is not open. A write may block for
                // up to the 3 s WriteTimeout while it holds the semaphore.
                if (mSerialPort != null && mSerialPort.IsOpen)
                {
                    this.mSerialPort.WriteLine(data);
                }
            }
        }

        /**
         * @brief 停止驱动并中断硬件端口的连接*/
        public void Stop()
        {
            using (SemaphoreSlimWrapper wrapper = new SemaphoreSlimWrapper(semaphoreSlim))
            {
                wrapper.Wait();

                // Nothing happens when the driver is not running, so repeated Stop calls do
                // nothing.
                if (_cts != null)
                {
                    try
                    {
                        _cts.Cancel();
                    }
                    catch (Exception)
                    {

                    }

                    _cts = null;

                    // close any ongoing port sessions here
                    try
                    {
                        // The port is closed here as well as cancelled, since RunLoop may be
                        // blocked in ReadLine for up to 3 s.
                        if (mSerialPort != null && mSerialPort.IsOpen)
                        {
                            mSerialPort.Close();
                        }
                    }
                    catch (Exception ee)
                    {
                        Trace.WriteLine(DebugUtil.TimeStamp + " - Hardware: Close serial port failed - " + ee.ToString());
                    }
                    finally
                    { 
                        // From here on, WriteData drops its data until the next Start runs
                        // RunLoop, which creates a new port.
                        mSerialPort = null;
                    }
                }
            }
        }
    }
}
