using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    /// <summary>
    /// This class wraps registry operations
    /// </summary>
    static class RegistryUtilities
    {
        /// <summary>
        /// Get a registry string utilizing key and value strings.
        /// </summary>
        /// <param name="keyName">string regsitry key</param>
        /// <param name="valueName">string registry value</param>
        /// <returns>registry value as string</returns>
        public static string GetStringValue(string keyName, string valueName)
        {
            // Returns null when the value is missing or is not stored as a string, for example a
            // DWORD.
            return GetValue(keyName, valueName) as string;
        }

        /// <summary>
        /// Get a registry DWORD value utilizing key and value strings.
        /// </summary>
        /// <param name="keyName">string regsitry key</param>
        /// <param name="valueName">string registry value</param>
        /// <returns>registry value as int</returns>
        public static int? GetDWORDValue(string keyName, string valueName)
        {
            // Returns null when the value is missing or is not a 32-bit DWORD. A QWORD comes back
            // as a long, so it also yields null.
            return GetValue(keyName, valueName) as int?;
        }

        /// <summary>
        /// Get a registry value utilizing key and value strings.
        /// </summary>
        /// <param name="keyName">string regsitry key</param>
        /// <param name="valueName">string registry value</param>
        /// <returns>registry value as object</returns>
        private static object GetValue(string keyName, string valueName)
        {
            object value = null;

            // The per-user hive is read first, so a value set for the current user overrides the
            // machine-wide one.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                if (key != null)
                {
                    value = key.GetValue(valueName);
                }

                // Falls back to the local machine hive only when the user hive has no key or no
                // value.
                if (value == null)
                {
                    try
                    {
                        // Access to the machine hive can be refused. The SecurityException is
                        // swallowed so the lookup just returns null.
                        using (RegistryKey computerKey = Registry.LocalMachine.OpenSubKey(keyName))
                        {
                            if (computerKey != null)
                            {
                                value = computerKey.GetValue(valueName);
                            }
                        }
                    }
                    catch (System.Security.SecurityException)
                    {
                    }
                }
            }
            return value;
        }
    }
}
