/*
 * English texts for light sensor errors; the second puts the sensor in {0}.
 */
namespace EyeSaviorCommon
{
    public static class EnglishOrChinese
    {
        public const string LightSensorIsNull = "Light sensor is null.";
        public const string TheSensorIsNotAvailableInCurrentSensorManager = "The sensor {0} is not available in the current sensor manager.";
    }
}
