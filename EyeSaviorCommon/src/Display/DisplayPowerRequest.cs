/*
 * Holds one brightness request: a fixed brightness, an auto-brightness adjustment and whether auto
 * brightness is used. The controller copies requests through the copy constructor and copyFrom,
 * and detects changes through Equals.
 */
using EyeSaviorCommon.Extension;
using log4net;
using Resources=global::EyeSaviorCommon.Properties.Resources;
namespace EyeSaviorCommon.Display
{
    public class DisplayPowerRequest
    {
        private float mScreenBrightness;
        private float mScreenAutoBrightnessAdjustment;
        private bool mUseAutoBrightness;
        public float ScreenBrightness
        {
            get
            {
                return this.mScreenBrightness;
            }
            set
            {
                this.mScreenBrightness = value;
            }
        }
        public float ScreenAutoBrightnessAdjustment
        {
            get
            {
                return this.mScreenAutoBrightnessAdjustment;
            }
            set
            {
                this.mScreenAutoBrightnessAdjustment = value;
            }
        }
        public bool UseAutoBrightness
        {
            get
            {
                return mUseAutoBrightness;
            }
            set
            {
                mUseAutoBrightness = value;
            }
        }
        public bool ScreenBrightnessValid
        {
            get
            {
                // A negative brightness means none was set; the default of 0 counts as valid.
                return this.ScreenBrightness >= 0f;
            }
        }
        public DisplayPowerRequest()
        {

        }
        public DisplayPowerRequest(DisplayPowerRequest other)
        {
            this.copyFrom(other);
        }
        public override bool Equals(object obj)
        {
            DisplayPowerRequest displayPowerRequest = obj as DisplayPowerRequest;
            // Uses exact float equality, unlike the 0.0001 tolerance used elsewhere, so even a
            // tiny difference counts as a change in RequestPowerState.
            return displayPowerRequest != null && this.ScreenBrightness == displayPowerRequest.ScreenBrightness && this.ScreenAutoBrightnessAdjustment == displayPowerRequest.ScreenAutoBrightnessAdjustment && this.UseAutoBrightness == displayPowerRequest.UseAutoBrightness;
        }
        public override int GetHashCode()
        {
            // Combines the same three fields as Equals, so equal requests hash alike.
            return unchecked(((1628411920 * -1521134295 + this.ScreenBrightness.GetHashCode()) * -1521134295 + this.ScreenAutoBrightnessAdjustment.GetHashCode()) * -1521134295 + this.UseAutoBrightness.GetHashCode());
        }
        /// <summary>
        /// other must not be null; reading its properties would throw NullReferenceException.
        /// </summary>
        internal void copyFrom(DisplayPowerRequest other)
        {
            this.ScreenBrightness = other.ScreenBrightness;
            this.ScreenAutoBrightnessAdjustment = other.ScreenAutoBrightnessAdjustment;
            this.UseAutoBrightness = other.UseAutoBrightness;
        }



    }
}
