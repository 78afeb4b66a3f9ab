/*
 * Turns brightness requests into work for the brightness strategy. RequestPowerState stages a copy
 * of the caller's request as the pending request and sends one MSG_UPDATE_POWER_STATE message;
 * DisplayControllerHandler then calls UpdatePowerState, which copies the pending request into the
 * active one and passes it to AndroidStrategy.Perform outside the lock.
 * AutomaticBrightnessController callbacks, monitor-online events, interpolator changes and
 * resuming from suspension all reach the same path through SendUpdatePowerState. mLock guards the
 * request fields and flags, and while suspended, requests throw and updates return early.
 */
using System;

using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Os;
using EyeSaviorCommon.Service;
using EyeSaviorCommon.Settings;
using EyeSaviorCommon.Unity;
using EyeSaviorCommon.Wcf;

using log4net;

using Prism.Events;

using System.Diagnostics;
using System.Threading;
using Resources = global::EyeSaviorCommon.Properties.Resources;

namespace EyeSaviorCommon.Display
{
    public class DisplayPowerController : AutomaticBrightnessController.ICallbacks
    {
        #region field property

        private static readonly ILog LOGGER = LogManager.GetLogger(typeof(DisplayPowerController));

        private const int MSG_UPDATE_BRIGHTNESS = 1;
        public const int MSG_UPDATE_POWER_STATE = 1;
        public const int MSG_PROXIMITY_SENSOR_DEBOUNCED = 2;
        public const int MSG_SCREEN_ON_UNBLOCKED = 3;
        public const int MSG_SCREEN_OFF_UNBLOCKED = 4;
        private const int BRIGHTNESS_RAMP_RATE_FAST = 180;
        private const int BRIGHTNESS_RAMP_RATE_SLOW = 60;

        /// <summary>
        /// Staged request; null until the first RequestPowerState, and set back to null when the
        /// strategy throws InvalidOperationException, which stops updates until the next request.
        /// </summary>
        private DisplayPowerRequest mPendingRequestLocked;
        // True if the pending request has changed since the last update.
        private bool mPendingRequestChangedLocked;
        // True if a power state update has been requested.
        private bool mPendingUpdatePowerStateLocked;
        // Our handler.
        private DisplayControllerHandler mHandler;
        /// <summary>
        /// Active request, created from the pending one on the first UpdatePowerState and
        /// afterwards overwritten in place.
        /// </summary>
        private DisplayPowerRequest mPowerRequest;
        private IBrightnessStrategy mBrightnessStrategy;
        private ISettingsService mSettingsService;
        private volatile bool mIsSuspended;
        private IEventAggregator mEventAggregator;

        public bool IsSuspended
        {
            get
            {
                return mIsSuspended;
            }
            set
            {
                // Only a change from suspended to not suspended sends an update, so the current
                // request is applied again on resume.
                bool changed = mIsSuspended != value;
                mIsSuspended = value;
                mBrightnessStrategy.IsSuspended = mIsSuspended;
                if (!mIsSuspended & changed)
                {
                    SendUpdatePowerState();
                }
            }
        }

        /// <summary>
        /// Gets the current value of the screen brightness or, rarely, null when it is unknown.
        /// </summary>
        public float? CurrentMonitorBrightness
        {
            get
            {
                // Reads straight from the strategy, without taking either lock.
                return mBrightnessStrategy.CurrentScreenBrightness;
            }
        }

        private readonly object mLock = new object();
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1);
        #endregion

        #region Ctor
        public DisplayPowerController(ISettingsService settingsService, IEventAggregator eventAggregator)
        {
            mSettingsService = settingsService;
            mEventAggregator = eventAggregator;
            mHandler = new DisplayControllerHandler(this);

            SplineBrigtnessInterpolator interpolator = ConstructInterpolator();

            mBrightnessStrategy = new AndroidStrategy(this, interpolator);

            // Only the online transition triggers an update; with true, Prism keeps a strong
            // reference to the handler.
            eventAggregator.GetEvent<MonitorOnlineStateEvent>().Subscribe(UpdateBrigtness, true);

            LOGGER.Info(Resources.WarmingUp);
        }

        #endregion

        #region Public

