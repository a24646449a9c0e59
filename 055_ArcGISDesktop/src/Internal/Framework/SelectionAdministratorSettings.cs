using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration settings for features dealing with selection in Map and Scenes
  /// </summary>
  public static class SelectionAdministratorSettings
  {
    /// <summary>
    /// Administration setting to keep the invisible selection
    /// </summary>
    public static AdministratorSetting<bool> KeepInvisibleFeaturesSelected
    {
      get
      {
        // Both selection settings sit under "Selection/". Each is looked up separately every time
        // its property is read.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Selection/KeepInvisibleFeaturesSelected");
      }
    }

    /// <summary>
    /// Administration setting to specify whether selections should be saved to the project
    /// </summary>
    public static AdministratorSetting<bool> SaveWithCurrentSelection
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Selection/SaveWithCurrentSelection");
      }
    }
  }
}
