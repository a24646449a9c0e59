using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration Settings for Animations
  /// </summary>
  public static class AnimationAdministratorSettings
  {
    /// <summary>
    /// Administration setting to show/hide Draft Preset
    /// </summary>
    public static AdministratorSetting<bool> ShowPresetDraft
    {
      get
      {
        // Each preset has its own bool key under "Animation/ShowPreset...". Another preset would
        // need another accessor with its own key.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Animation/ShowPresetDraft");
      }
    }

    /// <summary>
    /// Administration setting to show/hide YouTube Preset
    /// </summary>
    public static AdministratorSetting<bool> ShowPresetYouTube
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Animation/ShowPresetYouTube");
      }
    }

    /// <summary>
    /// Administration setting to show/hide Vimeo Preset
    /// </summary>
    public static AdministratorSetting<bool> ShowPresetVimeo
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Animation/ShowPresetVimeo");
      }
    }

    /// <summary>
    /// Administration setting to show/hide X Preset
    /// </summary>
    public static AdministratorSetting<bool> ShowPresetX
    {
      get
      {
        // The key suffix is "X" as written, and it must match the configured name exactly.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Animation/ShowPresetX");
      }
    }

    /// <summary>
    /// Administration setting to show/hide Instagram Preset
    /// </summary>
    public static AdministratorSetting<bool> ShowPresetInstagram
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Animation/ShowPresetInstagram");
      }
    }

    /// <summary>
    /// Administration setting to show/hide GIF Preset
    /// </summary>
    public static AdministratorSetting<bool> ShowPresetGIF
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Animation/ShowPresetGIF");
      }
    }

    /// <summary>
    /// Administration setting to show/hide HD 720p Preset
    /// </summary>
    public static AdministratorSetting<bool> ShowPresetHD720
    {
      get
      {
        // HD720 and HD1080 are separate keys, so hiding one preset leaves the other governed by
        // its own setting.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Animation/ShowPresetHD720");
      }
    }

    /// <summary>
    /// Administration setting to show/hide HD 1080p Preset
    /// </summary>
    public static AdministratorSetting<bool> ShowPresetHD1080
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Animation/ShowPresetHD1080");
      }
    }
  }
}
