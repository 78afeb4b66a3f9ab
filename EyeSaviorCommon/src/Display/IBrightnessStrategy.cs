using EyeSaviorCommon.Wcf;
namespace EyeSaviorCommon.Display {
    /// <summary>
    /// Brightness strategy Interface. 
    /// </summary>
    public interface IBrightnessStrategy {
        /// <summary>
        /// Performs brightness strategy calculations, sends data to the controller (monitor manager)
        /// </summary>
        void Perform(DisplayPowerRequest powerRequest, bool autoBrightnessAdjustmentChanged);

        /// <summary>
        /// Brightness interpolator. Maps dependency between lux and brightness
        /// </summary>
        IBrightnessInterpolator BrightnessInterpolator { get; set; }

        /// <summary>
        /// Indicated inability to change brightness
        /// </summary>
        bool IsAutomaticBrightnessPossible { get; }

        /// <summary>
        /// Calculates brightness collection
        /// </summary>
        /// <param name="brightnessInterpolator">brightness interpolator to calculate brightness</param>
        /// <param name="luxArray">array of lux data</param>
        ApproximatedValueArrays CalculateBrightnessCollection(IBrightnessInterpolator brightnessInterpolator,
            float[] luxArray);

        /// <summary>
        /// Calculates value collection
        /// </summary>
        /// <param name="brightnessInterpolator">brightness interpolator to calculate values</param>
        /// <param name="luxArray">array of lux data</param>
        /// <returns>values collection corresponded to the lux array</returns>
        ApproximatedValueArrays CalculateValuesCollection(IBrightnessInterpolator brightnessInterpolator,
            float[] luxArray);

        /// <summary>
        /// Current computer brightness state. Just holds data from the last perform call, doesn't perform new request
        /// </summary>
        float? CurrentScreenBrightness { get; }

        /// <summary>
        /// Indicate if power state change process is suspended
        /// </summary>
        bool IsSuspended { get; set; }

        /// <summary>
        /// Reset power state
        /// </summary>
        void Reset();
    }
}
