/*
 * Drives screen brightness toward a target taken from automatic (ambient-lux) brightness or from
 * the request's manual brightness, and moves the screen there with a RampAnimator. The constructor
 * builds an AutomaticBrightnessController with this object as its callbacks, and resolves the
 * display power state, event aggregator and monitor service from the container. Perform holds the
 * shared semaphore while it configures the controller, picks a target and a ramp rate, and starts
 * the animation only while monitors are online. The nested listener writes each animated value to
 * the display power state and CurrentScreenBrightness, publishes a BrightnessEvent, and on
 * completion asks the outer callbacks to update brightness.
 */
using App.Resources;
using TimedSamples;
using EyeSaviorCommon.Monitor;
using EyeSaviorCommon.Os;
using EyeSaviorCommon.Server;
using EyeSaviorCommon.Util;
using EyeSaviorCommon.Wcf;
using Prism.Events;
using System;
using System.Diagnostics;
using System.Threading;
using Unity;

namespace EyeSaviorCommon.Display
{
    /// <summary>
    /// Androidからのポート
    /// </summary>
    public class AndroidStrategy : AutomaticBrightnessController.ICallbacks, IBrightnessStrategy
    {
        #region ComputerMode
        // 表示電源状態
        internal IDisplayPowerState displayPowerState;

        // Prism
        private IEventAggregator eventAggregator;

        // Android専用アニメーター
        private RampAnimator mScreenBrightnessRampAnimator;

        /// <summary>
        /// Lower bound of the brightness range unless the clamped default minimum is negative, in
        /// which case the range starts at 0.
        /// </summary>
        private const float PossibleBrightnessMin = 0.01f;
        /// <summary>
        /// Ramp rate for manual targets and for the first automatic target, or the first after the
        /// adjustment changes.
        /// </summary>
        private const float RampRateDefault = 0.706f;
        /// <summary>
        /// Ramp rate for repeated automatic targets whose manual adjustment is unchanged, so that
        /// small lux-driven changes move more slowly.
        /// </summary>
        private const float RampRateSlow = 0.235f;
        /// <summary>
        /// Copy of the controller's configured range, used by ClampScreenBrightness for both
        /// automatic and manual targets.
        /// </summary>
        private float mScreenBrightnessMinimum;
        private float mScreenBrightnessMaximum;
        private float mScreenBrightnessRampRate;
        private float mScreenBrightnessRampRateSlow;
        /// <summary>
        /// Created in the constructor from a config whose Callbacks is this object, so the
        /// controller's UpdateBrightness calls come back here.
        /// </summary>
        private AutomaticBrightnessController mAutomaticBrightnessController;
        // 自動輝度を使用しているか
        private volatile bool mUsingScreenAutoBrightness;
        // 輝度更新のコールバック
        private AutomaticBrightnessController.ICallbacks mCallbacks;
        /// <summary>
        /// Volatile because the property may be set from a thread other than the one running
        /// Perform.
        /// </summary>
        private volatile bool mSuspended;
        /// <summary>
        /// The getter reads only the local flag. The setter also pushes the value into the
        /// controller, so both stay in step.
        /// </summary>
        public bool IsSuspended { /* suspend指示を受けたら無効化 */
            get
            {
                return mSuspended;
            }
            set
            {
                mSuspended = value;
                mAutomaticBrightnessController.IsSuspended = value;
            }
        }

