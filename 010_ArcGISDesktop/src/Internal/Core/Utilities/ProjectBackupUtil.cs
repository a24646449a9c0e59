/*
 * Caches whether project backups are enabled and works out the backup interval and backup file
 * path. The static constructor fills the cache on first use, so the getters can read it directly.
 * The enabled flag is resolved from an HKCU registry value, then a locked admin setting, then the
 * user setting. The setters update the cache and, when asked, persist to user settings. Removal
 * deletes whatever path the filename builder returns.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Properties;
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Windows;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
  public static class ProjectBackupUtil
  {

    /// <summary>
    /// Created and filled by UpdateProjectBackupInfo; the getters and setters assume it is not
    /// null.
    /// </summary>
    private static ProjectBackupInfo _projectBackupInfo = null;
    static ProjectBackupUtil()
    {
      UpdateProjectBackupInfo();
    }

    /// <summary>
    /// Priority order: a DisableProjectBackup value in HKCU wins, then a locked admin CreateBackup
    /// setting, then the user setting. The HKCU value is returned inverted.
    /// </summary>
    internal static bool GetInitialCreateProjectBackups()
    {
      bool? hkcu = null;
      // Opens HKCU\Software\ESRI\<ProductID>\Settings; a missing key or value leaves hkcu null, so
      // it plays no part in the result.
      var settingsKeyName = "Software\\ESRI\\" + Internal.Framework.FrameworkApplication.ProductID + "\\" + "Settings";
      using var settingsKey = Registry.CurrentUser.OpenSubKey(settingsKeyName);
      if (settingsKey != null)
      {
        var keyValue = settingsKey.GetValue("DisableProjectBackup");
        if (keyValue != null)
        {
          // A numeric value such as DWORD 1 converts to true, which means disabled, so the method
          // then returns false.
          hkcu = Convert.ToBoolean(keyValue);
        }
      }
      bool? hklm = null;
      bool? hklm_IsLocked = null;
      {
        var adminCreateBackup = Internal.Framework.ProjectSettings.CreateBackup;
        if (adminCreateBackup != null)
        {
          hklm = adminCreateBackup.GetValue();
          hklm_IsLocked = adminCreateBackup.IsLocked;
        }
      }
      var settingsCreateBackup = Internal.Core.Properties.Settings.Default.CreateProjectBackups;
      if (hkcu.HasValue && hkcu.HasValue)
      {
        return !hkcu.Value;
      }
      // The admin value counts only when it is both present and locked; an unlocked admin value is
      // ignored in favour of the user setting.
      if (hklm.HasValue && hklm_IsLocked.HasValue && hklm_IsLocked.HasValue && hklm_IsLocked.Value)
      {
        return hklm.Value;
      }
      return settingsCreateBackup;
    }

    internal static void UpdateProjectBackupInfo()
    {
      if (_projectBackupInfo == null)
      {
        _projectBackupInfo = new ProjectBackupInfo();
      }
      // Re-applies the priority order, so a cached value set earlier by SetCreateProjectBackups is
      // replaced whenever an HKCU or locked admin value exists.
      _projectBackupInfo.createProjectBackups = GetInitialCreateProjectBackups();
    }
    public static bool GetDisableProjectBackup()
    {
      return _projectBackupInfo.disableProjectBackup;
    }
    public static bool GetCreateProjectBackups()
    {
      return _projectBackupInfo.createProjectBackups;
    }
    public static void SetCreateProjectBackups(bool createProjectBackups, bool updateSettings = true)
    {
      // Changes the cache at once; with updateSettings true the value is also written to user
      // settings and saved.
      _projectBackupInfo.createProjectBackups = createProjectBackups;
      if (updateSettings == true)
      {
        Internal.Core.Properties.Settings.Default.CreateProjectBackups = createProjectBackups;
        Internal.Core.Properties.Settings.Default.Save();
      }
    }
    /// <summary>
    /// The user setting is clamped to 1..999 minutes, so 0 gives 60000 ms and 1500 gives 999 ×
    /// 60000 = 59940000 ms. A locked admin value, clamped the same way, replaces it.
    /// </summary>
    public static int GetProjectBackupIntervalMilliseconds()
    {
      int? hkcu = null;
      int? hklm = null;
      bool? hklm_IsLocked = null;
      {
        var adminBackupIntervalMinutes = Internal.Framework.ProjectSettings.BackupIntervalMinutes;
        if (adminBackupIntervalMinutes != null)
        {
          hklm = adminBackupIntervalMinutes.GetValue();
          hklm_IsLocked = adminBackupIntervalMinutes.IsLocked;
        }
      }
      int settingsBackupIntervalMinutes = Internal.Core.Properties.Settings.Default.CreateProjectBackupsIntervalMinutes;
      if (settingsBackupIntervalMinutes < 1)
      {
        settingsBackupIntervalMinutes = 1;
      }
      if (settingsBackupIntervalMinutes > 999)
      {
        settingsBackupIntervalMinutes = 999;
      }
      int settingsBackupIntervalMilliseconds = settingsBackupIntervalMinutes * 60000;
      if (hkcu.HasValue && hkcu.HasValue)
      {
        settingsBackupIntervalMilliseconds = hkcu.Value * 1000;
      }
      if (hklm.HasValue && hklm_IsLocked.HasValue && hklm_IsLocked.HasValue && hklm_IsLocked.Value)
      {
        if (hklm < 1)
        {
          hklm = 1;
        }
        if (hklm > 999)
        {
          hklm = 999;
        }
        settingsBackupIntervalMilliseconds = hklm.Value * 60000;
      }

      return settingsBackupIntervalMilliseconds;
    }
    public static int GetProjectBackupIntervalMinutes()
    {
      // Integer division, so 90000 ms gives 1 minute.
      return GetProjectBackupIntervalMilliseconds() / 60000;
    }
    public static void SetProjectBackupIntervalMinutes(int value, bool updateSettings = true)
    {
      // With updateSettings false nothing changes; the interval getter rereads the settings on
      // each call, so a saved value applies on its next call unless a locked admin value overrides
      // it.
      if (updateSettings == true)
      {
        Internal.Core.Properties.Settings.Default.CreateProjectBackupsIntervalMinutes = value;
        Internal.Core.Properties.Settings.Default.Save();
      }
    }
    /// <summary>
    /// With no argument the current project's path is used. An argument counts only if the file
    /// exists and has the application's project extension. The result is the project name inside a
    /// ".backups" subfolder: C:\p\a.aprx gives C:\p\.backups\a.aprx if that exists, else
    /// C:\p\.backups\a.aprx.tmp. If no project path is found, the path calls throw and the catch
    /// leaves the empty string.
    /// </summary>
    public static string GetProjectBackupFilename(string projectFullName = null)
    {
      string retVal = String.Empty;
      try
      {
        var projectPath = string.Empty;
        if (!string.IsNullOrEmpty(projectFullName))
        {
          if (File.Exists(projectFullName) && Path.GetExtension(projectFullName).ToLower() == (Application.Current as ProBasedApp).ProjectFileExtension)
          {
            projectPath = projectFullName;
          }
        }
        else
        {
          if (CoreModule.CurrentProject?.Path != null)
          {
            projectPath = CoreModule.CurrentProject.Path;
          }
        }

        var projectFilePath = Path.GetDirectoryName(projectPath);
        var backupFolderName = ".backups";
        var backupFileName = Path.GetFileName(projectPath);
        var backupFullName = Path.Combine(projectFilePath, backupFolderName, backupFileName);

        if (File.Exists(backupFullName))
        {
          return backupFullName;
        }
        retVal = backupFullName + ".tmp";
      }
      catch (Exception ex) { }
      return retVal;
    }

    internal static void RemoveProjectBackup(string projectFullName)
    {
      // The name may be either the backup or its ".tmp" form, and whichever exists is deleted;
      // errors are swallowed.
      var backupFullName = GetProjectBackupFilename(projectFullName);
      if (!string.IsNullOrEmpty(backupFullName))
      {
        try
        {
          var backupFilePath = Path.GetDirectoryName(backupFullName);
          if (File.Exists(backupFullName))
          {
            File.Delete(backupFullName);
          }
        }
        catch (Exception ex) { }
      }
    }
    /// <summary>
    /// Holds the cached values; only createProjectBackups is assigned in the code here.
    /// </summary>
    internal class ProjectBackupInfo
    {
      public bool disableProjectBackup = false;
      public bool createProjectBackups = false;
      public bool useProgressor = false;
    }
  }
}
