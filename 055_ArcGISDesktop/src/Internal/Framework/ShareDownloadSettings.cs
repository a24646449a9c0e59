using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administrator Settings Related to Share and Download
  /// </summary>
  public static class ShareDownloadSettings
  {
    /// <summary>
    /// Administrator settings to represent the Staging Location where files are downloaded before extraction
    /// </summary>
    public static AdministratorSetting<string> StageLocation
    {
      get
      {
        // The key is "ShareDownload/StagingPath" while the property is StageLocation. The string,
        // after AddXmlNamespace, decides what is read.
        var settingName = AdministratorSettings.AddXmlNamespace(@"ShareDownload/StagingPath");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    ///Administrator settings to represent the download location for ArcGIS Project Package (*.ppkx) files.
    /// </summary>
    public static AdministratorSetting<string> UnpackingPPKXLocation
    {
      get
      {
        // Property names and keys differ in this class: UnpackingPPKXLocation reads
        // "UnpackingProjectPackagePath".
        var settingName = AdministratorSettings.AddXmlNamespace(@"ShareDownload/UnpackingProjectPackagePath");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    ///Administrator settings to represent the download location for ArcGIS Project (*.aprx) or Toolbox (*.atbx) files.
    /// </summary>
    public static AdministratorSetting<string> UnpackingLocation
    {
      get
      {
        // UnpackingLocation reads "UnpackingOtherPackagesPath", which covers .aprx and .atbx
        // rather than .ppkx.
        var settingName = AdministratorSettings.AddXmlNamespace(@"ShareDownload/UnpackingOtherPackagesPath");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    ///Administrator settings to represent the download location for Offline maps  (*.mpkx) files.
    /// </summary>
    public static AdministratorSetting<string> OfflineMapsDownloadLocation
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"ShareDownload/OfflineMapsPath");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    ///Administrator settings to represent the download location for Map Layout Presets (*.pagx) files.
    /// </summary>
    public static AdministratorSetting<string> PresetsLocation
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"ShareDownload/MapLayoutPresetsPath");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    /// Administrator settings to represent the selection of the download location for ArcGIS Project(*.aprx) or Toolbox (*.atbx) files.
    /// </summary>
    public static AdministratorSetting<int> UnpackingLocationOption
    {
      get
      {
        // Each path setting has an int Option companion. UnpackingOtherPackagesOption pairs with
        // UnpackingLocation, UnpackingProjectPackageOption with UnpackingPPKXLocation, and
        // OfflineMapsOption with OfflineMapsDownloadLocation.
        var settingName = AdministratorSettings.AddXmlNamespace(@"ShareDownload/UnpackingOtherPackagesOption");
        return FrameworkApplication.AdministratorSettings.GetSetting<int>(settingName);
      }
    }

    /// <summary>
    /// Administrator settings to represent the selection of the download location for ArcGIS Project Package (*.ppkx) files.
    /// </summary>
    public static AdministratorSetting<int> UnpackingPPKXLocationOption
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"ShareDownload/UnpackingProjectPackageOption");
        return FrameworkApplication.AdministratorSettings.GetSetting<int>(settingName);
      }
    }

    /// <summary>
    /// Administrator settings to represent the selection of the download location for Offline maps (*.mpkx) files.
    /// </summary>
    public static AdministratorSetting<int> OfflineMapsDownloadLocationOption
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"ShareDownload/OfflineMapsOption");
        return FrameworkApplication.AdministratorSettings.GetSetting<int>(settingName);
      }
    }
  }
}