        /// <summary>
        /// Uses the stored calibration curve when one exists and the default arrays otherwise. The
        /// spline is built with clamping, so brightness values are limited to 0..1.
        /// </summary>
        public SplineBrigtnessInterpolator ConstructInterpolator()
        {
            CalibrationCurvePoint[] curve = mSettingsService.GetValue<CalibrationCurvePoint[]>(DomainKeys.BRIGHTNESS_CURVE);
            float[] lux;
            float[] screenBrightness;

            if (curve == null)
            {
                lux = Constants.DEFAULT_LUX_LEVELS;
                screenBrightness = Constants.DEFAULT_BRIGHTNESS_VALUES;
            }
            else
            {
                CalibratioArrays converted = CalibrationCurvePoint.ConvertToArrays(curve);
                lux = converted.LuxLevels;
                screenBrightness = converted.BrightnessValues;
            }

            SplineBrigtnessInterpolator interpolator = new SplineBrigtnessInterpolator(
                DisplayFun.CreateAutoBrightnessSpline(lux, screenBrightness)
                );
            return interpolator;
        }

        /// <summary>
        /// ICallbacks implementation: a committed ambient change from AutomaticBrightnessController
        /// becomes a normal power-state update.
        /// </summary>
        public void UpdateBrightness()
        {
            this.SendUpdatePowerState();
        }

        public void Reset()
        {
            // mLock as well, which UpdatePowerState holds while it reads the same fields.
            lock (mLock)
            using (var slimWrapper = new SemaphoreSlimWrapper(semaphore))
            {
                slimWrapper.Wait();
                // Guarantees a pending request exists by copying the active one.
                if (mPendingRequestLocked == null)
                {
                    mPendingRequestLocked = new DisplayPowerRequest();
                    mPendingRequestLocked.copyFrom(mPowerRequest);
                }
                // The neutral values go into the active request, and the changed flag makes the
                // next UpdatePowerState copy the pending request over it.
                mPowerRequest.ScreenAutoBrightnessAdjustment = -1f;
                mPowerRequest.ScreenBrightness = 0;
                mPendingRequestChangedLocked = true;
            }

            // Runs after both locks are released, followed by a fresh update.
            mBrightnessStrategy.Reset();
            this.SendUpdatePowerState();
        }

        /// <summary>
        /// The caller's object is copied, so later changes to it have no effect. A request equal to
        /// the pending one is ignored, and while a change is already flagged, only the copy is
        /// updated because a message is already on its way.
        /// </summary>
        public void RequestPowerState(DisplayPowerRequest request, bool ignoreChecks = false)
        {
            lock (mLock)
            {
                if (this.IsSuspended)
                {
                    throw new System.InvalidOperationException(Resources.UpdatePowerState_StateIsSuspended);
                }
                using (var slimWrapper = new SemaphoreSlimWrapper(semaphore))
                {
                    slimWrapper.Wait();
                    bool changed = false;
                    if (mPendingRequestLocked == null)
                    {
                        mPendingRequestLocked = new DisplayPowerRequest(request);
                        changed = true;
                    }
                    else if (!mPendingRequestLocked.Equals(request))
                    {
                        mPendingRequestLocked.copyFrom(request);
                        changed = true;
                    }

                    if (changed && !mPendingRequestChangedLocked)
                    {
                        mPendingRequestChangedLocked = true;
                        SendUpdatePowerStateLocked();
                    }
                }
            }
        }

        public void SendUpdatePowerState()
        {
            lock (mLock)
            {
                SendUpdatePowerStateLocked();
            }
        }
        /// <summary>
        /// Caller must hold mLock. The pending-update flag folds any number of calls into one
        /// message until UpdatePowerState clears it.
        /// </summary>
        private void SendUpdatePowerStateLocked()
        {
            if (!mPendingUpdatePowerStateLocked)
            {
                mPendingUpdatePowerStateLocked = true;
                Message msg = new Message() { What = MSG_UPDATE_POWER_STATE, Async = true };
                mHandler.Send(msg);
            }
        }

