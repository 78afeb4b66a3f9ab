/*
 * Routes MSG_UPDATE_POWER_STATE messages to DisplayPowerController.UpdatePowerState; messages with
 * any other code are ignored without error.
 */
using EyeSaviorCommon.Os;

namespace EyeSaviorCommon.Display
{
    internal class DisplayControllerHandler : Handler
    {
        private readonly DisplayPowerController mController;

        public DisplayControllerHandler(DisplayPowerController controller)
        {
            this.mController = controller;
        }

        protected override void HandleMessage(Message message)
        {
            if (message.What == DisplayPowerController.MSG_UPDATE_POWER_STATE)
            {
                this.mController.UpdatePowerState();
            }
        }
    }
}
