/*
 * Settings keys for the settings service. Four alias the shared Constants keys, so either name
 * reads the same stored value; the two donation address keys stand alone.
 */
namespace EyeSaviorCommon.Service
{
    public static class ISettingsServiceConst
    {
        public const string ConfiguredSerialPortKey = Constants.SERIAL_PORT_INFO;
        public const string UseAutoBrightnessKey = Constants.USE_AUTO_BRIGHTNESS;
        public const string AutoBrightnessOffsetKey = Constants.AUTO_BRIGHTNESS_ADJUSTMENT;
        public const string ScreenBrightnessKey = Constants.SCREEN_BRIGHTNESS;
        public const string CryptoAddressKey = "CryptoAddress";
        public const string CryptoAddressTimeKey = "CryptoAddressTime";
    }
}
