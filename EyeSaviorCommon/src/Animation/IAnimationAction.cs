namespace EyeSaviorCommon.Animation {
    /// <summary>
    /// IAnimationAction - 
    /// Interface which performs some actions (monitor brightness update) when it steps. 
    /// </summary>
    public interface IAnimationAction {
        /// <summary>
        /// Performs step animation
        /// </summary>
        /// <returns>true if animation is active, false when animation is finished</returns>
        bool Step();

        /// <summary>
        /// Called once after Step has returned false.
        /// </summary>
        void OnAnimationEnd();
    }
}
