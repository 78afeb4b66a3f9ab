/*
 * Holds the message text logged when the application exits.
 */
namespace EyeSaviorCommon
{
    public static class GlobalValue
    {
        public const string UNITY_EXIT = "Application exit.";
    }
}
