using System.Linq;
using log4net.Layout;

namespace EyeSaviorCommon
{
    public static class Constants
    {
        // Settings keys: each setting has its one key string here.
        public const string SERIAL_PORT_INFO = "SerialPortInfo";
        public const string CALIBRATION_CURVE = "CalibrationCurve";
        public const string TEMPERATURE_CALIBRATION_CURVE = "TemperatureCalibrationCurve";
        public const string USE_AUTO_BRIGHTNESS = "UseAutoBrightness";
        public const string AUTO_BRIGHTNESS_ADJUSTMENT = "AutoBrightnessAdjustment";
        public const string SCREEN_BRIGHTNESS = "ScreenBrightness";
        public const string SELECTED_MONITORS = "SelectedMonitors";

        /// <summary>
        /// The Android preset: lux boundaries, and one more brightness value (0..255 scaled to
        /// 0..1) than boundaries.
        /// </summary>
        public static readonly float[] DEFAULT_LUX_LEVELS = { 10, 50, 100, 200, 400, 500, 800, 1000, 1600, 3000, 10000 };
        public static readonly float[] DEFAULT_BRIGHTNESS_VALUES =
            new[] { 22, 38, 47, 63, 85, 94, 110, 126, 162, 196, 250, 255 }.Select(v => v / 255f).ToArray();

        /// <summary>
        /// Colour temperatures in kelvin, warm in the dark and neutral in daylight.
        /// </summary>
        public static readonly float[] TEMP_DEFAULT_LUX_LEVELS = { 10, 100, 1000, 10000 };
        public static readonly float[] TEMP_DEFAULT_TEMPERATURE_VALUES = { 2700, 3400, 4500, 5500, 6500 };

        public static readonly PatternLayout DefaultLayout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
    }
}
