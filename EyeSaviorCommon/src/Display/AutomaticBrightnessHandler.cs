/*
 * Runs scheduled messages for AutomaticBrightnessController: MSG_UPDATE_AMBIENT_LUX triggers a
 * re-evaluation through Update, and any other code, MSG_BRIGHTNESS_ADJUSTMENT included, throws
 * ArgumentException.
 */
using System;

using EyeSaviorCommon.Os;

using Resources=global::EyeSaviorCommon.Properties.Resources;

namespace EyeSaviorCommon.Display
{
    internal class AutomaticBrightnessHandler : Handler
    {
        private readonly AutomaticBrightnessController mController;

        public AutomaticBrightnessHandler(AutomaticBrightnessController controller)
        {
            this.mController = controller;
        }

        protected override void HandleMessage(Message message)
        {
            if (message.What == AutomaticBrightnessController.MSG_UPDATE_AMBIENT_LUX)
            {
                this.mController.Update();
                return;
            }
            throw new ArgumentException(Resources._handleMessageExceptionPrefix + message.What.ToString());
        }
    }
}
