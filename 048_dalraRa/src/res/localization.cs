using System.Globalization;
using System.Resources;

namespace res
{
    /// <summary>
    /// The localized strings of the renderer (localization.resx).
    /// </summary>
    internal static class localization
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("res.localization", typeof(localization).Assembly);

        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Shown in place of a value that is not a number.
        /// </summary>
        internal static string IDS_NOT_AVAILABLE_STRING => resourceManager.GetString("IDS_NOT_AVAILABLE_STRING", Culture);
    }
}
