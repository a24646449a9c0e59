using System.Security;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    internal static class RegistryUtilities
    {
        public static string GetStringValue(string keyName, string valueName)
        {
            return GetValue(keyName, valueName) as string;
        }

        public static int? GetDWORDValue(string keyName, string valueName)
        {
            // A value that is not a DWORD, such as a string, comes back as null.
            return GetValue(keyName, valueName) as int?;
        }

        private static object GetValue(string keyName, string valueName)
        {
            object value = null;
            using (var key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                if (key != null)
                {
                    value = key.GetValue(valueName);
                }

                // When HKCU has no key or no value, HKLM is read instead, so a user setting always
                // wins over the machine one.
                if (value == null)
                {
                    // try local machine, L1 key may be too restrictive
                    try
                    {

                        using (var key2 = Registry.LocalMachine.OpenSubKey(keyName))
                        {
                            if (key2 != null)
                            {
                                value = key2.GetValue(valueName);
                            }
                        }
                    }
                    catch (SecurityException)
                    {
                        //Precaution for highly restrictive environments.
                        //It is safe to suppress this error. 100% of use cases will be in the current user (per syncs and other)
                    }
                }
            }

            return value;
        }
    }
}
