using System;
using System.Globalization;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Development settings of the user's registry: a value under the development key overrides
    /// the default that the code gives.
    /// </summary>
    internal static class D2MRegistryUtils
    {
        private const string DevKey = "SOFTWARE\\ESRI\\Drone2Map\\Dev";

        /// <summary>
        /// The whole number stored under the name, else the default (no key, no value, a value
        /// that is no number, or no registry on this system).
        /// </summary>
        public static int GetDevIntValue(string name, int defaultValue)
        {
            try
            {
                using (var key = Registry.CurrentUser?.OpenSubKey(DevKey))
                {
                    var value = key?.GetValue(name);
                    if (value != null && int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result))
                        return result;
                }
            }
            catch (Exception ex) when (ex is PlatformNotSupportedException || ex is System.Security.SecurityException || ex is UnauthorizedAccessException)
            {
            }
            return defaultValue;
        }
    }
}
