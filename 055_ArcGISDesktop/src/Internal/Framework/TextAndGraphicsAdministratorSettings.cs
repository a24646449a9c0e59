using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Admin Settings to control defaults in Text And Graphics
  /// </summary>
  public static class TextAndGraphicsAdministratorSettings
  {
    /// <summary>
    /// Administrator settings to represent the Default Font Name in Text and Graphics
    /// </summary>
    public static AdministratorSetting<string> DefaultFontName
    {
      get
      {
        // All three font defaults are strings read through AddXmlNamespace and GetSetting, like
        // the color management settings.
        var settingName = AdministratorSettings.AddXmlNamespace(@"TextAndGraphics/DefaultFontName");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    /// Administrator settings to represent the Default Font Style in Text and Graphics
    /// </summary>
    public static AdministratorSetting<string> DefaultFontStyle
    {
      get
      {
        var settingName = AdministratorSettings.AddXmlNamespace(@"TextAndGraphics/DefaultFontStyle");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }

    /// <summary>
    /// Administrator settings to represent the Default Font style  variation settings. These are attributes of the default font style - bold, italic etc
    /// </summary>
    public static AdministratorSetting<string> DefaultFontVariationSettings
    {
      get
      {
        // Variation settings arrive as one string. Any split into bold, italic and similar
        // attributes happens in the caller.
        var settingName = AdministratorSettings.AddXmlNamespace(@"TextAndGraphics/DefaultFontVariationSettings");
        return FrameworkApplication.AdministratorSettings.GetSetting<string>(settingName);
      }
    }
  }
}
