using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration settings of the application's general options
  /// </summary>
  public static class ApplicationSettings
  {
    /// <summary>
    /// Administration setting for sticky menus (the user interface option that keeps menus open)
    /// </summary>
    public static AdministratorSetting<bool> ShiftContextMenus
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Application/ShiftContextMenus");
      }
    }

    /// <summary>
    /// Administration setting to use the help installed on this machine instead of the online help
    /// </summary>
    public static AdministratorSetting<bool> UseLocalHelp
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Application/UseLocalHelp");
      }
    }
  }
}
