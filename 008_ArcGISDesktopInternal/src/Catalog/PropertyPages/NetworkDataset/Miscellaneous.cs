using System;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal static class DeconstructExtensions
    {
        internal static void Deconstruct(this TimeSpan timeSpan, out int days, out int hours, out int minutes)
        {
            days = timeSpan.Days;
            // Hours and Minutes are the parts left over after whole days, not totals; 1.5 days
            // gives 1, 12, 0.
            hours = timeSpan.Hours;
            minutes = timeSpan.Minutes;
        }
    }

    public static class UserOverrideSupportUtility
    {
        private static RegistryKey QueryBaseNetworkDatasetSettingsSubKey()
        {
            // Reads only the current user's hive; the path varies with the running product, and
            // null means no overrides exist.
            return Registry.CurrentUser.OpenSubKey($@"SOFTWARE\ESRI\{FrameworkApplication.ProductID}\Geodatabase\NetworkDataset");
        }

        internal static bool CheckRegistryForOverrideSupportsFlag(string keyName, bool defaultSupports)
        {
            // If a registry key name is not provided, then the default supports flag is returned.
            if (String.IsNullOrEmpty(keyName))
                return defaultSupports;

            // Test if the supports flag associated with the key name has been overridden...
            var baseNDKey = QueryBaseNetworkDatasetSettingsSubKey();

            if (baseNDKey != null)
            {
                object supports = baseNDKey.GetValue(keyName);   // 1 (yes) 0 (no) null (not present, use default)
                // Closed straight after the read so the handle is not held while converting.
                baseNDKey.Close();

                if (supports != null)
                {
                    try
                    {
                        // Any nonzero number means supported; values that cannot convert fall
                        // through to the default.
                        return (Convert.ToInt32(supports) != 0);
                    }
                    catch
                    {
                        // default returned...
                    }
                }
            }

            // Otherwise, the default supports flag is returned.
            return defaultSupports;
        }
    }
}
