using ArcGIS.Desktop.Internal.Framework;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  ///    A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  internal class LocationOptionsRes
  {
    private static ResourceManager resourceMan;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private static ResourceManager ResourceManager
    {
      get
      {
        if (resourceMan == null)
          resourceMan = new ResourceManager("ArcGIS.Desktop.Core.LocationOptions.LocationOptionsRes",
            typeof(LocationOptionsRes).Assembly);

        return resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private static string GetResourceString(string key, params string[] tokens)
    {
      CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
      string s = ResourceManager.GetString(key, culture);

      for (int i = 0; i < tokens.Length; i += 2)
        s = s.Replace(tokens[i], tokens[i + 1]);

      if (FrameworkApplication.AppName != "ArcGIS Pro")
      {
        // if found replace with the "app name" from the framework application class
        try
        {
          s = Regex.Replace(s, "\\bArcGIS Pro\\b", FrameworkApplication.AppName);
        }
        catch { /* ignored */}
      }

      return s;
    }

    public static string AskBeforeDownloading => GetResourceString("AskBeforeDownloading");

    public static string AskBeforeUnpacking => GetResourceString("AskBeforeUnpacking");

    public static string BrowseFileTooltip => GetResourceString("BrowseFileTooltip");

    public static string DownloadMapsToProjectFolder => GetResourceString("DownloadMapsToProjectFolder");

    public static string DownloadOfflineMaps => GetResourceString("DownloadOfflineMaps");

    public static string InvalidFolderWarning => GetResourceString("InvalidFolderWarning");

    public static string InvalidFolderWarningFormat => GetResourceString("InvalidFolderWarningFormat");

    public static string LearnMoreAboutSharingOptions => GetResourceString("LearnMoreAboutSharingOptions");

    public static string OfflineMaps => GetResourceString("OfflineMaps");

    public static string OtherPackages => GetResourceString("OtherPackages");

    public static string ProjectPackages => GetResourceString("ProjectPackages");

    public static string ResetAll => GetResourceString("ResetAll");

    public static string SelectDownloadLocationTitle => GetResourceString("SelectDownloadLocationTitle");

    public static string SelectStagingLocationTitle => GetResourceString("SelectStagingLocationTitle");

    public static string SelectUnpackingLocationTitle => GetResourceString("SelectUnpackingLocationTitle");

    public static string SelectUnpackingPPKXLocationTitle => GetResourceString("SelectUnpackingPPKXLocationTitle");

    public static string SharingOptionsHeader => GetResourceString("SharingOptionsHeader");

    public static string Staging => GetResourceString("Staging");

    public static string StagingLocation => GetResourceString("StagingLocation");

    public static string Unpacking => GetResourceString("Unpacking");

    public static string UnpackPackags => GetResourceString("UnpackPackags");

    public static string UnpackToProjectFolder => GetResourceString("UnpackToProjectFolder");

    public static string ConfirmReset => GetResourceString("ConfirmReset");

    public static string ConfirmResetMessage => GetResourceString("ConfirmResetMessage");

    public static string NoWritePermissionToFolder => GetResourceString("NoWritePermissionToFolder");

    public static string InvalidTempPath => GetResourceString("InvalidTempPath");

    public static string NoWritePermissionPath => GetResourceString("NoWritePermissionPath");

    public static string Download => GetResourceString("Download");

    public static string OtherPackagesInfo => GetResourceString("OtherPackagesInfo");

    public static string ExportPresets => GetResourceString("ExportPresets");

    public static string PresetLabel => GetResourceString("PresetLabel");

    public static string PresetPath => GetResourceString("PresetPath");
  }
}