        /// <summary>
        /// The getter reads the controller without the semaphore. The setter takes it so that it
        /// cannot interleave with Perform.
        /// </summary>
        public IBrightnessInterpolator BrightnessInterpolator
        {
            get
            {
                return mAutomaticBrightnessController.BrightnessInterpolator;
            }
            set
            {
                using (var semaphore = new SemaphoreSlimWrapper(_semaphore))
                {
                    semaphore.Wait();
                    // Clearing this makes the next automatic target in Perform animate at the
                    // default rate rather than the slow one.
                    mUsingScreenAutoBrightness = false;
                    mAutomaticBrightnessController.BrightnessInterpolator = value;
                    // Runs after the swap, so the controller's update sees the new interpolator.
                    mAutomaticBrightnessController.UpdateAutoBrightness(false);
                }
            }
        }
        /// <summary>
        /// Pass-through to the controller; this class adds no condition of its own.
        /// </summary>
        public bool IsAutomaticBrightnessPossible
        {
            get
            {
                return mAutomaticBrightnessController.IsAutomaticBrightnessPossible;
            }
        }

        // 最後に設定した輝度
        public float? CurrentScreenBrightness { get; private set; }
        #endregion ComputerMode
        /// <summary>
        /// ComputerModeの同期用
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// 生成と输出光度計算のinterpolator設定
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="brightnessInterpolator"></param>
        public AndroidStrategy(AutomaticBrightnessController.ICallbacks controller, IBrightnessInterpolator brightnessInterpolator)
        {
            // Either argument being null raises ArgumentException, not ArgumentNullException.
            if (controller == null || brightnessInterpolator == null)
            {
                throw new ArgumentException(StringTable.GetText2());
            }
            // Resolved once here; PerformAnimation publishes BrightnessEvent through it.
            eventAggregator = Unity.Un.Instance.Resolve<IEventAggregator>();
            // PowerController設定側のコールバック
            mCallbacks = controller;
            // Androidのコールバック
            var param = new AutomaticBrightnessController.Config();
            param.BrightnessInterpolator = brightnessInterpolator;
            // The controller calls back into this object, and UpdateBrightness here forwards to
            // mCallbacks.
            param.Callbacks = this;
            var brightnessMinimum = DisplayFun.ClampAbsoluteBrightness(Constants.DEFAULT_BRIGHTNESS_VALUES[0]);
            // Only the sign of the clamped default matters: a negative value gives a range minimum
            // of 0, anything else gives 0.01.
            param.ScreenBrightnessRangeMinimum = brightnessMinimum < 0 ? 0 : PossibleBrightnessMin;
            param.ScreenBrightnessRangeMaximum = 1.0f;
            mScreenBrightnessMinimum = param.ScreenBrightnessRangeMinimum;
            mScreenBrightnessMaximum = param.ScreenBrightnessRangeMaximum;
            mScreenBrightnessRampRate = RampRateDefault;
            mScreenBrightnessRampRateSlow = RampRateSlow;
            // Built only after the range fields are filled, because the controller takes them from
            // param.
            mAutomaticBrightnessController = new AutomaticBrightnessController(param);

            displayPowerState = Unity.Un.Instance.Resolve<IDisplayPowerState>();
            // The listener keeps a back-reference to this object so that animation steps can
            // update its state and its callbacks.
            mScreenBrightnessRampAnimator = new RampAnimator(Unity.Un.Instance.Resolve<MonitorService>()) { RampAnimatorListener = new BrightnessRampListener(this) };
        }
        /// <summary>
        /// ポリシーに従って、設定輝度を取得し、設定を実行する
        /// </summary>
        /// <param name="powerRequest"></param>
        /// <param name="autoBrightnessAdjustmentChanged"></param>
        public void Perform(DisplayPowerRequest powerRequest, bool autoBrightnessAdjustmentChanged)
        {
            // The whole decision runs under the semaphore shared with the BrightnessInterpolator
            // setter.
            using (var semaphore = new SemaphoreSlimWrapper(_semaphore))
            {
                semaphore.Wait();
                // Any negative value means "no target yet". Later steps test for < 0 to choose the
                // fallback.
                var newScreenBrightness = -1.0f;
                var usePresetAutomaticBrightness = false;
                // 設定値の自動輝度補正
                usePresetAutomaticBrightness = powerRequest.UseAutoBrightness;
                // Must come before AmbientLuxValid and GetAutomaticScreenBrightness, so that they
                // reflect this request's mode and adjustment.
                mAutomaticBrightnessController.Configure(usePresetAutomaticBrightness, powerRequest.ScreenAutoBrightnessAdjustment);
                bool useAutomaticBrightnessValueFallback = false;
                // Starts true and becomes false only when automatic mode is on and the controller
                // reports no valid lux.
                bool automaticBrightnessValid = true;
                // Ambient Luxを取得する
                if (newScreenBrightness < 0.0f)
                {
                    if (usePresetAutomaticBrightness)
                    {
                        // With automatic mode on but no valid lux, no automatic target is read,
                        // and this flag later stops the animation.
                        automaticBrightnessValid = mAutomaticBrightnessController.AmbientLuxValid;
                        if (automaticBrightnessValid)
                        {
                            //----------------------------------------
                            // 目的となる値(Screen Brightness)を得る
                            //----------------------------------------
                            newScreenBrightness = mAutomaticBrightnessController.GetAutomaticScreenBrightness();
                            // Traces the raw automatic target before clamping.
                            Trace.WriteLine(Util.DebugUtil.TimeStamp + StringTable.GetText121() + newScreenBrightness.ToString());
                        }
                    }

                    // Ambient Luxが取得できた場合は、輝度を指定範囲に補正し、アニメーションさせる値に補正する
                    if (newScreenBrightness >= 0.0f)
                    {
                        // 輝度の値を設定範囲に補正
                        newScreenBrightness = this.ClampScreenBrightness(newScreenBrightness);
                        // 2回目以降の自動輝度で、
                        // 手動補正の度合いが変化していないなら、
                        // 遅いレートでアニメーションさせる
                        if (mUsingScreenAutoBrightness && !autoBrightnessAdjustmentChanged)
                        {
                            // Example: the second automatic target in a row with an unchanged
                            // adjustment ramps at 0.235 instead of 0.706.
                            useAutomaticBrightnessValueFallback = true;
                        }
                        // Remembers that this pass used automatic brightness, so that the next
                        // pass can choose the slow rate.
                        mUsingScreenAutoBrightness = true;
                    }
                    else
                    {
                        // No automatic target, so the next automatic result counts as a first one
                        // and ramps at the default rate.
                        mUsingScreenAutoBrightness = false;
                    }
                }
                else
                {
                    mUsingScreenAutoBrightness = false;
                }

                // If the qualfied Ambient Lux is not calculated, use to preset or OEM setting brightness
                if (newScreenBrightness < 0.0f)
                {
                    // Falls back to the request's manual brightness, clamped to the same range as
                    // automatic targets.
                    newScreenBrightness = this.ClampScreenBrightness(powerRequest.ScreenBrightness);
                }
                //----------------------------------------

                if (displayPowerState.MonitorsOnline)
                {
                    // Animates when automatic mode is on with valid lux, or when it is off with a
                    // valid manual value. Automatic mode with invalid lux computes the fallback
                    // but leaves the screen as it is.
                    if (automaticBrightnessValid && usePresetAutomaticBrightness
                     || (!usePresetAutomaticBrightness && powerRequest.ScreenBrightnessValid))
                    {
                        // Slow rate only when the automatic-continuation case above was hit.
                        var rate = useAutomaticBrightnessValueFallback ? mScreenBrightnessRampRateSlow : mScreenBrightnessRampRate;
                        this.AnimateScreenBrightness(newScreenBrightness, rate);
                    }
                }
            }
        }
        /// <summary>
        /// 設定値を補正する
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private float ClampScreenBrightness(float value)
        {
            // Clamps to mScreenBrightnessMinimum..mScreenBrightnessMaximum, which are 0 or 0.01 up
            // to 1.0.
            return MathUtils.constrain(value, mScreenBrightnessMinimum, mScreenBrightnessMaximum);
        }
        /// <summary>
        /// コールバック元へ輝度の更新処理を要求する
        /// </summary>
        public void UpdateBrightness()
        {
            // Reached both from the controller, through Callbacks = this, and from outside
            // callers. All of them end at the constructor's callback object.
            mCallbacks.UpdateBrightness();
        }
        /// <summary>
        /// 照度の配列に対する輝度を算出する
        /// </summary>
        /// <param name="brightnessInterpolator"></param>
        /// <param name="luxArray"></param>
        /// <returns></returns>
        public ApproximatedValueArrays CalculateBrightnessCollection(IBrightnessInterpolator brightnessInterpolator, float[] luxArray)
        {
            // Uses the caller's interpolator, which need not be the one currently set on the
            // controller.
            return mAutomaticBrightnessController.CalculateBrightnessCollection(brightnessInterpolator, luxArray);
        }
        /// <summary>
        /// 照度の配列に対する値を算出する
        /// </summary>
        /// <param name="brightnessInterpolator"></param>
        /// <param name="luxArray"></param>
        /// <returns></returns>
        public ApproximatedValueArrays CalculateValuesCollection(IBrightnessInterpolator brightnessInterpolator, float[] luxArray)
        {
            // As with CalculateBrightnessCollection, the result depends on the interpolator passed
            // in.
            return mAutomaticBrightnessController.CalculateValuesCollection(brightnessInterpolator, luxArray);
        }
        /// <summary>
        /// 渡された輝度値に、アニメータで遷移させる
        /// </summary>
        /// <param name="target"></param>
        /// <param name="rate"></param>
        private void AnimateScreenBrightness(float target, float rate)
        {
            Trace.WriteLine(Util.DebugUtil.TimeStamp + StringTable.GetText122() + target.ToString());
            // A false result from AnimateTo is only traced; no state here changes.
            if (!this.mScreenBrightnessRampAnimator.AnimateTo(target, rate))
            {
                Trace.WriteLine(Util.DebugUtil.TimeStamp + StringTable.GetText123() + target.ToString());
            }
        }
        /// <summary>
        /// 輝度アニメーターと制御ロジックのリセット
        /// </summary>
        public void Reset()
        {
            // Resets the controller before the animator. Neither call takes the semaphore.
            mAutomaticBrightnessController.Reset();
            mScreenBrightnessRampAnimator.Reset();
        }
        /// <summary>
        /// Androidの輝度アニメーターのコールバック
        /// 指定された輝度へアニメーション処理がトレースされる
        /// </summary>
        private class BrightnessRampListener : RampAnimatorListener
        {
            /// <summary>
            /// Back-reference used to reach the outer object's private state and callbacks.
            /// </summary>
            private AndroidStrategy mStrategy;
            public BrightnessRampListener(AndroidStrategy strategy)
            {
                this.mStrategy = strategy;
            }

            /// <summary>
            /// When a ramp finishes, the outer callbacks are asked to refresh brightness.
            /// </summary>
            public void OnAnimationEnd()
            {
                Trace.WriteLine(Util.DebugUtil.TimeStamp + StringTable.GetText126());
                // Goes straight to mCallbacks, not through the outer UpdateBrightness method; both
                // reach the same target.
                this.mStrategy.mCallbacks.UpdateBrightness();
            }

            /// <summary>
            /// Called by the animator for each intermediate value.
            /// </summary>
            public void PerformAnimation(float value)
            {
                if (!mStrategy.displayPowerState.MonitorsOnline)
                {
                    // Throws OperationCanceledException out to the animator instead of writing
                    // brightness to offline monitors.
                    throw new OperationCanceledException();
                }
                // Order: the hardware value is set first, then the cached CurrentScreenBrightness,
                // then listeners are notified.
                mStrategy.displayPowerState.ScreenBrightness = value;
                mStrategy.CurrentScreenBrightness = value;
                // Update any windows monitoring for this value
                mStrategy.eventAggregator.GetEvent<BrightnessEvent>().Publish(value);
            }
        }
    }
}
