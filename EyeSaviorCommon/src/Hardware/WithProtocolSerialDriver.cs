/*
 * Wraps a SerialPortBasedDriver with a session protocol. A long-running loop steps through Idle,
 * Connecting, Handshaking, AwaitingAck and Streaming, while ReceivedData moves the state on when
 * the port connects and when an ACK arrives, and forwards sensor data only while streaming. The
 * loop and the handler share _threadStatus and signal each other through _eventArrived; the loop
 * waits on it with a timeout set per state. When a state times out, or no data has arrived for
 * over 20 seconds, the loop stops the port, backs off and restarts from Idle. Start must run
 * before Stop, which cancels the loop's token.
 */
using App.Resources;
using log4net;
using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Os;
using EyeSaviorCommon.Util;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EyeSaviorCommon.Hardware
{
    /// <summary>
    /// プロトコルを伴うシリアルポートベースのセンサードライバ
    /// </summary>
    public class WithProtocolSerialDriver : ISensorDriver
    {
        /// <summary>
        /// Shared by all instances; messages come from StringTable texts.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(WithProtocolSerialDriver));
        // センサーからの応答を待つタイムアウト時間
        private const int ResponseWaitTimeoutMs = 7000;
        // 再試行の間隔
        private const int RetrySessionMs = 20;
        // データ受信がない場合のリトライ時間
        private const int RetrySessionMsNoData = 5000;
        // センサー
        private SerialPortBasedDriver _sensorDriver;
        // データ受信イベント
        public event EventHandler<SensorDataReceivedEventArgs> DataReceived;
        // ドライバ制御のスレッド
        private CancellationTokenSource _executingThreadCancellationTokenSource;
        /// <summary>
        /// Kept but not awaited here. Cancellation ends the loop through
        /// OperationCanceledException.
        /// </summary>
        private Task _executingThreadTask;
        // プロトコルの応答として扱う値名
        private static readonly string[] _supportValueNameList = { StringTable.GetText115(), StringTable.GetText95() };
        // 状態更新の通知
        private readonly ManualResetEvent _eventArrived = new ManualResetEvent(false);
        // 制御フラグ
        private enum DriverState { Idle, Connecting, Handshaking, AwaitingAck, Streaming }
        /// <summary>
        /// Written by both the loop thread and the receive handler without a lock; each side reads
        /// it, then sets it and signals _eventArrived.
        /// </summary>
        private DriverState _threadStatus = DriverState.Idle;
        // サンプリングレートの要求
        private int? _previousSamplingRateMs;
        /// <summary>
        /// The last requested rate. It is resent whenever it differs from _previousSamplingRateMs,
        /// which Idle clears on every new session.
        /// </summary>
        private int? _samplingRateMs;
        public int? SamplingRateMs
        {
            get
            {
                return _samplingRateMs;
            }
            set
            {
                _samplingRateMs = value;
                // Sends at once only while Streaming. Otherwise the Streaming pass of the loop
                // sends it later. Assigning null throws from value.Value after the field is
                // stored.
                SetSamplingRate(value.Value);
            }
        }

        /// <summary>
        /// Guards only _sensorPingStart between the receive handler and the loop's staleness check.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Time of the last event from the port. Null means nothing has arrived since the port last
        /// started.
        /// </summary>
        private DateTime? _sensorPingStart;

        public WithProtocolSerialDriver(Sensor sensor)
        {
            _sensorDriver = new SerialPortBasedDriver(sensor);
            // Every serial event, whatever its state, runs through ReceivedData.
            _sensorDriver.DataReceived += ReceivedData;
        }

        /// <summary>
        /// 受信したデータを処理する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="receiveFromSensorArgs"></param>
        private void ReceivedData(object sender, SensorDataReceivedEventArgs receiveFromSensorArgs)
        {
            using (var semaphore = new SemaphoreSlimWrapper(_semaphore))
            {
                semaphore.Wait();
                // Refreshed for every event, including disconnects and protocol replies, which
                // keeps the loop's staleness check from firing.
                _sensorPingStart = DateTime.Now;
            }

            // Connected events seen in Idle or Handshaking match no branch and are dropped.
            if (receiveFromSensorArgs.SensorConnectionState == SensorConnectionState.Connected)
            {
                // 通信開始
                if (_threadStatus == DriverState.Connecting)
                {
                    // 接続できたのでハンドシェイクに進ませる
                    _threadStatus = DriverState.Handshaking;
                    _log.Debug(StringTable.GetText94().FormatWith(receiveFromSensorArgs.Sensor.PortName));
                    // Wakes the loop so that it sends the session request now instead of waiting
                    // out the 7000 ms connect timeout.
                    _eventArrived.Set();
                    return;
                }
                else if (_threadStatus == DriverState.AwaitingAck)
                {
                    // ACKを待っている間
                    if (receiveFromSensorArgs.ValueNames.Length != 0 && receiveFromSensorArgs.Values.Length != 0
                        && receiveFromSensorArgs.ValueNames[0] == StringTable.GetText95())
                    {
                        // A first value above 0.5 counts as the ACK. Anything else is ignored, and
                        // the loop later times out in AwaitingAck.
                        if (receiveFromSensorArgs.Values[0] > 0.5)
                        {
                            _log.Debug(StringTable.GetText96().FormatWith(receiveFromSensorArgs.Sensor.PortName));
                            // ACKがあった
                            _threadStatus = DriverState.Streaming;
                            // Wakes the loop early, so that it enters its Streaming pass and sends
                            // any pending sampling rate.
                            _eventArrived.Set();
                            return;
                        }
                    }
                }
                else if (_threadStatus == DriverState.Streaming)
                {
                    // Replies whose first name is in _supportValueNameList are protocol traffic
                    // and are not passed to subscribers.
                    if (receiveFromSensorArgs.ValueNames.Length != 0 && _supportValueNameList.Contains(receiveFromSensorArgs.ValueNames[0]))
                    {
                        _log.Debug(StringTable.GetText97().FormatWith(receiveFromSensorArgs.ValueNames[0], receiveFromSensorArgs.Values[0]));
                        // プロトコルの応答なので通知しない
                        return;
                    }
                    else
                    {
                        // センサーデータを通知する
                        if (DataReceived != null)
                        {
                            // Only non-protocol data received while Streaming reaches subscribers.
                            DataReceived(this, receiveFromSensorArgs);
                        }
                    }
                }
            }
            else if (receiveFromSensorArgs.SensorConnectionState == SensorConnectionState.Disconnected)
            {
                // Disconnects reach subscribers in every state, before the state check below.
                _log.Debug(StringTable.GetText98().FormatWith(receiveFromSensorArgs.Sensor.PortName));
                // 通信は切断された
                if (DataReceived != null)
                {
                    DataReceived(this, receiveFromSensorArgs);
                }
                // Only a disconnect while Streaming forces a restart. In other states the loop's
                // own timeout handles it.
                if (_threadStatus == DriverState.Streaming)
                {
                    _log.Debug(StringTable.GetText99());
                    // セッション再開
                    _threadStatus = DriverState.Idle;
                    // Wakes the loop, which sees Idle and restarts the port at once.
                    _eventArrived.Set();
                }
            }
        }
        /// <summary>
        /// センサー通信の開始
        /// </summary>
        public void Start()
        {
            _log.Debug(StringTable.GetText100());
            // Cancels any loop still running before a new token source replaces the field.
            if (_executingThreadCancellationTokenSource != null)
            {
                _executingThreadCancellationTokenSource.Cancel();
            }
            _executingThreadCancellationTokenSource = new CancellationTokenSource();
            // Set before the loop starts, which may already have moved the state on.
            _threadStatus = DriverState.Idle;
            // LongRunning gives the loop its own thread, since it blocks on WaitOne and
            // Task.Delay.
            _executingThreadTask = Task.Factory.StartNew(() => { ExecutionThread(_executingThreadCancellationTokenSource.Token); }, _executingThreadCancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }
        /// <summary>
        /// スレッドの処理
        /// </summary>
        private void ExecutionThread(CancellationToken cancellationToken)
        {
            // Counts failed handshakes across restarts. It is reset only by reaching Streaming or
            // by the long back-off.
            var retryCount = 0;
            try
            {
                while (true)
                {
                    // 現在のセッションを中断して再開する必要があるときはtrue
                    var needCancelCurrentSession = false;
                    // 再処理開始までの待機时间
                    var sessionRestartWaitMs = 1000;
                    // Reset before the state is read, so that a Set from the handler after this
                    // point ends the coming WaitOne.
                    _eventArrived.Reset();
                    // Checked each pass. It ends the loop through the catch below when Stop or a
                    // new Start cancels.
                    cancellationToken.ThrowIfCancellationRequested();
                    switch (_threadStatus)
                    {
                        case DriverState.Idle:
                            {
                                _log.Debug(StringTable.GetText101());
                                // シリアルが停止中
                                _previousSamplingRateMs = null;
                                // Moves to Connecting before the port starts, and this pass then
                                // waits up to 7000 ms for the Connected event.
                                _threadStatus = DriverState.Connecting;
                                // If no Connected arrives in time, the next pass finds Connecting
                                // and restarts.
                                sessionRestartWaitMs = ResponseWaitTimeoutMs;
                                _sensorPingStart = null;
                                // Started last: its Connected event can arrive at once and must
                                // find the Connecting state.
                                _sensorDriver.Start();
                                break;
                            }
                        case DriverState.Handshaking:
                            {
                                // Gives the sensor up to 7000 ms to acknowledge.
                                sessionRestartWaitMs = ResponseWaitTimeoutMs;
                                // Set before the request, so an ack that comes at once finds it.
                                _threadStatus = DriverState.AwaitingAck;
                                // 通信開始要求
                                RequestSessionStart();
                                // If the ACK arrives in time, the handler has already moved to
                                // Streaming; otherwise the next pass finds AwaitingAck.
                                break;
                            }
                        case DriverState.Streaming:
                            {
                                // Reaching Streaming clears the handshake failure count.
                                retryCount = 0;
                                // While healthy, the loop rechecks every 30 s, or sooner when the
                                // handler signals.
                                sessionRestartWaitMs = 30000;
                                if (_samplingRateMs.HasValue)
                                {
                                    // Resends when no rate was confirmed this session or the
                                    // requested rate has changed.
                                    if (!_previousSamplingRateMs.HasValue || _previousSamplingRateMs.Value != _samplingRateMs)
                                    {
                                        SetSamplingRate(_samplingRateMs.Value);
                                    }
                                }
                                using (var semaphore = new SemaphoreSlimWrapper(_semaphore))
                                {
                                    semaphore.Wait();
                                    // Null arithmetic gives a null span. Short-circuit evaluation
                                    // means span.Value is read only when a time is set.
                                    var span = DateTime.Now - _sensorPingStart;
                                    // Example: last data 25 s ago gives 25 > 20, so the port is
                                    // stopped, the loop waits 5000 ms and restarts from Idle.
                                    if (!_sensorPingStart.HasValue || span.Value.TotalSeconds > 20)
                                    {
                                        _log.Debug(StringTable.GetText102());
                                        // 一定時間データが受信できなければ通信断と見做す
                                        needCancelCurrentSession = true;
                                        // データ受信がないので、受信回復を待つ
                                        sessionRestartWaitMs = RetrySessionMsNoData;
                                    }
                                }
                                break;
                            }
                        case DriverState.AwaitingAck:
                            {
                                // The loop only sees AwaitingAck after the 7000 ms wait ended with
                                // no ACK.
                                needCancelCurrentSession = true;
                                // Back-off trace: failures 1 and 2 wait 2000 ms; failure 3 waits
                                // 30000 ms and resets the count to 0.
                                retryCount++;
                                // ACKがない場合は数回再試行する
                                if (retryCount < 3)
                                {
                                    sessionRestartWaitMs = 2000;
                                }
                                else
                                {
                                    retryCount = 0;
                                    sessionRestartWaitMs = 30000;
                                }
                                _log.Debug(StringTable.GetText103());
                            }
                            break;
                        case DriverState.Connecting:
                            {
                                // Still Connecting means no Connected event came within the 7000
                                // ms wait.
                                _log.Debug(StringTable.GetText104());
                                // 一定時間何も処理されなければ、シリアルの監視は再開
                                sessionRestartWaitMs = 30000;
                                // Restarts the port after a 30 s pause.
                                needCancelCurrentSession = true;
                            }
                            break;
                        default:
                            {
                                // Reached only by a DriverState value outside the declared
                                // members.
                                throw new InvalidOperationException(Util.DebugUtil.TimeStamp + StringTable.GetText105());
                            }
                    }

                    if (!needCancelCurrentSession)
                    {
                        // 状態の更新を待つ
                        Trace.WriteLine(Util.DebugUtil.TimeStamp + StringTable.GetText106() + sessionRestartWaitMs.ToString());
                        // Returns early when the handler calls Set; the result is not checked,
                        // because the next pass reads the state again.
                        _eventArrived.WaitOne(sessionRestartWaitMs);
                    }
                    else
                    {
                        // Logs the back-off length before the port stops.
                        _log.Debug(StringTable.GetText107().FormatWith(sessionRestartWaitMs));
                        // シリアルを止めて時間をおき、最初の状態から再開する
                        _sensorDriver.Stop();
                        // The port stays closed during the back-off. Idle is set only afterwards,
                        // so the next pass starts the port again.
                        // GetResult throws the cancellation itself, not an AggregateException.
                        Task.Delay(sessionRestartWaitMs, cancellationToken).GetAwaiter().GetResult();
                        // Setting Idle only after the delay keeps the port closed for the whole
                        // back-off.
                        _threadStatus = DriverState.Idle;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // cancelした時の正しい挙動
                return;
            }
            finally
            {
                // Logs on every exit, whether by cancellation or by another exception.
                _log.Debug(StringTable.GetText108());
            }
        }

        /// <summary>
        /// セッション開始要求を送信する
        /// </summary>
        private void RequestSessionStart()
        {
            // Sent once per handshake attempt. A reply is awaited in AwaitingAck.
            _log.Debug(StringTable.GetText109());
            try
            {
                _sensorDriver.WriteData(StringTable.GetText95());
            }
            catch (Exception e)
            {
                // Write failures are logged and not rethrown, so the loop simply times out in
                // AwaitingAck and retries.
                _log.Error(StringTable.GetText110(), e);
            }
        }
        /// <summary>
        /// サンプリングレートの要求
        /// </summary>
        /// <param name="samplingRateMs"></param>
        private void SetSamplingRate(int samplingRateMs)
        {
            // Does nothing outside Streaming. The loop resends once streaming starts.
            if (_threadStatus == DriverState.Streaming)
            {
                _log.Debug(StringTable.GetText111().FormatWith(samplingRateMs));
                try
                {
                    _sensorDriver.WriteData(StringTable.GetText112().FormatWith(samplingRateMs));
                    // Updated only after a successful write, so a failed send is retried on the
                    // next Streaming pass.
                    _previousSamplingRateMs = samplingRateMs;
                }
                catch (Exception e)
                {
                    _log.Error(StringTable.GetText113(), e);
                }
            }
        }
        /// <summary>
        /// 制御スレッドを停止する
        /// </summary>
        public void Stop()
        {
            // The port stops before the loop's token is cancelled; the loop then exits at its next
            // check or during its delay.
            _log.Debug(StringTable.GetText114());
            _sensorDriver.Stop();
            // The token source field is cleared, so a later Start does not cancel it a second
            // time.
            _executingThreadCancellationTokenSource.Cancel();
            _executingThreadCancellationTokenSource = null;
        }
    }
}
