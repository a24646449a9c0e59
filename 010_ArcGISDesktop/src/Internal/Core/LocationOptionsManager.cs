using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

using System.Diagnostics.CodeAnalysis;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ESRI.ArcGIS.ItemIndex;
using System.IO;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// All members are static and the class holds no instance state; what it works on is the public
  /// static defaults and value names below, plus whatever the registry and layout settings hold at
  /// the moment of each call.
  /// </summary>
  public sealed class LocationOptionsManager
  {
    // default locations for staging, unpacking and offlinemaps
    public static string DefaultStagingLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\ESRI\" + FrameworkApplication.ProductID + @"\Staging\SharingProcesses";
    public static string DefaultUnpackingLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + @"\ArcGIS\Packages";
    public static string DefaultOtherFilesLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + @"\ArcGIS\Packages";
    /// <summary>
    /// Static initializers run in order, so this copies the unpacking default as it stood at type
    /// initialization; assigning DefaultUnpackingLocation later does not change the PPKX default.
    /// </summary>
    public static string DefaultUnpackingPPKXLocation = DefaultUnpackingLocation;
    public static string DefaultOfflineMapsLocation = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\ArcGIS\OfflineMaps";

    /// <summary>
    /// Evaluated once from the install directory and the UI culture name of whichever thread first
    /// touches this type, so it keeps that culture even if the thread culture changes later.
    /// </summary>
    public static string DefaultExportPresetsLocation = Path.Combine(ItemTraits.GetInstallDir(), "Resources", "ExportPresets",
                System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
    /// <summary>
    /// Built-in folder that GetDefaultPresetsLocation returns when no administrator presets setting
    /// exists.
    /// </summary>
    public static string DefaultPresetLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Esri\ElraVo\ExportPresets";
    #region Registry key name
    /// <summary>
    /// This value name lives under the product's Sharing key, not under the File Handler Settings
    /// key that holds every other name in this region.
    /// </summary>
    public static string Registry_StagingLocation = "StagingLocation";

    /// <summary>
    /// For each location kind there are three names: the …Option value is a DWORD read through
    /// ConvertToLocationOption, the …Location value is the fixed folder, and the Asked… value is
    /// the last folder chosen in ask mode.
    /// </summary>
    public static string Registry_UnpackingLocation = "UnpackingLocation";
    public static string Registry_UnpackingLocationOption = "UnpackingLocationOption";
    // Remember the last user selected location when we will  ask for unpacking location next time.
    public static string Registry_AskedUnpackingLocation = "AskedUnpackingLocation";

    public static string Registry_UnpackingPPKXLocation = "UnpackingPPKXLocation";
    public static string Registry_UnpackingPPKXLocationOption = "UnpackingPPKXLocationOption";
    // Remember the last user selected location when we will  ask for unpacking location next time.
    public static string Registry_AskedUnpackingPPKXLocation = "AskedUnpackingPPKXLocation";

    public static string Registry_OfflineMapsLocation = "OfflineMapsLocation";
    public static string Registry_OfflineMapsLocationOption = "OfflineMapsLocationOption";
    // Remember the last user selected location when we will ask for the location when the option have been switched to "Ask location" next time
    public static string Registry_AskedOfflineMapsLocation = "AskedOfflineMapsLocation";

    public static string Registry_OtherFilesLocation = "OtherFilesLocation";
    public static string Registry_OtherFilesLocationOption = "OtherFilesLocationOption";
    // Remember the last user selected location when we will ask for the location when the option have been switched to "Ask location" next time
    public static string Registry_AskedOtherFilesLocation = "AskedOtherFilesLocation";

    /// <summary>
    /// Written by the project-folder branches of GetUnpackingLocation and GetOfflineMapsLocation
    /// with the project home path.
    /// </summary>
    public static string Registry_ProjectHomeLocation = "ProjectHomeLocation";
    #endregion

    /// <summary>
    /// Check and prompt location for unpacking item.
    /// </summary>
    /// <param name="items">Items to download</param>
    /// <returns>true when the user has valid unpacking location.</returns>
    public static bool CheckLocation(IEnumerable<Item> items)
    {
      // Only the first item whose type ID is a package or a project package decides the result,
      // because the method returns on it and never looks at later items. Example: for items typed
      // portal_lyrx and then portal_ppkx, only the unpacking location is resolved. The caller gets
      // only the bool, not the path.
      var userSelectedLocation = (string)null;
      foreach (var item in items)
      {
        var info = item.ItemInfoValue;
        if (IsPackageType(info.typeID))
        {
          // Layer template packages from the install resources are flagged here so
          // GetUnpackingLocation skips the folder dialog for them even in ask mode.
          return GetUnpackingLocation(ref userSelectedLocation, true, IsSystemLayerTemplates(info), true);
        }
        else if (IsProjectPackageType(info.typeID))
        {
          // Only the ref argument is passed, so this binds to the three-parameter overload, which
          // defaults to allowing the prompt and expanding variables.
          return GetUnpackingPPKXLocation(ref userSelectedLocation);
        }
      }

      return true;
    }

    /// <summary>
    /// Check and prompt location for unpacking item.
    /// </summary>
    /// <param name="items">Items to download</param>
    /// <returns>Return true if have unpacking item and have valid unpacking location selected. Return false if have unpacking item and not valid unpacking location selected. Return true if no unpacking item.</returns>
    public static bool CheckLocation(ESRI.ArcGIS.ItemIndex.ItemInfoValue[] items)
    {
      // Same first-match rule as the Item overload, applied to the raw ItemInfoValue records.
      var userSelectedLocation = (string)null;
      foreach (var item in items)
      {
        if (IsPackageType(item.typeID))
        {
          return GetUnpackingLocation(ref userSelectedLocation, true, IsSystemLayerTemplates(item), true);
        }
        else if (IsProjectPackageType(item.typeID))
        {
          return GetUnpackingPPKXLocation(ref userSelectedLocation);
        }
      }

      return true;
    }

    /// <summary>
    /// Check and prompt location for unpacking item.
    /// </summary>
    /// <param name="items">File path list</param>
    /// <returns>true when the user has valid unpacking location.</returns>
    public static bool CheckLocation(string[] items)
    {
      // File paths are judged by extension alone, and only .lpk and .lpkx trigger a lookup; any
      // other list, including an empty one, returns true without touching the registry.
      var userSelectedLocation = (string)null;
      foreach (var item in items)
      {
        if (IsPackageFile(item))
        {
          return GetUnpackingLocation(ref userSelectedLocation, true, false, true);
        }
      }

      return true;
    }

    /// <summary>
    /// Get Unpacking location. The location can be from last user selected, administrator setting or default setting
    /// </summary>
    /// <param name="location">Receives the unpacking location.</param>
    /// <param name="allowAskLocation">if true. When the option is ask location, a folder browse dialog will show up. <br/>
    /// false. When the option is ask location, return location should be based on registry
    /// </param>
    /// <param name="forSystemLayerTemplates">true. get unpacking location for system layer.</param>
    /// <param name="expandEnviromentVariable">if true. output location should be expand enviroment variable.</param>
    /// <returns></returns>
    public static bool GetUnpackingLocation(ref string location, bool allowAskLocation = true, bool forSystemLayerTemplates = false, bool expandEnviromentVariable = true)
    {
      // Get unpacking location
      location = "";

      // Opened writable because the ask and project branches store values back into this key.
      using var key = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}\ArcGIS File Handler\Settings", true);
      // With no settings key, the default is returned as valid without calling IsValidPath. That
      // default is the administrator value if present, else the built-in path.
      if (key == null)
      {
        location = GetDefaultUnpackingLocation(expandEnviromentVariable);
        return true;
      }

      var adminSetting = ShareDownloadSettings.UnpackingLocation;
      bool admin = false;
      if (adminSetting != null)
      {
        admin = adminSetting.IsLocked;
      }

      // GetUnpackingLocationOption has already applied any locked administrator option, so this
      // mode is the effective one.
      var mode = (int)GetUnpackingLocationOption();
      var proj = Project.Current;
      // Ask mode has two cases. Interactive callers get the dialog, or the test-mode shortcut.
      // Callers that pass allowAskLocation false get the remembered choice instead.
      if (mode == (int)LocationOption.LocationOption_AskLocation)//Ask for location
      {
        if (allowAskLocation)
        {
          // System layer templates use the fixed location or the default instead of the dialog,
          // yet the result is still saved as the asked location, so the next prompt for ordinary
          // packages starts from it.
          if (forSystemLayerTemplates)
          {
            // system layer templates always unpack to the content install location
            var loc = key.GetValue(Registry_UnpackingLocation);
            if (loc != null)
              location = loc.ToString();
            else
              location = GetDefaultUnpackingLocation(expandEnviromentVariable);
          }
          else
          {
            // In test mode no dialog is shown and the asked value is not rewritten; the method
            // validates and returns at once. Otherwise a cancelled or failed browse returns false
            // before anything is saved.
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
            {
              // Return the last user selected location every time in test mode.
              var selectedLocation = key.GetValue(Registry_AskedUnpackingLocation);
              if (selectedLocation != null)
                location = selectedLocation.ToString();
              else
                location = GetDefaultUnpackingLocation(expandEnviromentVariable);
              return IsValidPath(LocationOptionType.LocationType_Unpacking, location);
            }

            //Ask user to select folder
            if (!BrowseFolderLocation(LocationOptionType.LocationType_Unpacking, ref location))
              return false;
          }

          //Save user selected location for next use
          key.SetValue(Registry_AskedUnpackingLocation, Environment.ExpandEnvironmentVariables(location), RegistryValueKind.String);
        }
        else
        {
          // Without a remembered choice this returns false instead of falling back to a default,
          // so non-interactive callers learn that the user has never picked a folder.
          var value = key.GetValue(Registry_AskedUnpackingLocation);
          if (value == null)
            return false;

          location = value.ToString();
        }
      }
      else if (mode == (int)LocationOption.LocationOption_ToProject && proj != null)//To project folder
      {
        // Reached only with an open project; ToProject with no project falls through to the
        // fixed-location branch.
        location = proj.HomeFolderPath;
        key.SetValue(Registry_ProjectHomeLocation, location, RegistryValueKind.String);
      }
      else //To default setting
      {
        // A missing, empty or whitespace stored value counts as unset and falls back to the
        // administrator or built-in default.
        var loc = key.GetValue(Registry_UnpackingLocation);
        if (loc != null)
          location = loc.ToString();

        if (string.IsNullOrWhiteSpace(location))
          location = GetDefaultUnpackingLocation(expandEnviromentVariable);
      }

      // Catches a blank remembered ask-mode value and an empty project home path.
      if (string.IsNullOrEmpty(location))
      {
        location = GetDefaultUnpackingLocation(expandEnviromentVariable);
      }

      // Expansion runs after every fallback, so a stored value and an administrator default
      // containing variables such as %USERPROFILE% are treated alike.
      if (expandEnviromentVariable)
      {
        location = Environment.ExpandEnvironmentVariables(location);
      }
      // IsValidPath may create the folder, and outside test mode it shows an error dialog when the
      // folder can't be written.
      return IsValidPath(LocationOptionType.LocationType_Unpacking, location);
    }

    public static LocationOption GetUnpackingLocationOption()
    {
      // Starts from the administrator option, or ToLocation if there is none. A registry value
      // replaces it only when the administrator option is not locked. When it is locked and the
      // registry disagrees, the registry is overwritten with the administrator option so later
      // readers agree. Example: a locked administrator option of ToProject and a stored 1 (ask)
      // gives ToProject, and the stored value is reset. With no key nothing is read or written.
      var option = GetDefaultUnpackingLocationOption();
      bool admin = false;
      var adminSetting = ShareDownloadSettings.UnpackingLocationOption;
      if (adminSetting != null)
      {
        admin = adminSetting.IsLocked;
      }

      using var key = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}\ArcGIS File Handler\Settings", true);
      var o = key?.GetValue(Registry_UnpackingLocationOption);
      if (o != null)
      {
        // Convert.ToInt32 throws on a non-numeric stored value; numbers other than 1 and 2 map to
        // ToLocation.
        var newoption = ConvertToLocationOption(System.Convert.ToInt32(o));
        if (!admin)
          option = newoption;
        else if (admin && option != newoption)
          key.SetValue(Registry_UnpackingLocationOption, (int)option, RegistryValueKind.DWord); // reset to admin setting value
      }
      return option;
    }

    /// <summary>
    /// The unpacking location of project packages as a full path when asked, its folder made when
    /// asked; false when there is none or it can't be made. soleUser is taken as given by the
    /// callers and changes nothing here.
    /// </summary>
    public static bool GetUnpackingPPKXLocation(ref string location, bool createIfNotExist, bool convertToFull = false, bool soleUser = false)
    {
      // Resolves with prompting allowed and variables expanded. It then optionally makes the path
      // absolute and creates the folder. An exception from either step becomes false instead of
      // propagating, and location keeps whatever value it had reached.
      if (!GetUnpackingPPKXLocation(ref location))
        return false;
      try
      {
        if (convertToFull)
          location = System.IO.Path.GetFullPath(location);
        if (createIfNotExist && !System.IO.Directory.Exists(location))
          System.IO.Directory.CreateDirectory(location);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Same flow as GetUnpackingLocation but without the system-template and project-folder cases.
    /// Any option other than ask, ToProject included, reads the fixed PPKX location.
    /// </summary>
    public static bool GetUnpackingPPKXLocation(ref string location, bool allowAskLocation = true, bool expandEnviromentVariable = true)
    {
      // Get unpacking location
      location = "";

      // With no settings key the default is returned as valid without checking the folder.
      using var key = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}\ArcGIS File Handler\Settings", true);
      if (key == null)
      {
        location = GetDefaultUnpackingPPKXLocation(expandEnviromentVariable);
        return true;
      }

      var adminSetting = ShareDownloadSettings.UnpackingPPKXLocation;
      bool admin = false;
      if (adminSetting != null)
      {
        admin = adminSetting.IsLocked;
      }

      var mode = GetUnpackingPPKXLocationOption();
      if (mode == LocationOption.LocationOption_AskLocation)//Ask for location
      {
        if (allowAskLocation)
        {
          // In test mode no dialog is shown; the last asked location or the default is validated
          // and returned without being stored again.
          if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
          {
            // Return the last user selected location every time in test mode.
            var selectedLocation = key.GetValue(Registry_AskedUnpackingPPKXLocation);
            if (selectedLocation != null)
              location = selectedLocation.ToString();
            else
              location = GetDefaultUnpackingPPKXLocation(expandEnviromentVariable);
            return IsValidPath(LocationOptionType.LocationType_UnpackingPPKX, location);
          }

          //Ask user to select folder
          if (!BrowseFolderLocation(LocationOptionType.LocationType_UnpackingPPKX, ref location))
          {
            return false;
          }
          // The dialog's path is stored as returned, without the expansion that the unpacking
          // getter applies when saving its asked location.
          key.SetValue(Registry_AskedUnpackingPPKXLocation, location, RegistryValueKind.String);

        }
        else
        {
          // Non-interactive callers get the remembered choice, or false when there is none.
          var value = key.GetValue(Registry_AskedUnpackingPPKXLocation);
          if (value == null)
            return false;

          location = value.ToString();
        }
      }
      else
      {
        // Blank stored values fall back to the administrator or built-in default.
        var loc = key.GetValue(Registry_UnpackingPPKXLocation);
        if (loc != null)
          location = loc.ToString();

        if (string.IsNullOrWhiteSpace(location))
          location = GetDefaultUnpackingPPKXLocation(expandEnviromentVariable);
      }

      if (string.IsNullOrEmpty(location))
      {
        location = GetDefaultUnpackingPPKXLocation(expandEnviromentVariable);
      }
      if (expandEnviromentVariable)
      {
        location = Environment.ExpandEnvironmentVariables(location);
      }
      return IsValidPath(LocationOptionType.LocationType_UnpackingPPKX, location);
    }

    public static LocationOption GetUnpackingPPKXLocationOption()
    {
      // Same lock rule as GetUnpackingLocationOption, applied to the project-package option value.
      var option = GetDefaultUnpackingPPKXLocationOption();
      bool admin = false;
      var adminSetting = ShareDownloadSettings.UnpackingPPKXLocationOption;
      if (adminSetting != null)
      {
        admin = adminSetting.IsLocked;
      }


      using var key = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}\ArcGIS File Handler\Settings", true);
      var o = key?.GetValue(Registry_UnpackingPPKXLocationOption);
      if (o != null)
      {
        var newoption = ConvertToLocationOption(System.Convert.ToInt32(o));
        if (!admin)
          option = newoption;
        else if (admin && option != newoption)
          key.SetValue(Registry_UnpackingPPKXLocationOption, (int)option, RegistryValueKind.DWord); // reset to admin setting value
      }

      return option;
    }

    /// <summary>
    /// Needs an open project and returns false without one. The option is read inline here. A
    /// stored integer replaces the administrator or default option unless the administrator option
    /// is locked, but nothing is written back in that case. An empty result falls back to the
    /// project home folder rather than to a default path.
    /// </summary>
    public static bool GetOfflineMapsLocation(ref string location, bool allowAskLocation = true, bool expandEnviromentVariable = true)
    {
      // Get offline maps location
      location = "";
      var proj = Project.Current;
      if (proj == null)
        return false;

      // With no administrator option the offline-maps default is ToProject.
      var mode = (int)GetDefaultOfflineMapsDownloadLocationOption();

      using var key = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}\ArcGIS File Handler\Settings", true);
      // With no settings key, only the ask mode continues; the code below must then tolerate a
      // null key, which the null-conditional reads and writes handle.
      if (key == null && mode != (int)LocationOption.LocationOption_AskLocation)
      {
        // Without a settings key, project and fixed modes return at once and skip validation; only
        // ask mode goes on with a null key.
        if (mode == (int)LocationOption.LocationOption_ToProject)
          location = proj.HomeFolderPath;
        else
          location = GetDefaultOfflineMapsDownloadLocation(expandEnviromentVariable);
        return true;
      }

      {
        // The stored integer is compared directly with the enum values below, so any value that
        // matches neither ask nor project ends in the fixed-location branch.
        var o = key?.GetValue(Registry_OfflineMapsLocationOption);
        if (o != null && !(ShareDownloadSettings.OfflineMapsDownloadLocationOption?.IsLocked ?? false))
          mode = System.Convert.ToInt32(o);
      }

      if (mode == (int)LocationOption.LocationOption_AskLocation)  //Ask for location
      {
        if (allowAskLocation)
        {
          // Test mode expands variables itself before validating, because it returns before the
          // shared expansion step at the end.
          if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
          {
            // Return the last user selected location every time in test mode.
            var loc1 = key?.GetValue(Registry_AskedOfflineMapsLocation);
            if (loc1 != null)
              location = loc1.ToString();
            else
              location = GetDefaultOfflineMapsDownloadLocation(expandEnviromentVariable);
            if (expandEnviromentVariable)
            {
              location = Environment.ExpandEnvironmentVariables(location);
            }
            return IsValidPath(LocationOptionType.LocationType_OfflineMaps, location);
          }
          //Ask user to select folder
          if (!BrowseFolderLocation(LocationOptionType.LocationType_OfflineMaps, ref location))
            return false;
          // The key can be null here only in ask mode, which the guard above let through; in that
          // case the choice is simply not remembered.
          key?.SetValue(Registry_AskedOfflineMapsLocation, Environment.ExpandEnvironmentVariables(location), RegistryValueKind.String);
        }
        else
        {
          // With no key or no remembered choice this returns false.
          var value = key?.GetValue(Registry_AskedOfflineMapsLocation);
          if (value == null)
            return false;

          location = value.ToString();
        }
      }
      else if (mode == (int)LocationOption.LocationOption_ToProject)//To project folder
      {
        // The key is non-null here: a null key gets past the guard only in ask mode, and the mode
        // can change only by reading the key.
        location = proj.HomeFolderPath;
        key.SetValue(Registry_ProjectHomeLocation, location, RegistryValueKind.String);
      }
      else //To default setting
      {
        var o = key.GetValue(Registry_OfflineMapsLocation);
        if (o != null)
          location = o.ToString();

        if (string.IsNullOrWhiteSpace(location))
          location = GetDefaultOfflineMapsDownloadLocation(expandEnviromentVariable);
      }

      // An empty result falls back to the project home folder, which is always available because
      // the method requires an open project.
      if (string.IsNullOrEmpty(location))
      {
        location = proj.HomeFolderPath;
      }
      if (expandEnviromentVariable)
      {
        location = Environment.ExpandEnvironmentVariables(location);
      }
      return IsValidPath(LocationOptionType.LocationType_OfflineMaps, location);
    }

    public static LocationOption GetOfflineMapsLocationOption()
    {
      // Same lock rule as GetUnpackingLocationOption, using the offline-maps value; the default
      // here is ToProject.
      var option = GetDefaultOfflineMapsDownloadLocationOption();
      bool admin = false;
      var adminSetting = ShareDownloadSettings.OfflineMapsDownloadLocationOption;
      if (adminSetting != null)
      {
        admin = adminSetting.IsLocked;
      }

      using var key = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}\ArcGIS File Handler\Settings", true);
      var o = key?.GetValue(Registry_OfflineMapsLocationOption);
      if (o != null)
      {
        var newoption = ConvertToLocationOption(System.Convert.ToInt32(o));
        if (!admin)
          option = newoption;
        else if (admin && option != newoption)
          key.SetValue(Registry_OfflineMapsLocationOption, (int)option, RegistryValueKind.DWord); // reset to admin setting value
      }
      return option;
    }

    /// <summary>
    /// Reads the path from layout settings, not the registry. A locked administrator path that
    /// differs from the stored one replaces it for this call, and its expanded form is committed to
    /// layout settings.
    /// </summary>
    public static bool GetPresetLocation(ref string location, bool showError = true, bool expandEnviromentVariable = true)
    {
      // Get preset location
      location = SettingsHelper.LayoutSettings.ExportPresetsPath;
      var adminSetting = ShareDownloadSettings.PresetsLocation;
      if (adminSetting != null)
      {
        // Read even when unlocked, but it is used only if the setting is locked.
        string validLocation = adminSetting.GetValue();

        if (adminSetting.IsLocked)
        {
          if (location != validLocation)
          {
            location = validLocation;
            SettingsHelper.LayoutSettings.ExportPresetsPath = System.Environment.ExpandEnvironmentVariables(location);
            SettingsHelper.LayoutSettings.Commit();
          }
        }
      }

      // An unlocked administrator path is used only when the stored path is blank, through
      // GetDefaultPresetsLocation.
      if (string.IsNullOrWhiteSpace(location))
        location = GetDefaultPresetsLocation();

      if (expandEnviromentVariable)
      {
        location = Environment.ExpandEnvironmentVariables(location);
      }
      return IsValidPath(LocationOptionType.LocationType_Presets, location, showError);
    }

    /// <summary>
    /// Staging is read from the product's Sharing key, opened read-only. An administrator value
    /// replaces the user value when it is locked or when the user value is blank. Example: an empty
    /// registry value and an unlocked administrator value of %TEMP%\Stage give the expanded TEMP
    /// path, which is then validated.
    /// </summary>
    public static bool GetStagingLocation(ref string location, bool showError = true, bool expandEnviromentVariable = true)
    {
      // Get staging location
      location = "";
      using var key = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}\Sharing");
      if (key != null)
        location = Convert.ToString(key.GetValue(Registry_StagingLocation));
      var adminSetting = ShareDownloadSettings.StageLocation;
      if (adminSetting != null)
      {
        if (adminSetting.IsLocked || string.IsNullOrWhiteSpace(location))
          location = adminSetting.GetValue();
      }

      // Normally reached only when there is no administrator value, so it yields the built-in
      // DefaultStagingLocation.
      if (string.IsNullOrWhiteSpace(location))
        location = GetDefaultStageLocation(expandEnviromentVariable);

      if (expandEnviromentVariable)
      {
        location = Environment.ExpandEnvironmentVariables(location);
      }
      return IsValidPath(LocationOptionType.LocationType_Staging, location, showError);
    }

    public static bool SetPresetsLocation(string location)
    {
      // Stores the expanded path and commits immediately; no validation is done and the result is
      // always true.
      SettingsHelper.LayoutSettings.ExportPresetsPath = System.Environment.ExpandEnvironmentVariables(location);
      SettingsHelper.LayoutSettings.Commit();
      return true;
    }

    public static bool SetStagingLocation(string location)
    {
      // The Sharing subkey is created when absent; false comes only when the product key itself
      // does not exist.
      using var productKey = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}", true);
      using var key = productKey?.OpenSubKey("Sharing", true) ?? productKey?.CreateSubKey("Sharing", true);
      if (key == null)
        return false;

      var expandedLocation = System.Environment.ExpandEnvironmentVariables(location);
      // A path that, once expanded, equals DefaultStagingLocation ignoring case is stored as an
      // empty string. GetStagingLocation then treats it as unset and falls back to the
      // administrator or built-in default instead of a fixed copy.
      key.SetValue(Registry_StagingLocation, expandedLocation.ToLower() == DefaultStagingLocation.ToLower() ? "" : expandedLocation, RegistryValueKind.String);
      return true;
    }

    /// <summary>
    /// Creates the File Handler and Settings subkeys under an existing product key as needed. The
    /// option is always written. The location and askedLocation values are written, expanded, only
    /// when non-blank, so passing null keeps the stored path.
    /// </summary>
    public static bool SetDownloadAndUnpackingLocation(LocationOptionType type, LocationOption option, string location, string askedLocation = null)
    {
      using var productKey = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}", true);
      using var parentKey = productKey?.OpenSubKey("ArcGIS File Handler", true) ?? productKey?.CreateSubKey("ArcGIS File Handler", true);
      using var key = parentKey?.OpenSubKey("Settings", true) ?? parentKey?.CreateSubKey("Settings", true);

      if (key == null)
        return false;

      if (type == LocationOptionType.LocationType_Unpacking)
      {
        key.SetValue(Registry_UnpackingLocationOption, (int)option, RegistryValueKind.DWord);
        if (!string.IsNullOrWhiteSpace(location))
          key.SetValue(Registry_UnpackingLocation, Environment.ExpandEnvironmentVariables(location), RegistryValueKind.String);
        if (!string.IsNullOrWhiteSpace(askedLocation))
          key.SetValue(Registry_AskedUnpackingLocation, Environment.ExpandEnvironmentVariables(askedLocation), RegistryValueKind.String);
      }
      else if (type == LocationOptionType.LocationType_UnpackingPPKX)
      {
        key.SetValue(Registry_UnpackingPPKXLocationOption, (int)option, RegistryValueKind.DWord);
        if (!string.IsNullOrWhiteSpace(location))
          key.SetValue(Registry_UnpackingPPKXLocation, Environment.ExpandEnvironmentVariables(location), RegistryValueKind.String);
        if (!string.IsNullOrWhiteSpace(askedLocation))
          key.SetValue(Registry_AskedUnpackingPPKXLocation, Environment.ExpandEnvironmentVariables(askedLocation), RegistryValueKind.String);
      }
      else if (type == LocationOptionType.LocationType_OfflineMaps)
      {
        key.SetValue(Registry_OfflineMapsLocationOption, (int)option, RegistryValueKind.DWord);
        if (!string.IsNullOrWhiteSpace(location))
          key.SetValue(Registry_OfflineMapsLocation, Environment.ExpandEnvironmentVariables(location), RegistryValueKind.String);
        if (!string.IsNullOrWhiteSpace(askedLocation))
          key.SetValue(Registry_AskedOfflineMapsLocation, Environment.ExpandEnvironmentVariables(askedLocation), RegistryValueKind.String);
      }
      else if (type == LocationOptionType.LocationType_OtherFiles)
      {
        key.SetValue(Registry_OtherFilesLocationOption, (int)option, RegistryValueKind.DWord);
        if (!string.IsNullOrWhiteSpace(location))
          key.SetValue(Registry_OtherFilesLocation, Environment.ExpandEnvironmentVariables(location), RegistryValueKind.String);
        if (!string.IsNullOrWhiteSpace(askedLocation))
          key.SetValue(Registry_AskedOtherFilesLocation, Environment.ExpandEnvironmentVariables(askedLocation), RegistryValueKind.String);
      }
      else
      {
        // Staging and presets types, and any other type not handled above, return false without
        // writing anything.
        return false;
      }
      return true;
    }

    public static bool ResetAllToDefault()
    {
      // Each default comes from a GetDefault… method, so administrator values win over built-in
      // paths. Unpacking and PPKX are reset to ToLocation and offline maps to ToProject, while
      // asked locations stay as they were because null is passed. The setters' results do not
      // affect the returned true.
      SetStagingLocation(GetDefaultStageLocation());

      SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_UnpackingPPKX, LocationOption.LocationOption_ToLocation, GetDefaultUnpackingPPKXLocation(), null);

      SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_Unpacking, LocationOption.LocationOption_ToLocation, GetDefaultUnpackingLocation(), null);

      SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_OfflineMaps, LocationOption.LocationOption_ToProject, GetDefaultOfflineMapsDownloadLocation(), null);

      SetPresetsLocation(GetDefaultPresetsLocation());

      return true;
    }

    /// <summary>
    /// Returns the administrator value when one exists, expanded only if requested; otherwise it
    /// returns the built-in path unchanged.
    /// </summary>
    public static string GetDefaultStageLocation(bool expandEnviromentVariable = true)
    {
      var adminSetting = ShareDownloadSettings.StageLocation;
      if (adminSetting != null)
      {
        if (!expandEnviromentVariable)
          return adminSetting.GetValue();
        return Environment.ExpandEnvironmentVariables(adminSetting.GetValue());
      }
      return DefaultStagingLocation;
    }

    /// <summary>
    /// Same rule as GetDefaultStageLocation, for project package unpacking.
    /// </summary>
    public static string GetDefaultUnpackingPPKXLocation(bool expandEnviromentVariable = true)
    {
      var adminSetting = ShareDownloadSettings.UnpackingPPKXLocation;
      if (adminSetting != null)
      {
        if (!expandEnviromentVariable)
          return adminSetting.GetValue();
        return Environment.ExpandEnvironmentVariables(adminSetting.GetValue());
      }

      return DefaultUnpackingPPKXLocation;
    }

    /// <summary>
    /// Same rule as GetDefaultStageLocation, for package unpacking.
    /// </summary>
    public static string GetDefaultUnpackingLocation(bool expandEnviromentVariable = true)
    {
      var adminSetting = ShareDownloadSettings.UnpackingLocation;
      if (adminSetting != null)
      {
        if (!expandEnviromentVariable)
          return adminSetting.GetValue();
        return Environment.ExpandEnvironmentVariables(adminSetting.GetValue());
      }

      return DefaultUnpackingLocation;
    }


    /// <summary>
    /// Same rule as GetDefaultStageLocation, for offline map downloads.
    /// </summary>
    public static string GetDefaultOfflineMapsDownloadLocation(bool expandEnviromentVariable = true)
    {
      var adminSetting = ShareDownloadSettings.OfflineMapsDownloadLocation;
      if (adminSetting != null)
      {
        if (!expandEnviromentVariable)
          return adminSetting.GetValue();
        return Environment.ExpandEnvironmentVariables(adminSetting.GetValue());
      }

      return DefaultOfflineMapsLocation;
    }

    /// <summary>
    /// Same rule as GetDefaultStageLocation, for export presets.
    /// </summary>
    public static string GetDefaultPresetsLocation(bool expandEnviromentVariable = true)
    {
      var adminSetting = ShareDownloadSettings.PresetsLocation;
      if (adminSetting != null)
      {
        if (!expandEnviromentVariable)
          return adminSetting.GetValue();
        return Environment.ExpandEnvironmentVariables(adminSetting.GetValue());
      }

      return DefaultPresetLocation;
    }

    //default is = LocationOption.LocationOption_ToLocation;
    public static LocationOption GetDefaultUnpackingLocationOption()
    {
      // The administrator value is cast straight to the enum instead of going through
      // ConvertToLocationOption.
      var adminSetting = ShareDownloadSettings.UnpackingLocationOption;
      if (adminSetting != null)
      {
        return (LocationOption)adminSetting.GetValue();
      }

      return LocationOption.LocationOption_ToLocation;
    }

    //default is = LocationOption.LocationOption_ToLocation;
    public static LocationOption GetDefaultUnpackingPPKXLocationOption()
    {
      // The administrator value is cast straight to the enum, as for the unpacking option.
      var adminSetting = ShareDownloadSettings.UnpackingPPKXLocationOption;
      if (adminSetting != null)
      {
        return (LocationOption)adminSetting.GetValue();
      }

      return LocationOption.LocationOption_ToLocation;
    }

    //default is = LocationOption.LocationOption_ToProject;
    public static LocationOption GetDefaultOfflineMapsDownloadLocationOption()
    {
      // The administrator value is cast straight to the enum; without one the default is
      // ToProject, unlike the two unpacking kinds.
      var adminSetting = ShareDownloadSettings.OfflineMapsDownloadLocationOption;
      if (adminSetting != null)
      {
        return (LocationOption)adminSetting.GetValue();
      }

      return LocationOption.LocationOption_ToProject;
    }

    /// <summary>
    /// Maps stored integers so that 1 means ask, 2 means project, and every other value (0,
    /// negatives, 3 and up) means the fixed location, so an unexpected value never fails.
    /// </summary>
    public static LocationOption ConvertToLocationOption(int option)
    {
      if (option == 1)
        return LocationOption.LocationOption_AskLocation;
      else if (option == 2)
        return LocationOption.LocationOption_ToProject;

      return LocationOption.LocationOption_ToLocation;
    }

    /// <summary>
    /// Reports the stored choice without prompting, validating, writing or applying administrator
    /// settings. It uses only the registry and the built-in static defaults, and throws
    /// NotSupportedException for staging, presets and any other unmapped type.
    /// </summary>
    internal static void GetLocationSettingInfo(LocationOptionType location_setting, out string location, out bool askForLocation, out bool useProjectFolder)
    {
      //get the relevant info from the registry
      var LocationOptionValue = "";
      var AskedLocationKey = "";
      var LocationKey = "";
      var DefaultLocation = "";

      // Picks the three registry value names and the built-in default for the requested kind; the
      // rest of the method is shared.
      switch (location_setting)
      {
        case LocationOptionType.LocationType_UnpackingPPKX:
          LocationOptionValue = Registry_UnpackingPPKXLocationOption;
          AskedLocationKey = Registry_AskedUnpackingPPKXLocation;
          LocationKey = Registry_UnpackingPPKXLocation;
          DefaultLocation = DefaultUnpackingPPKXLocation;
          break;
        case LocationOptionType.LocationType_Unpacking:
          LocationOptionValue = Registry_UnpackingLocationOption;
          AskedLocationKey = Registry_AskedUnpackingLocation;
          LocationKey = Registry_UnpackingLocation;
          DefaultLocation = DefaultUnpackingLocation;
          break;
        case LocationOptionType.LocationType_OfflineMaps:
          LocationOptionValue = Registry_OfflineMapsLocationOption;
          AskedLocationKey = Registry_AskedOfflineMapsLocation;
          LocationKey = Registry_OfflineMapsLocation;
          DefaultLocation = DefaultOfflineMapsLocation;
          break;
        case LocationOptionType.LocationType_OtherFiles:
          LocationOptionValue = Registry_OtherFilesLocationOption;
          AskedLocationKey = Registry_AskedOtherFilesLocation;
          LocationKey = Registry_OtherFilesLocation;
          DefaultLocation = DefaultOtherFilesLocation;
          break;
        default:
          throw new NotSupportedException("LocationOptionType: " + location_setting.ToString() + " not supported");
      }
      //defaults
      location = DefaultLocation;
      askForLocation = false;
      useProjectFolder = false;

      //get the current settings.
      using var key = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}\ArcGIS File Handler\Settings", true);
      if (key == null)
        return;

      var val = key.GetValue(LocationOptionValue);

      if (val != null)
      {
        // Tested against 1 and 2 directly, the same numbers ConvertToLocationOption uses; with no
        // stored option both flags stay false and the fixed location is read.
        var option = Convert.ToInt32(val);
        askForLocation = option == 1;
        useProjectFolder = option == 2;
      }
      if (askForLocation)
      {
        //Use the last user selected location as default
        var v = key.GetValue(AskedLocationKey);
        var s = v != null ? v.ToString() : null;
        if (s == null)
          s = DefaultLocation;
        location = s;
      }
      else if (useProjectFolder)
      {
        //Check for projects default folder
        location = DefaultLocation;
        // In project-folder mode the project service's default folder is used first, then the
        // directory of the project file; with no open project the built-in default is kept.
        if (Project.Current != null)
        {
          location = CoreModule.ProjectService.GetDefaultFolder(Project.Current.ID);
          if (string.IsNullOrEmpty(location))
            location = Path.GetDirectoryName(Project.Current.PhysicalPath);
        }
      }
      else
      {
        var v = key.GetValue(LocationKey);
        var s = v != null ? v.ToString() : null;
        if (s == null)
          s = DefaultLocation;
        location = s;
      }

      //just to be sure
      if (string.IsNullOrWhiteSpace(location))
        location = DefaultLocation;
    }



    /// <summary>
    /// Shows the folder dialog with a title matching the kind of location.
    /// </summary>
    private static bool BrowseFolderLocation(LocationOptionType locationType, ref string selectedLocation)
    {
      #region Prompt user to select download location
      //Ask users to select location
      String title = ArcGIS.Desktop.Core.LocationOptionsRes.SelectStagingLocationTitle;
      // Staging, presets and any unmatched type keep the staging title.
      if (locationType == LocationOptionType.LocationType_Unpacking)
        title = ArcGIS.Desktop.Core.LocationOptionsRes.SelectUnpackingLocationTitle;
      else if (locationType == LocationOptionType.LocationType_UnpackingPPKX)
        title = ArcGIS.Desktop.Core.LocationOptionsRes.SelectUnpackingLocationTitle;
      else if (locationType == LocationOptionType.LocationType_OfflineMaps)
        title = ArcGIS.Desktop.Core.LocationOptionsRes.SelectDownloadLocationTitle;
      else if (locationType == LocationOptionType.LocationType_OtherFiles)
        title = ArcGIS.Desktop.Core.LocationOptionsRes.SelectDownloadLocationTitle;

      BrowseEnvironment browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_folders");
      browseEnvironment.Title = title;
      browseEnvironment.IsMultipleSelect = false;
      browseEnvironment.SaveLocation = true;
      var valid = false;
      // Loops until a pick passes IsValidPath, which is called with its own dialog off; each
      // rejected pick gets a write-permission message and the dialog opens again.
      while (!valid)
      {
        bool? result = BrowseDialog.ShowDialog(browseEnvironment);
        // A cancelled or closed dialog returns false. selectedLocation may still hold an earlier
        // rejected pick at that point.
        if (result == false || result == null)
        {
          return false;
        }
        // An empty selection gives null here and ends the browse with false.
        selectedLocation = browseEnvironment.SelectedItems?.FirstOrDefault()?.Path;
        if (selectedLocation == null)
        {
          return false;
        }
        //Check if the folder is valid
        if (!IsValidPath(locationType, selectedLocation, false))
        {
          //Show error message while don't have WRITE permission for the selected folder
          ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ArcGIS.Desktop.Core.LocationOptionsRes.NoWritePermissionPath, ArcGIS.Desktop.Core.LocationOptionsRes.InvalidFolderWarning, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        else
        {
          valid = true;
        }
      }
      #endregion

      // IsValidPath rejects blank paths, so a location that reaches here is non-blank and the
      // result is true.
      return !string.IsNullOrEmpty(selectedLocation);
    }

    /// <summary>
    /// Exact, case-sensitive comparison against a fixed set of type IDs; any other ID, including
    /// null, gives false.
    /// </summary>
    private static bool IsPackageType(string typeID)
    {
      // Package
      if (typeID == "portal_bpk" || typeID == "portal_mpk" || typeID == "portal_mpkx" || typeID == "portal_mmpk" || typeID == "portal_mspk" || typeID == "portal_task" || typeID == "portal_mapx" || typeID == "portal_pagx")
        return true;
      if (typeID == "map_mpk" || typeID == "map_mpkx" || typeID == "map_bpk" || typeID == "map_bpkx" || typeID == "map_mmpk" || typeID == "map_mspk")
        return true;

      if (typeID == "portal_lpk" || typeID == "portal_lpkx" || typeID == "file_lpk" || typeID == "file_lpkx" || typeID == "file_lpk_schema" || typeID == "file_lpkx_schema")
        return true;

      if (typeID == "portal_lyrx" || typeID == "portal_lyr")
        return true;

      if (typeID == "portal_gpkx" || typeID == "geoprocessing_gpkx" || typeID == "portal_gpk" || typeID == "geoprocessing_gpk" || typeID == "portal_gcpk" || typeID == "locator_gcpk")
        return true;

      if (typeID == "portal_dlpk")
        return true;

      return false;
    }

    /// <summary>
    /// Exact, case-sensitive match on the four project package type IDs.
    /// </summary>
    private static bool IsProjectPackageType(string typeID)
    {
      // Package
      if (typeID == "portal_ppkx" || typeID == "file_ppkx" || typeID == "portal_aptx" || typeID == "file_aptx")
        return true;

      return false;
    }

    private static bool IsPackageFile(string item)
    {
      // Path.GetExtension keeps the dot and the original case, so a file ending in .LPKX does not
      // match.
      var ext = Path.GetExtension(item);
      // lyr, lyrx shouldnot prompt a location dialog.
      if (ext == ".lpkx" || ext == ".lpk")
        return true;
      return false;
    }

    private static bool IsProjectPackageFile(string item)
    {
      // project package
      var ext = Path.GetExtension(item);
      if (ext == ".ppkx" || ext == ".aptx")
        return true;
      return false;
    }

    /// <summary>
    /// Returns false for a blank path. A missing folder is created, parents included. For an
    /// existing folder, a randomly named file is created and deleted again to prove write access.
    /// Any exception from these steps gives false.
    /// </summary>
    internal static bool IsValidPath(LocationOptionType type, string inPath, bool showError = true)
    {
      if (string.IsNullOrWhiteSpace(inPath))
      {
        return false;
      }

      // Check read/write permission
      try
      {
        // Expanded here as well, so callers may pass unexpanded paths.
        string pathToCheck = Environment.ExpandEnvironmentVariables(inPath);
        if (!Directory.Exists(pathToCheck))
          Directory.CreateDirectory(pathToCheck);
        else
        {
          // Buffer size 1 with DeleteOnClose: the probe file is removed when the stream is
          // disposed at the end of the empty using block.
          using (FileStream fs = System.IO.File.Create(
                                Path.Combine(pathToCheck,
                                        Path.GetRandomFileName()),
                                1,
                                FileOptions.DeleteOnClose))
          { }
        }
      }
      catch
      {
        // The message names the path and the kind of location; it is not shown in test mode or
        // when showError is false.
        if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode & showError)
          //Show error message
          ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(string.Format(ArcGIS.Desktop.Core.LocationOptionsRes.NoWritePermissionToFolder, inPath, GetLocationTypeString(type)), ArcGIS.Desktop.Core.LocationOptionsRes.InvalidFolderWarning, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Gives the kind-of-location word used in the write-permission message; other files share the
    /// download word with offline maps, and any unlisted type also gets download.
    /// </summary>
    private static string GetLocationTypeString(LocationOptionType type)
    {
      string title = null;
      switch (type)
      {
        case LocationOptionType.LocationType_Staging:
          title = ArcGIS.Desktop.Core.LocationOptionsRes.Staging;
          break;
        case LocationOptionType.LocationType_Unpacking:
        case LocationOptionType.LocationType_UnpackingPPKX:
          title = ArcGIS.Desktop.Core.LocationOptionsRes.Unpacking;
          break;
        case LocationOptionType.LocationType_OfflineMaps:
        case LocationOptionType.LocationType_OtherFiles:
          title = ArcGIS.Desktop.Core.LocationOptionsRes.Download;
          break;
        case LocationOptionType.LocationType_Presets:
          title = ArcGIS.Desktop.Core.LocationOptionsRes.ExportPresets;
          break;
        default:
          title = ArcGIS.Desktop.Core.LocationOptionsRes.Download;
          break;
      }

      return title;
    }

    /// <summary>
    /// A special layer templates lpkx which will unpack to content install location every time.
    /// </summary>
    /// <param name="itemInfo"></param>
    /// <returns></returns>
    private static bool IsSystemLayerTemplates(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo)
    {
      // Both tests are case-sensitive, and the path test looks for backslash separators, so a
      // catalog path written with forward slashes does not match.
      if (itemInfo.typeID == "file_lpkx_schema" && itemInfo.catalogPath.Contains(@"\Resources\LayerTemplates\"))
        return true;
      return false;
    }

  }
}
