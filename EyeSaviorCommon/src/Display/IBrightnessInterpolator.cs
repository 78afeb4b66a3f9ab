namespace EyeSaviorCommon.Display {
    /// <summary>
    /// Brightness interpolator interface
    /// </summary>
    public interface IBrightnessInterpolator {
        /// <summary>
        /// Calculates a brightness value using the interpolation function
        /// </summary>
        float CalculateValue(float ambientLux, float screenAutoBrightnessAdjustment);

        /// <summary>
        /// Last adjustment
        /// </summary>
        float LastOrNeutralAdjustment { get; }
    }
}
