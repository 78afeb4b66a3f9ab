namespace EyeSaviorDesktop
{
    public static class Constants
    {
        /// <summary>
        /// The main window's region, holding the top page.
        /// </summary>
        public const string TopRegion = "TopRegion";
    }
}
