namespace EyeSaviorCommon.Display {
    /// <summary>
    /// Custom animator listener interface
    /// </summary>
    public interface RampAnimatorListener {
        /// <summary>
        /// Called when the ramp reaches its target.
        /// </summary>
        void OnAnimationEnd();

        /// <summary>
        /// Receives each intermediate value of the ramp.
        /// </summary>
        void PerformAnimation(float value);
    }
}