        /// <summary>
        /// Updates the power state.
        /// </summary>
        internal void UpdatePowerState()
        {
            bool brightnessAdjustmentChanged = false;

            lock (mLock)
            {
                // Cleared first, so requests that arrive while this pass runs queue another pass.
                mPendingUpdatePowerStateLocked = false;

                if (IsSuspended)
                {
                    return;
                }

                if (mPendingRequestLocked == null)
                {
                    // No valid request
                    return;
                }

                if (mPowerRequest == null)
                {
                    mPowerRequest = new DisplayPowerRequest(mPendingRequestLocked);
                    mPendingRequestChangedLocked = false;
                }
                else if (mPendingRequestChangedLocked)
                {
                    // Compared with a 0.0001 tolerance before the copy, so Perform is told whether
                    // the user adjustment really moved.
                    brightnessAdjustmentChanged =
                        !mPowerRequest.ScreenAutoBrightnessAdjustment.NearlyEqual(
                            mPendingRequestLocked.ScreenAutoBrightnessAdjustment,
                            0.0001f);

                    mPowerRequest.copyFrom(mPendingRequestLocked);

                    mPendingRequestChangedLocked = false;
                }
            }

            try
            {
                // Runs outside mLock, so requests can be staged while the strategy works.
                mBrightnessStrategy.Perform(mPowerRequest, brightnessAdjustmentChanged);
            }
            catch (System.InvalidOperationException ioe)
            {
                lock (mLock)
                {
                    System.Diagnostics.Trace.TraceError(
                        Resources.BrightnessStrategyException + ioe.ToString()
                        );
                    mPendingRequestLocked = null;
                }
            }


        }


        /// <summary>
        /// Swaps the strategy's interpolator and writes its last or neutral adjustment into both
        /// the active and pending requests. Both receive the same value, so the next
        /// UpdatePowerState sees no adjustment difference between them. A null interpolator is
        /// rejected only after it has been logged.
        /// </summary>
        public void ChangeInterpolator(IBrightnessInterpolator interpolator)
        {
            LOGGER.Debug(Resources.ChangeInterpolatorFormat.FormatWith(interpolator));
            if (interpolator == null)
            {
                throw new System.ArgumentException(Resources.ArgumentNullKey);
            }

            lock (mLock)
            {
                mBrightnessStrategy.BrightnessInterpolator = interpolator;

                float last = interpolator.LastOrNeutralAdjustment;

                if (mPowerRequest != null)
                {
                    mPowerRequest.ScreenAutoBrightnessAdjustment = last;
                }
                if (mPendingRequestLocked != null)
                {
                    mPendingRequestLocked.ScreenAutoBrightnessAdjustment = last;
                }
            }
            this.SendUpdatePowerState();
        }

        /// <summary>
        /// Builds a temporary clamped interpolator from the given curve for preview values; the
        /// strategy's active interpolator is not changed.
        /// </summary>
        public ApproximatedValueArrays CalculateBrightnessCollection
            (CalibrationCurvePoint[] curvePoints, float[] luxArray)
        {

            CalibratioArrays arrays = CalibrationCurvePoint.ConvertToArrays(curvePoints);

            SplineBrigtnessInterpolator interpolator
                = new SplineBrigtnessInterpolator(DisplayFun.CreateAutoBrightnessSpline(arrays.LuxLevels, arrays.BrightnessValues));

            return mBrightnessStrategy.CalculateBrightnessCollection(interpolator, luxArray);
        }


        /// <summary>
        /// Same as CalculateBrightnessCollection, but the spline is built without clamping, so raw
        /// curve values come back.
        /// </summary>
        public ApproximatedValueArrays CalculateValuesCollection
            (CalibrationCurvePoint[] curvePoints, float[] luxArray)
        {

            CalibratioArrays arrays = CalibrationCurvePoint.ConvertToArrays(curvePoints);

            SplineBrigtnessInterpolator interpolator
                = new SplineBrigtnessInterpolator(DisplayFun.CreateAutoBrightnessSpline(arrays.LuxLevels, arrays.BrightnessValues, false));

            return mBrightnessStrategy.CalculateValuesCollection(interpolator, luxArray);
        }

        #endregion

        #region Util
        private static readonly int[] BRIGHTNESS_RANGE_BOUNDARIES = new int[] {
            10, 50, 100, 200, 400, 500, 800, 1000, 1600, 3000, 10000 };
        private static readonly int[] BRIGHTNESS_VALUES = new int[] {
            22, 38, 47, 63, 85, 94, 110, 126, 162, 196, 250, 255 };

        private void UpdateBrigtness(bool monitorsOnline)
        {
            if (monitorsOnline)
            {
                SendUpdatePowerState();
            }
        }
        #endregion
    }
}
