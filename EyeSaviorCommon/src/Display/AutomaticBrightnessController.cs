/*
 * Turns light sensor readings into an automatic screen brightness. Each connected reading goes
 * from the nested listener into RegisterLightSensorEvent and is stored with a millisecond
 * timestamp in mAmbientLightRingBuffer. UpdateAmbientLux then compares a 10 s weighted average and
 * a 2 s weighted average against hysteresis thresholds and debounce times, and commits a new
 * ambient lux only when both averages agree. UpdateAutoBrightness maps the committed lux through
 * the interpolator, clamps the result to the configured range and calls
 * ICallbacks.UpdateBrightness when the value moves. Follow-up evaluations are queued as
 * MSG_UPDATE_AMBIENT_LUX messages, which AutomaticBrightnessHandler turns into Update calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Hardware;
using EyeSaviorCommon.Os;
using EyeSaviorCommon.Server;
using EyeSaviorCommon.Unity;
using EyeSaviorCommon.Util;
using EyeSaviorCommon.Wcf;
using TimedSamples;

using log4net;

using Unity;

using Resources=global::EyeSaviorCommon.Properties.Resources;

namespace EyeSaviorCommon.Display
{
    public class AutomaticBrightnessController
    {
        private static readonly ILog LOGGER = LogManager.GetLogger(typeof(AutomaticBrightnessController));

        /// <summary>
        /// The only message code AutomaticBrightnessHandler acts on; a message carrying
        /// MSG_BRIGHTNESS_ADJUSTMENT would make that handler throw.
        /// </summary>
        internal const int MSG_UPDATE_AMBIENT_LUX = 1;
        internal const int MSG_BRIGHTNESS_ADJUSTMENT = 2;
        /// <summary>
        /// Passed to RegisterListener as the sensor rate, and also reused in UpdateAmbientLux as a
        /// 500 ms fallback delay when no transition lies in the future.
        /// </summary>
        private const int LIGHT_SENSOR_RATE = 500;
        /// <summary>
        /// Samples older than this many milliseconds are discarded, and it is also the window of
        /// the slow average.
        /// </summary>
        private const int AMBIENT_LIGHT_HORIZON = 10000;
        /// <summary>
        /// The newest sample is weighted as if its value holds for 100 ms past the evaluation time.
        /// </summary>
        private const long AMBIENT_LIGHT_PREDICTION_TIME_MILLIS = 100L;
        /// <summary>
        /// Because it equals the horizon, the weight density x + 10000 reaches zero at 10 000 ms
        /// before now, so older samples fade out linearly across the long window.
        /// </summary>
        private const int WEIGHTING_INTERCEPT = 10000;
        /// <summary>
        /// A brightening commit needs samples above the threshold for at least 2000 ms; darkening
        /// needs 4000 ms, so the screen dims more reluctantly than it brightens.
        /// </summary>
        private const int BRIGHTENING_LIGHT_DEBOUNCE = 2000;
        /// <summary>
        /// Window of the fast average, which is also used for the first commit after warm-up.
        /// </summary>
        private const int AMBIENT_LIGHT_SHORT_HORIZON = 2000;
        private const int DARKENING_LIGHT_DEBOUNCE = 4000;

        /// <summary>
        /// Timestamp-ordered samples; all averaging and transition searches read this buffer.
        /// </summary>
        private TimedSampleBuffer mAmbientLightRingBuffer;
        private readonly int mInitialLightSensorRate;
        private int mRecentLightSamples;
        private long mLightSensorEnableTime;
        private int mAmbientLightHorizon;
        /// <summary>
        /// Receives only samples taken within the first AMBIENT_LIGHT_HORIZON ms after the sensor
        /// was enabled.
        /// </summary>
        private TimedSampleBuffer mBrighteningLightRingBuffer;
        private float mLastObservedLux;
        private long mLastObservedLuxTime;
        private AutomaticBrightnessHandler mBrightnessHandler;
        /// <summary>
        /// Last committed ambient lux; the two thresholds below are derived from it by
        /// SetAmbientLux and stay 0 until the first commit.
        /// </summary>
        private float mAmbientLux;
        private float mBrighteningLuxThreshold;
        private float mDarkeningLuxThreshold;
        private HysteresisLevels mAmbientBrightnessThresholds;
        private int mWeightingIntercept;
        /// <summary>
        /// User adjustment handed to the interpolator; it changes only through Configure.
        /// </summary>
        private float mAdjustmentValue;
        private float mScreenBrightnessRangeMinimum;
        private float mScreenBrightnessRangeMaximum;
        private AutomaticBrightnessController.ICallbacks mCallbacks;
        private long mBrighteningLightDebounceConfig;
        private long mDarkeningLightDebounceConfig;
        private ISensorManager mSensorManager;
        private bool mLightSensorEnabled;
        /// <summary>
        /// Set on every sensor event and cleared once a follow-up is scheduled, which forces
        /// UpdateAmbientLux to schedule even when the buffer holds one sample.
        /// </summary>
        private bool mWarmUp;
        private SensorConnectionState mSensorConnectionState;
        /// <summary>
        /// False until the first commit after warm-up; a disconnect or sensor removal clears it,
        /// which sends the next evaluation through the initial-commit branch again.
        /// </summary>
        private volatile bool mAmbientLuxValid;
        /// <summary>
        /// Zero, so the warm-up wait ends at the enable time itself.
        /// </summary>
        private int mLightSensorWarmUpTimeConfig;
        private LightSensorListener mSensorEventListener;
        private Sensor mLightSensor;
        private int mNormalLightSensorRate;
        private IDisplayPowerState mDisplayPowerState;
        private IBrightnessInterpolator mBrightnessInterpolator;
        private volatile bool mIsSuspended;
        /// <summary>
        /// -1 means no rate is registered, so the next SetLightSensorRate call always re-registers
        /// the listener.
        /// </summary>
        private int mCurrentLightSensorRate = -1;
        /// <summary>
        /// Starts at -1, so GetAutomaticScreenBrightness returns -1 until a brightness has been
        /// computed.
        /// </summary>
        private float mLastScreenAutoBrightness = -1f;
        /// <summary>
        /// Count 1 and not re-entrant: SetLightSensorEnabled runs while callers hold it, so it must
        /// never wait on it itself.
        /// </summary>
        private readonly SemaphoreSlim mSemaphore = new SemaphoreSlim(1);

        public bool LightSensorEnabled
        {
            get
            {
                return this.mLightSensorEnabled;
            }
        }
        public SensorConnectionState SensorConnectionState
        {
            get
            {
                return mSensorConnectionState;
            }
            private set
            {
                mSensorConnectionState = value;
            }
        }
        public bool IsAutomaticBrightnessPossible
        {
            get
            {
                // Connection state starts as Disconnected and is updated only by the listener, so
                // this stays false until the first connected reading arrives.
                return LightSensor != null
                    && SensorConnectionState == SensorConnectionState.Connected;
            }
        }
        public bool AmbientLuxValid
        {
            get
            {
                return this.mAmbientLuxValid;
            }
        }
        public IBrightnessInterpolator BrightnessInterpolator
        {
            get
            {
                using (var slimWrapper = new SemaphoreSlimWrapper(mSemaphore)) 
                {
                    // Uses the same semaphore as UpdateAutoBrightness, so the interpolator is
                    // never swapped in the middle of a calculation.
                    slimWrapper.Wait();
                    return this.mBrightnessInterpolator;
                }
            }
            set
            {
                using (var slimWrapper = new SemaphoreSlimWrapper(mSemaphore))
                {
                    slimWrapper.Wait();
                    mBrightnessInterpolator = value;
                }
            }
        }
        public Sensor LightSensor
        {
            get
            {
                return this.mLightSensor;
            }
            // Reads are unsynchronised; the setter disables the old sensor first, which
            // unregisters the listener and clears both buffers, so the new sensor starts with no
            // old samples.
            set
            {
                using (var slimWrapper = new SemaphoreSlimWrapper(mSemaphore))
                {
                    slimWrapper.Wait();
                    if (mLightSensor != null
                        && mLightSensorEnabled
                    )
                    {
                        this.SetLightSensorEnabled(false);
                    }
                    mLightSensor = value;
                    // With no sensor the controller stays disabled and the ambient lux is marked
                    // invalid.
                    if (mLightSensor == null)
                    {
                        this.mAmbientLuxValid = false;
                        return;
                    }
                    if (mLightSensor != null
                        && !mLightSensorEnabled
                    )
                    {
                        // Re-enabling registers the listener for the new sensor and restarts
                        // mLightSensorEnableTime.
                        this.SetLightSensorEnabled(true);
                    }
                }
            }
        }

        public bool IsSuspended
        {
            get
            {
                return this.mIsSuspended;
            }
            set
            {
                // The flag is written before waiting on the semaphore; suspending disables the
                // sensor, and clearing it does not re-enable it, which needs Configure(true).
                this.mIsSuspended = value;

                using (var slimWrapper = new SemaphoreSlimWrapper(mSemaphore))
                {
                    slimWrapper.Wait();
                    if (mIsSuspended && mLightSensorEnabled)
                    {
                        this.SetLightSensorEnabled(false);
                    }
                }

            }
        }

        /// <summary>
        /// Values are copied into the controller by its constructor, so changing a Config
        /// afterwards has no effect on an existing controller.
        /// </summary>
        public class Config
        {
            private AutomaticBrightnessController.ICallbacks mCallbacks;
            private float mScreenBrightnessRangeMinimum;
            private float mScreenBrightnessRangeMaximum;
            private IBrightnessInterpolator mBrightnessInterpolator;
            private IDisplayPowerState mDisplayPowerState;
            public EyeSaviorCommon.Display.AutomaticBrightnessController.ICallbacks Callbacks
            {
                get
                {
                    return this.mCallbacks;
                }
                set
                {
                    this.mCallbacks = value;
                }
            }
            public float ScreenBrightnessRangeMinimum
            {
                get
                {
                    return this.mScreenBrightnessRangeMinimum;
                }
                set
                {
                    this.mScreenBrightnessRangeMinimum = value;
                }
            }
            public float ScreenBrightnessRangeMaximum
            {
                get
                {
                    return this.mScreenBrightnessRangeMaximum;
                }
                set
                {
                    this.mScreenBrightnessRangeMaximum = value;
                }
            }
            public IBrightnessInterpolator BrightnessInterpolator
            {
                get
                {
                    return this.mBrightnessInterpolator;
                }
                set
                {
                    this.mBrightnessInterpolator = value;
                }
            }
            public IDisplayPowerState displayPowerState
            {
                get
                {
                    return this.mDisplayPowerState;
                }
                set
                {
                    this.mDisplayPowerState = value;
                }
            }
        }

        /// <summary>
        /// The sensor is looked up but not enabled here; the listener is first registered by
        /// Configure(true) or by assigning LightSensor. IDisplayPowerState and ISensorManager come
        /// from Un.Instance rather than from config.
        /// </summary>
        public AutomaticBrightnessController(Config config)
        {
            this.mBrightnessHandler = new AutomaticBrightnessHandler(this);

            mDisplayPowerState = Un.Instance.Resolve<IDisplayPowerState>();

            this.mAmbientBrightnessThresholds = new HysteresisLevels();

            this.mInitialLightSensorRate = LIGHT_SENSOR_RATE;
            this.mAmbientLightHorizon = AMBIENT_LIGHT_HORIZON;
            this.mWeightingIntercept = WEIGHTING_INTERCEPT;

            this.mAmbientLightRingBuffer = new TimedSampleBuffer(
                this.mInitialLightSensorRate, this.mAmbientLightHorizon
                );
            this.mBrighteningLightRingBuffer = new TimedSampleBuffer(
                this.mInitialLightSensorRate, this.mAmbientLightHorizon
                );
            this.mCallbacks = config.Callbacks;
            this.mSensorEventListener = new LightSensorListener(this);
            this.mScreenBrightnessRangeMinimum = config.ScreenBrightnessRangeMinimum;
            this.mScreenBrightnessRangeMaximum = config.ScreenBrightnessRangeMaximum;
            this.mBrighteningLightDebounceConfig = BRIGHTENING_LIGHT_DEBOUNCE;
            this.mDarkeningLightDebounceConfig = DARKENING_LIGHT_DEBOUNCE;
            this.mSensorManager = Un.Instance.Resolve<ISensorManager>();
            this.mLightSensorWarmUpTimeConfig = 0;
            this.mNormalLightSensorRate = LIGHT_SENSOR_RATE;
            this.mBrightnessInterpolator= config.BrightnessInterpolator;

            // Assigned to the field directly, bypassing the LightSensor setter, so nothing is
            // registered yet.
            this.mLightSensor= mSensorManager.GetSelectedSensor(SensorKind.LIGHT);
            this.SensorConnectionState= SensorConnectionState.Disconnected;

            mSensorManager.SensorManagerChanged += OnSensorManagerChanged;

            LOGGER.Info(Resources.WarmingUp);
        }

        /// <summary>
        /// Reacts to a change in the selected light sensor: no selection clears LightSensor, and a
        /// different sensor (by Equals) replaces it through the setter. The same sensor, or no
        /// sensor when none was set, leaves everything unchanged.
        /// </summary>
        private void OnSensorManagerChanged(object sender, SensorManagerChangedEventArgs e)
        {
            Sensor sensor = mSensorManager.GetSelectedSensor(SensorKind.LIGHT);

            if (sensor == null && mLightSensor != null)
            {
                // Sensor has been unregistered
                LightSensor = null;
            }
            else
            {
                if (sensor != null
                    && !sensor.Equals(mLightSensor)
                )
                {
                    LightSensor = sensor;
                }
            }
        }

        /// <summary>
        /// Entry point for each reading while the sensor is enabled and connected. Pending lux
        /// updates are removed first, so after this pass only the message scheduled by
        /// UpdateAmbientLux remains. An empty buffer means the sensor was just enabled or reset, so
        /// the rate is re-applied before the sample is stored and evaluated.
        /// </summary>
        internal void RegisterLightSensorEvent(long time, float lux)
        {
            this.mBrightnessHandler.RemoveMessages(AutomaticBrightnessController.MSG_UPDATE_AMBIENT_LUX);
            this.mWarmUp = true;
            if (this.mAmbientLightRingBuffer.Length() == 0)
            {
                this.SetLightSensorRate(this.mInitialLightSensorRate);
            }
            this.HandleLightSensorEvent(time, lux);
            this.UpdateAmbientLux(time);
        }

        /// <summary>
        /// Re-registers only when the rate differs. Unregistering first keeps the listener
        /// registered once.
        /// </summary>
        private void SetLightSensorRate(int rate)
        {
            if (rate != this.mCurrentLightSensorRate)
            {
                this.mCurrentLightSensorRate = rate;
                this.mSensorManager.UnregisterListener(mSensorEventListener);
                this.mSensorManager.RegisterListener(
                    this.mSensorEventListener, this.mLightSensor, rate
                    );
            }
        }
        /// <summary>
        /// Old samples are discarded before the new one is added, so the buffer never spans more
        /// than AMBIENT_LIGHT_HORIZON ms of history relative to the newest reading.
        /// </summary>
        private void HandleLightSensorEvent(long time, float lux)
        {
            this.mRecentLightSamples++;
            // Only samples within the first 10 000 ms after enabling go into the brightening
            // buffer.
            if (time <= this.mLightSensorEnableTime
                + this.mAmbientLightHorizon)
            {
                this.mBrighteningLightRingBuffer.Add(time, lux);
            }
            this.mAmbientLightRingBuffer.DiscardUpTo(time - this.mAmbientLightHorizon);
            this.mAmbientLightRingBuffer.Add(time, lux);
            // Remember this sample value.
            this.mLastObservedLux = lux;
            this.mLastObservedLuxTime = time;
        }

        /// <summary>
        /// Run by AutomaticBrightnessHandler when a scheduled message fires. It ages out expired
        /// samples and re-evaluates without adding a reading.
        /// </summary>
        internal void Update()
        {
            long time = DateTime.Now.GetTicksMs();
            this.mAmbientLightRingBuffer.DiscardUpTo(time - this.mAmbientLightHorizon);
            this.UpdateAmbientLux(time);
        }

        /// <summary>
        /// Decides whether the ambient lux should change and when to check again. The sensor's own
        /// readings arrive at most every 500 ms, so the scheduled message is what commits a change
        /// once its debounce time has passed.
        /// </summary>
        private void UpdateAmbientLux(long time)
        {
            // Returns before any scheduling, so this pass leaves no follow-up message.
            if (!mDisplayPowerState.MonitorsOnline)
            {
                // Do nothing
                return;
            }

            // First evaluation after enabling or after invalidation: it waits out the warm-up
            // time, then commits the fast average and pushes a brightness update.
            if (!this.mAmbientLuxValid)
            {
                long timeWhenSensorWarmedUp = this.mLightSensorWarmUpTimeConfig
                    + this.mLightSensorEnableTime;
                if (time < timeWhenSensorWarmedUp)
                {
                    // Re-runs exactly when warm-up ends.
                    mBrightnessHandler.SendEmptyMessageAtTime(
                        AutomaticBrightnessController.MSG_UPDATE_AMBIENT_LUX,
                        timeWhenSensorWarmedUp, false
                        );
                    return;
                }

                this.SetAmbientLux(
                    this.CalculateAmbientLux(
                        time, AMBIENT_LIGHT_SHORT_HORIZON
                        )
                    );
                this.mAmbientLuxValid = true;
                this.UpdateAutoBrightness(true);
            }

            // Both transition times are measured against the thresholds of the currently committed
            // lux.
            long nextBrightenTransition = this.NextAmbientLightBrighteningTransition(
                time);

            long nextDarkenTransition = this.NextAmbientLightDarkeningTransition(
                time);

            float slowAmbientLux = this.CalculateAmbientLux(
                time, AMBIENT_LIGHT_HORIZON
                );
            float fastAmbientLux = this.CalculateAmbientLux(
                time, AMBIENT_LIGHT_SHORT_HORIZON
                );

            // && binds tighter than ||, so this reads as (brighten condition) or (darken
            // condition), and each needs both averages across its threshold and its debounce time
            // elapsed.
            if (slowAmbientLux >= this.mBrighteningLuxThreshold
                && fastAmbientLux >= this.mBrighteningLuxThreshold
                && nextBrightenTransition <= time
                || slowAmbientLux <= this.mDarkeningLuxThreshold
                && fastAmbientLux <= this.mDarkeningLuxThreshold
                && nextDarkenTransition <= time
                )
            {
                // Commits the fast average, then recomputes the transitions against the new
                // thresholds so scheduling uses them.
                this.SetAmbientLux(fastAmbientLux);
                this.UpdateAutoBrightness(true);
                nextBrightenTransition = this.NextAmbientLightBrighteningTransition(
                    					 time);
                nextDarkenTransition = this.NextAmbientLightDarkeningTransition(
                                     time);
            }

            // Example: at time 5000 with transitions at 6500 and 9000, the next check is at 6500;
            // if both are at or before 5000, it is 5500.
            long nextTransitionTime = Math.Min(
                nextDarkenTransition, nextBrightenTransition
                );
            nextTransitionTime = nextTransitionTime > time
                ? nextTransitionTime : time + this.mInitialLightSensorRate;

            // mWarmUp is true after every sensor event, so a handler-driven Update with exactly
            // one sample in the buffer is the only case that schedules nothing.
            if (this.mAmbientLightRingBuffer.Length() != 1
                || this.mWarmUp
                )
            {
                Trace.WriteLine(DebugUtil.TimeStamp
                    + Resources.ExpectedToTransition
                    + (nextTransitionTime - time).ToString()
                    + Resources.DebugMillisecond
                    + this.mAmbientLightRingBuffer.Length().ToString()
                    + Resources.DebugLuxColon
                    + slowAmbientLux.ToString()
                    + Resources.ShortTermLightField
                    + fastAmbientLux.ToString()
                    );
                this.mWarmUp = false;
                this.mBrightnessHandler.SendEmptyMessageAtTime(
                    MSG_UPDATE_AMBIENT_LUX, nextTransitionTime, false
                );
                return;
            }

            Trace.WriteLine(DebugUtil.TimeStamp
                + Resources.UpdateAmbientLuxTimeFormat
                );
        }

        /// <summary>
        /// Example with the default HysteresisLevels: lux 500 gives a brightening threshold of 550
        /// and a darkening threshold of 400.
        /// </summary>
        private void SetAmbientLux(float lux)
        {
            this.mAmbientLux = lux;
            this.mBrighteningLuxThreshold = this.mAmbientBrightnessThresholds.getBrighteningThreshold(lux);
            this.mDarkeningLuxThreshold = this.mAmbientBrightnessThresholds.getDarkeningThreshold(lux);
        }

        /// <summary>
        /// Weighted mean over the last horizon ms, where each sample is weighted by the integral of
        /// (x + mWeightingIntercept) over the time its value held, x being milliseconds relative to
        /// time. Returns -1 when the buffer is empty. Example: one sample at time - 1000 gets
        /// weight WeightIntegral(100) - WeightIntegral(-1000) = 1 005 000 + 9 500 000, and the
        /// result is that sample's value.
        /// </summary>
        private float CalculateAmbientLux(long time, long horizon)
        {
            int N = this.mAmbientLightRingBuffer.Length();

            if (N == 0)
            {
                return -1f;
            }

            // If the first observation is before the specified horizon, then adjust the weight
            // to take into account an incomplete measurement.
            int firstObservationIndex = 0;
            long horizonStartTime = time - horizon;
            // Example: samples at 0, 3000 and 9000 with a horizon start of 5000 give index 1,
            // because the 3000 sample is the value still in force at 5000.
            for (int i = 0; i < N - 1; i++)
            {
                if (mAmbientLightRingBuffer.TimestampAt(i + 1)
                    > horizonStartTime)
                {
                    break;
                }
                firstObservationIndex++;
            }

            float weightedAmbientLuxTotal = 0;
            float totalWeight = 0;
            // The newest sample's interval runs from its timestamp to 100 ms past now; each older
            // sample's interval ends where the next newer one starts.
            long endTime = AMBIENT_LIGHT_PREDICTION_TIME_MILLIS;
            for (int i = N - 1; i >= firstObservationIndex; i--)
            {
                long startTime = mAmbientLightRingBuffer.TimestampAt(i);
                // The oldest counted sample is cut to the horizon start so that only its in-window
                // part is weighted.
                if (i == firstObservationIndex && startTime < horizonStartTime)
                {
                    startTime = horizonStartTime;
                }

                // Negative or zero, since samples are not newer than time.
                long duration = startTime - time;
                float weight = CalculateWeight(
                    duration, endTime);
                totalWeight += weight;
                weightedAmbientLuxTotal += mAmbientLightRingBuffer.ValueAt(i) * weight;
                endTime = duration;
            }

            return weightedAmbientLuxTotal / totalWeight;
        }

        private float CalculateWeight(long startDelta, long endDelta)
        {
            // Integral of the linear density over [startDelta, endDelta]; newer intervals
            // therefore weigh more per millisecond.
            return WeightIntegral(endDelta) - WeightIntegral(startDelta);
        }

        private float WeightIntegral(long x)
        {
            // Antiderivative x²/2 + intercept·x of the density x + intercept.
            return x * (x * 0.5f + this.mWeightingIntercept);
        }

        /// <summary>
        /// Does nothing until an ambient lux has been committed. Only the interpolator call needs
        /// the semaphore; clamping and the comparison run outside it. The callback fires only when
        /// sendUpdate is true and the clamped value differs from the last one by more than 0.0001,
        /// though mLastScreenAutoBrightness is updated either way.
        /// </summary>
        internal void UpdateAutoBrightness(bool sendUpdate)
        {
            if (!this.mAmbientLuxValid)
            {
                return;
            }

            float brightnessValue;
            float newScreenAutoBrightness;
            using (var slimWrapper = new SemaphoreSlimWrapper(mSemaphore))
            {
                slimWrapper.Wait();
                brightnessValue = this.mBrightnessInterpolator.CalculateValue(this.mAmbientLux, this.mAdjustmentValue);
            }
            newScreenAutoBrightness = this.AdjustedBrightness(brightnessValue);
            if (!(mLastScreenAutoBrightness).NearlyEqual(newScreenAutoBrightness, 0.0001f))
            {
                mLastScreenAutoBrightness= newScreenAutoBrightness;
                if (sendUpdate)
                {
                    this.mCallbacks.UpdateBrightness();
                }
            }
        }

        /// <summary>
        /// Clamps to the Config range; for example, with range 0.1..0.9 an interpolated 0.95
        /// becomes 0.9.
        /// </summary>
        private float AdjustedBrightness(float value)
        {
            return MathUtils.constrain(
                value, this.mScreenBrightnessRangeMinimum, this.mScreenBrightnessRangeMaximum
            );
        }

        /// <summary>
        /// Walks back from the newest sample while values stay above the brightening threshold.
        /// Example: samples (1000, 50), (1500, 300), (2000, 310) with threshold 200 give an
        /// earliest time of 1500 and a result of 3500. If the newest sample is not above the
        /// threshold, the result is time + 2000, which lies in the future and so never triggers.
        /// </summary>
        private long NextAmbientLightBrighteningTransition(long time)
        {
            int N = this.mAmbientLightRingBuffer.Length();
            long earliestValidTime = time;

            for (int i = N - 1; i >= 0; i--)
            {
                if (this.mAmbientLightRingBuffer.ValueAt(i)
                    <= this.mBrighteningLuxThreshold)
                {
                    break;
                }

                earliestValidTime = this.mAmbientLightRingBuffer.TimestampAt(i);
            }

            return earliestValidTime + this.mBrighteningLightDebounceConfig;
        }

        /// <summary>
        /// Mirror of the brightening search: it walks back while values stay below the darkening
        /// threshold and adds the 4000 ms debounce.
        /// </summary>
        private long NextAmbientLightDarkeningTransition(long time)
        {
            int N = this.mAmbientLightRingBuffer.Length();
            long earliestValidTime = time;
            for (int i = N - 1; i >= 0; i--)
            {
                if (this.mAmbientLightRingBuffer.ValueAt(i)
                    >= this.mDarkeningLuxThreshold)
                {
                    break;
                }
                earliestValidTime = this.mAmbientLightRingBuffer.TimestampAt(i);
            }
            return earliestValidTime + this.mDarkeningLightDebounceConfig;
        }

        /// <summary>
        /// Returns true only when the adjustment moves by more than 0.0001, which lets Configure
        /// skip needless recalculation.
        /// </summary>
        private bool SetScreenAutoBrightnessAdjustment(float adjustment)
        {
            if (!adjustment.NearlyEqual(mAdjustmentValue, 0.0001f))
            {
                mAdjustmentValue = adjustment;
                return true;
            }
            return false;
        }

        /**
         * Returns true if the light sensor has been enabled.
         */
        private bool SetLightSensorEnabled(bool enable)
        {
            // Enabling without a sensor throws. The return value is true only on an actual
            // off-to-on transition, which records the enable time and registers at the normal
            // rate.
            if (enable)
            {
                if (mLightSensor==null)
                    throw new InvalidOperationException(
                        Resources.SetLightSensorEnabledWithoutSensor
                        );
                if (!this.mLightSensorEnabled)
                {
                    LOGGER.Debug(
                        Resources.SetLightSensorEnabled_.FormatWith(enable)
                        );
                    mLightSensorEnabled = true;
                    this.mLightSensorEnableTime = DateTime.Now.GetTicksMs();
                    this.mCurrentLightSensorRate = this.mNormalLightSensorRate;
                    this.mSensorManager.RegisterListener(
                        this.mSensorEventListener, mLightSensor, mCurrentLightSensorRate
                        );

                    return true;
                }
            }
            else
            {
                // Disabling clears both buffers and pending lux messages and resets the rate to
                // -1. mAmbientLuxValid and mAmbientLux are kept, so a later re-enable skips the
                // initial-commit branch.
                if (this.mLightSensorEnabled)
                {
                    LOGGER.Debug(
                        Resources.SetLightSensorEnabled_.FormatWith(enable)
                        );
                    mLightSensorEnabled = false;
                    this.mRecentLightSamples = 0;
                    this.mAmbientLightRingBuffer.Clear();
                    this.mBrighteningLightRingBuffer.Clear();
                    this.mCurrentLightSensorRate = -1;
                    this.mBrightnessHandler.RemoveMessages(
                        AutomaticBrightnessController.MSG_UPDATE_AMBIENT_LUX);
                    this.mSensorManager.UnregisterListener(
                        this.mSensorEventListener);
                }
            }
            return false;
        }

        /// <summary>
        /// Clears samples, pending messages and the listener registration under the semaphore.
        /// mLightSensorEnabled is left as it is.
        /// </summary>
        public void Reset()
        {
            using (var slimWrapper = new SemaphoreSlimWrapper(mSemaphore))
            {
                slimWrapper.Wait();
                mRecentLightSamples = 0;
                mAmbientLightRingBuffer.Clear();
                mBrighteningLightRingBuffer.Clear();
                mCurrentLightSensorRate = -1;
                mBrightnessHandler.RemoveMessages(MSG_UPDATE_AMBIENT_LUX);
                mSensorManager.UnregisterListener(
                    mSensorEventListener);
            }
        }

        /// <summary>
        /// The enable step runs under the semaphore; the adjustment and the recalculation do not.
        /// The recalculation passes false, so a change made here updates the cached brightness
        /// without calling back. Configure(true) throws when no sensor is set.
        /// </summary>
        public void Configure(bool enable, float adjustment)
        {
            bool changed = false;

            using (var slimWrapper = new SemaphoreSlimWrapper(mSemaphore))
            {
                slimWrapper.Wait();

                changed = SetLightSensorEnabled(enable);
            }

            changed |= SetScreenAutoBrightnessAdjustment(adjustment);
            if (changed)
            {
                this.UpdateAutoBrightness(false);
            }
        }
        /// <summary>
        /// Returns the cached value from the last UpdateAutoBrightness, or -1 before the first one.
        /// </summary>
        public float GetAutomaticScreenBrightness()
        {
            return this.mLastScreenAutoBrightness;
        }
        /// <summary>
        /// Builds brightness curves for luxArray with the given interpolator, clamped to the Config
        /// range and using the current adjustment. An empty luxArray throws when the first element
        /// is read.
        /// </summary>
        public ApproximatedValueArrays CalculateBrightnessCollection(
            IBrightnessInterpolator bi, float[] luxArray)
        {
            float adj = mAdjustmentValue;
            bool nearlyZero = adj.NearlyEqual(0, 0.1f);
            bool absolutelyZero = adj.NearlyEqual(0, 0.0001f);
            List<float> lightWithBoost = luxArray.Select<float, float>(
                lux =>
                {
                    float calculateValue = bi.CalculateValue(lux, adj);
                    return AdjustedBrightness(calculateValue);
                }
                ).ToList();
            // Duplicating the first element makes each array one longer than luxArray; for
            // example, lux {10, 100} gives {b10, b10, b100}.
            lightWithBoost.Insert(0, lightWithBoost[0]);
            float[] boosted = lightWithBoost.ToArray();
            float[] nonBoosted = null;
            // The unadjusted series is built only when the adjustment is at least 0.1 from zero;
            // an adjustment of 0.05 leaves NonAdjustedArray null, even though IsAdjustmentNeutral
            // (tolerance 0.0001) is false.
            if (!nearlyZero)
            {
                List<float> light = luxArray.Select<float, float>(
                (lux =>
                {
                    float calculateValue = bi.CalculateValue(lux, 0);
                    return AdjustedBrightness(calculateValue);
                })).ToList();
                light.Insert(0, lightWithBoost[0]);
                nonBoosted = light.ToArray();
            }

            return new ApproximatedValueArrays
            {
                IsAdjustmentNeutral = absolutelyZero,
                NonAdjustedArray = nonBoosted,
                AdjustedArray = boosted
            };
        }

        /// <summary>
        /// Same shape as CalculateBrightnessCollection but with adjustment 0 and no range clamping;
        /// the result is always reported as neutral and has no unadjusted array.
        /// </summary>
        public ApproximatedValueArrays CalculateValuesCollection(
            IBrightnessInterpolator bi, float[] luxArray)
        {
            List<float> lightWithBoost = luxArray.Select<float, float>(
                lux =>
                {
                    float calculateValue = bi.CalculateValue(lux, 0);
                    return calculateValue;
                }
                ).ToList();
            lightWithBoost.Insert(0, lightWithBoost[0]);
            float[] boosted = lightWithBoost.ToArray();
            float[] nonBoosted = null;
            return new ApproximatedValueArrays
            {
                IsAdjustmentNeutral = true,
                NonAdjustedArray = nonBoosted,
                AdjustedArray = boosted
            };
        }

        /// <summary>
        /// Receives sensor events for the controller and reaches its private fields directly.
        /// </summary>
        private class LightSensorListener : SensorEventListener
        {
            private readonly AutomaticBrightnessController mController;

            public LightSensorListener(AutomaticBrightnessController controller)
            {
                this.mController = controller;
            }

            public void OnSensorChanged(SensorEvent sensorEvent)
            {
                // Updated on every event, connected or not, so IsAutomaticBrightnessPossible
                // follows the latest report.
                mController.SensorConnectionState = sensorEvent.SensorConnectionState;

                // Invalidating forces the next connected reading to go through the warm-up branch
                // and commit a fresh lux.
                if (sensorEvent.SensorConnectionState == SensorConnectionState.Disconnected
                    && mController.mAmbientLuxValid)
                {
                    // Sensor has been disconnected. Disable operation.
                    mController.mAmbientLuxValid = false;
                }

                if (mController.LightSensorEnabled
                    && sensorEvent.SensorConnectionState == SensorConnectionState.Connected
                    )
                {
                    // Stamps the sample with the local clock in milliseconds, the same clock
                    // Update and SetLightSensorEnabled use, so buffer timestamps stay comparable.
                    // Only the first value of the event is read as lux.
                    long time = DateTime.Now.GetTicksMs();
                    float lux = sensorEvent.Values[0];
                    Trace.WriteLine(DebugUtil.TimeStamp + Resources.DebugLuxRead + lux.ToString()
                        );
                    mController.RegisterLightSensorEvent(time, lux);
                }
            }
        }

        /// <summary>
        /// Implemented by DisplayPowerController; it is called only from UpdateAutoBrightness with
        /// sendUpdate set to true.
        /// </summary>
        public interface ICallbacks
        {
            void UpdateBrightness();
        }
    }
}
