/*
 * Reads a registry value from HKEY_CURRENT_USER, falling back to HKEY_LOCAL_MACHINE when the user
 * key or value is missing; the typed getters return null when the value is absent or of another
 * type.
 */
using Microsoft.Win32;
using System.Security;

namespace ArcGIS.Desktop.Workflow.Utilities
{
    internal static class RegistryUtilities
    {
        public static string GetStringValue(string keyName, string valueName)
        {
            return GetValue(keyName, valueName) as string;
        }

        public static int? GetDWORDValue(string keyName, string valueName)
        {
            // REG_DWORD values arrive as boxed int, so they pass through; a REG_QWORD arrives as
            // long and yields null.
            return GetValue(keyName, valueName) as int?;
        }

        private static object GetValue(string keyName, string valueName)
        {
            object value = null;

            using (RegistryKey subKey = Registry.CurrentUser.OpenSubKey(keyName))
            {
                if (subKey != null)
                {
                    value = subKey.GetValue(valueName, null);
                }

                if (value == null)
                {
                    // A SecurityException from the machine key is swallowed, leaving value null.
                    try
                    {
                        using (RegistryKey machineKey = Registry.LocalMachine.OpenSubKey(keyName))
                        {
                            if (machineKey != null)
                            {
                                value = machineKey.GetValue(valueName, null);
                            }
                        }
                        return value;
                    }
                    catch (SecurityException)
                    {
                    }
                }
            }
            return value;
        }
    }
}
