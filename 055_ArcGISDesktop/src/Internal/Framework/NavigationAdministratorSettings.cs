using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration settings for Navigation feature
  /// </summary>
  public static class NavigationAdministratorSettings
  {
    /// <summary>
    /// Administration setting to control the visibility of flash crosshairs
    /// </summary>
    public static AdministratorSetting<bool> ShowFlashCrosshairs
    {
      // Each property in this class issues its own lookup under the "Navigation/" prefix.
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Navigation/ShowFlashCrosshairs");
      }
    }

    /// <summary>
    /// Administration setting to control the transition time in a View
    /// </summary>
    public static AdministratorSetting<double> TransitionTime
    {
      get
      {
        // Read as a double. This accessor fixes no unit, so callers must agree on one with the
        // configured value.
        return FrameworkApplication.AdministratorSettings.ReadSetting<double>(@"Navigation/TransitionTime");
      }
    }

    /// <summary>
    /// Enable or disable mouse hover to pan/roam camera in 3D views
    /// </summary>
    public static AdministratorSetting<bool> EnablePanningGestures
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Navigation/EnablePanningGestures");
      }
    }
  }
}
