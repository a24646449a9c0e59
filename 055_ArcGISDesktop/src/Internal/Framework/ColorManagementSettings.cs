using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration settings related to color management in Map and Scene
  /// </summary>
  public static class ColorManagementSettings
  {
    /// <summary>
    /// Administration setting to indicate the preference for working space
    /// </summary>
    public static AdministratorSetting<string> WorkingColorSpaceForNewItems
    {
      get
      {
        // This category first qualifies the path with AddXmlNamespace and then calls GetSetting,
        // unlike the ReadSetting categories. GetSetting receives the qualified name, not the bare
        // path.
        var settingName = AdministratorSettings.AddXmlNamespace(@"ColorManagement/WorkingColorSpaceForNewItems");
        // Keep the two steps paired. Passing the unqualified path here would skip the namespace
        // step that every accessor in this class applies.
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    /// Administration setting to indicate the rgb profile
    /// </summary>
    public static AdministratorSetting<string> RGBColorProfile
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"ColorManagement/RGBColorProfile");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    /// Administration setting to indicate the cmyk profile
    /// </summary>
    public static AdministratorSetting<string> CMYKColorProfile
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"ColorManagement/CMYKColorProfile");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    /// Administration setting to indicate the color conversion rule
    /// </summary>
    public static AdministratorSetting<string> ColorConversionRule
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"ColorManagement/ColorConversionRule");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    /// Administration setting to indicate the rendering intent
    /// </summary>
    public static AdministratorSetting<string> RenderingIntent
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"ColorManagement/RenderingIntent");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    /// Administration setting to indicate whether to enable color management
    /// </summary>
    public static AdministratorSetting<bool> EnableColorManagement
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"ColorManagement/EnableColorManagement");
        // Same pattern with a bool type argument, which must match the property's
        // AdministratorSetting<bool>.
        return FrameworkApplication.AdministratorSettings.GetSetting<bool>(settingName);
      }
    }

    /// <summary>
    /// Administration setting to indicate whether to enable default black point compensation
    /// </summary>
    public static AdministratorSetting<bool> EnableDefaultBlackPointCompensation
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"ColorManagement/EnableDefaultBlackPointCompensation");
        return FrameworkApplication.AdministratorSettings.GetSetting<bool>(settingName);
      }
    }
  }
}
