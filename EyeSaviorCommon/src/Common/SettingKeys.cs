/*
 * Gives the selected-monitors settings key a second name that shares its string.
 */
namespace EyeSaviorCommon.Common
{
    public static class SettingKeys
    {
        public const string LastMonitorRecordUsed = Constants.SELECTED_MONITORS;
    }
}
