/*
 * Names the brightness curve key; it is the same string as the calibration curve key.
 */
namespace EyeSaviorCommon.Settings
{
    public static class DomainKeys
    {
        public const string BRIGHTNESS_CURVE = Constants.CALIBRATION_CURVE;
    }
}
