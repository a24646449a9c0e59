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

        /// <summary>
        /// The flag stored under the name (true or false, or a whole number other than 0 for
        /// true), else the default.
        /// </summary>
        public static bool GetDevBoolValue(string name, bool defaultValue)
        {
            string value = GetDevStringValue(name, null);
            if (bool.TryParse(value, out bool flag))
                return flag;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
                return number != 0;
            return defaultValue;
        }

        /// <summary>
        /// The text stored under the name, else the default (no key, no value, or no registry on
        /// this system).
        /// </summary>
        public static string GetDevStringValue(string name, string defaultValue)
        {
            try
            {
                using (var key = Registry.CurrentUser?.OpenSubKey(DevKey))
                {
                    var value = key?.GetValue(name);
                    if (value != null)
                        return Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex) when (ex is PlatformNotSupportedException || ex is System.Security.SecurityException || ex is UnauthorizedAccessException)
            {
            }
            return defaultValue;
        }

        /// <summary>
        /// Deletes a setting of the current user's registry given by its whole path: the key of that
        /// path with its subkeys, or else the value named by the path's last part under the key before
        /// it (as <c>SOFTWARE\ESRI\Drone2Map\Raster\MosaicDataset.Synchronize.ParallelThreshold</c>).
        /// Nothing happens where neither stands or there is no registry on this system.
        /// </summary>
        public static void DeleteUserKey(string path)
        {
            int index = path.LastIndexOf('\\');
            if (index <= 0)
                return;
            string parentPath = path.Substring(0, index);
            string name = path.Substring(index + 1);
            try
            {
                using (var parent = Registry.CurrentUser?.OpenSubKey(parentPath, true))
                {
                    if (parent == null)
                        return;
                    using (var key = parent.OpenSubKey(name))
                    {
                        if (key != null)
                        {
                            key.Close();
                            parent.DeleteSubKeyTree(name, false);
                            return;
                        }
                    }
                    parent.DeleteValue(name, false);
                }
            }
            catch (Exception ex) when (ex is PlatformNotSupportedException || ex is System.Security.SecurityException || ex is UnauthorizedAccessException)
            {
            }
        }
    }
}
