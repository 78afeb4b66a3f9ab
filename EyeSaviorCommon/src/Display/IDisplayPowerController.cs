namespace EyeSaviorCommon.Display {
    /// <summary>
    /// Displays power controller's interface.
    /// </summary>
    public interface IDisplayPowerController {
        /// <summary>
        /// Sends power state change message to the BrightnessListener when message queue is empty (sendEmpty state is false).
        /// Doesn't do anything when smoothTransitionAnimation is true and rate of light changes exceed rate of smooth transition animation. 
        /// </summary>
        void SendUpdatePowerState();
    }
}
