using ArcGIS.Desktop.Internal.Core.Language;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Win32;
using System;
using System.IO;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    internal class HelpUtils
    {
        private static string HelpKey = "UseLocalHelp";
        private static string SettingsKey
        {
            get
            {
                // Reading the registry key directly is fast, and a bit better
                // than attempting to use the task GetUseLocalHelp function.
                return @"Software\ESRI\" + FrameworkApplication.ProductID + @"\Settings";
            }
        }

        /// <summary>
        /// Reads the local help registry key to see if we should be opening local help.
        /// </summary>
        /// <remarks> 
        /// 1. The admin setting, if it has a value, always has top priority.
        /// 2. If there's no admin setting value, then we check for a registry setting, which admin settings boot util writes.
        ///    We also check with the local settings in case that registry was deleted by the user or is corrupted.
        ///    We check the registry first as it needs to be read-write to accommodate changes in the local settings.
        ///    The settings are stored in two different places so they can independently be unlocked or locked / changed by admin.
        /// 3. OK, there's no admin and no registry (they should always come as a pair together) so the last settings come from local settings.
        /// 4. OK, none of that worked out so the default is online help.
        /// 5. Finally we verify that we have the local help installed, if not we set the value to false.
        /// </remarks>
        /// <returns>use local help</returns>
        internal static bool GetUseLocalHelp()
        {
            // Is the Admin Setting available?
            bool? useLocalHelp = null;
            ArcGIS.Desktop.Framework.AdministratorSetting<bool> localSetting = ApplicationSettings.UseLocalHelp;
            // An unlocked admin value is kept only as a fallback; the user's registry value
            // outranks it.
            if (localSetting is not null)
            {
                useLocalHelp = localSetting.GetValue();
                // if it's locked we're done.
                if (localSetting.IsLocked)
                    return useLocalHelp.Value;
            }

            // Is the registry settings for help there?
            bool? isLocalHelpInRegistry = GetRegistryUseLocalHelp();
            // if not and we have a local admin setting, then use the admin setting
            if (isLocalHelpInRegistry == null && useLocalHelp != null)
                isLocalHelpInRegistry = useLocalHelp.Value;
            // No registry and no local either -> default to online help.
            if (isLocalHelpInRegistry == null)
                isLocalHelpInRegistry = false;

            // We have a value, now check if local help is installed,
            // if it is not installed then return false no matter what.
            if (isLocalHelpInRegistry.Value && !IsLocalHelpInstalled())
                return false;

            // The installation check runs only when the result is true, so false never touches the
            // file system.
            return isLocalHelpInRegistry.Value;
        }

        /// <summary>
        /// Returns true when no admin setting exists, otherwise the inverse of the lock state, so
        /// locked settings are reported disabled.
        /// </summary>
        internal static bool GetAreHelpSettingsEnabled()
        {
            // Are Admin settings available?
            ArcGIS.Desktop.Framework.AdministratorSetting<bool> localSetting = ApplicationSettings.UseLocalHelp;
            // the admin settings defer to defaults, if they are not avaiable we are not disabled
            if (localSetting is null)
                return true;

            // the admin settings are available so return whether they require us to defer
            return !localSetting.IsLocked;
        }

        private static bool? GetRegistryUseLocalHelp()
        {
            // Opened read-only; a missing key or missing value gives null so the caller can fall
            // back.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey);
            if (key != null)
            {
                object value = key.GetValue(HelpKey);
                key.Close();
                if (value != null)
                {
                    // this should always get a value, handle if the value is null.
                    bool useLocalHelp = false;
                    // Only the conversion is guarded here; a stored value that does not convert,
                    // such as an unparsable string, counts as false rather than null, so it still
                    // overrides the unlocked admin value.
                    try
                    {
                        // A stored DWORD from WriteHelpKey converts as any nonzero value meaning
                        // true and 0 meaning false.
                        useLocalHelp = Convert.ToBoolean(value);
                    }
                    catch
                    {
                    }
                    return (useLocalHelp);
                }
            }
            return (null);
        }

        internal static bool IsLocalHelpInstalled()
        {
            string installDir = LanguageModel.GetInstallDir();
            if (String.IsNullOrEmpty(installDir)) return false;

            // Help is looked for beside the install folder, under its parent, not inside it.
            string localHelpRoot = Path.Combine(Directory.GetParent(installDir).FullName, @"Resources\Help");
            if (!Directory.Exists(localHelpRoot)) return false;

            // A culture folder counts as local help only if its name is a culture LanguageModel
            // knows and it holds rootTOC.xml; a folder that throws during the check is skipped
            // rather than failing the lookup.
            foreach (string directory in Directory.EnumerateDirectories(localHelpRoot))
            {
                string name = Path.GetFileName(directory);
                try
                {
                    if (LanguageModel.DoesCultureExist(name) &&
                        File.Exists(Path.Combine(directory, "rootTOC.xml")))
                    {
                        return true;
                    }
                }
                catch { }
            }
            // A rootTOC.xml directly under Resources\Help also counts, for help installed without
            // a culture folder.
            if (File.Exists(Path.Combine(localHelpRoot, "rootTOC.xml")))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stores the choice as an int under HelpKey; any exception, such as a denied write, is
        /// swallowed and the choice is not saved.
        /// </summary>
        internal static void WriteHelpKey(int useLocalHelp)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey, true);
                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(SettingsKey);
                if (key != null)
                {
                    key.SetValue(HelpKey, useLocalHelp);
                    key.Close();
                }
            }
            catch { }
        }

    }
}
