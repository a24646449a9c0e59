using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration options for the display
  /// </summary>
  public static class DisplaySettings
  {
    /// <summary>
    /// Administration setting for the location of the local cache folder
    /// </summary>
    public static AdministratorSetting<string> LocalCacheFolderPath
    {
      get
      {
        // The cache folder is a string path. ClearCacheWhenAppClosing is a separate bool key.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Display/LocalCacheFolderPath");
      }
    }

    /// <summary>
    /// Administrator settings to represent the antialiasing mode (NONE|FASTER|FASTEST|FAST|BALANCED|BEST|BETTER|HIGH|DEFAULT)
    /// </summary>
    public static AdministratorSetting<string> AntialiasingMode
    {
      get
      {
        // Read as a string whose expected values are the names listed above, such as "BEST" or
        // "DEFAULT". The accessor does not check them.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Display/AntialiasingMode");
      }
    }

    /// <summary>
    /// Administrator settings to represent the antialiasing mode for text (NONE|FASTER|FASTEST|FAST|BALANCED|BEST|BETTER|HIGH|DEFAULT)
    /// </summary>
    public static AdministratorSetting<string> TextAntialiasingMode
    {
      get
      {
        // Text antialiasing has its own key with the same value list, so it can differ from
        // AntialiasingMode.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Display/TextAntialiasingMode");
      }
    }

    /// <summary>
    /// Administrator settings to represent the stereoscopic mode (OFF|ANAGLYPH)
    /// </summary>
    public static AdministratorSetting<string> StereoscopicMode
    {
      get
      {
        // Expected "OFF" or "ANAGLYPH", held as text.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Display/StereoscopicMode");
      }
    }

    /// <summary>
    /// Administrator settings to represent the rendering mode (DEFAULT|GPU|SOFTWARE)
    /// </summary>
    public static AdministratorSetting<string> RenderingMode
    {
      get
      {
        // Expected "DEFAULT", "GPU" or "SOFTWARE", held as text.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Display/RenderingMode");
      }
    }

    /// <summary>
    /// Administrator settings to represent the rendering quality - affects feature simplification
    /// </summary>
    public static AdministratorSetting<int> RenderingQuality
    {
      get
      {
        // An integer quality value. This accessor applies no range, so callers must bound it
        // themselves.
        return FrameworkApplication.AdministratorSettings.ReadSetting<int>(@"Display/RenderingQuality");
      }
    }

    /// <summary>
    /// Administrator settings to enable or disable VSync on Graphics cards
    /// </summary>
    public static AdministratorSetting<bool> EnableVSync
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Display/EnableVSync");
      }
    }

    /// <summary>
    /// Administrator settings to enable or disable rendering antialiasing on the graphics card
    /// </summary>
    public static AdministratorSetting<bool> EnableRenderingAntialiasing
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Display/EnableRenderingAntialiasing");
      }
    }

    /// <summary>
    /// Administrator settings to enable or disable clear the draw cache when app closes
    /// </summary>
    public static AdministratorSetting<bool> ClearCacheWhenAppClosing
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Display/ClearCacheWhenAppClosing");
      }
    }

    /// <summary>
    /// Administrator settings to enable square primitive for polygon rendering 
    /// </summary>
    public static AdministratorSetting<bool> UseSquarePrimitive
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Display/UseSquarePrimitive");
      }
    }
  }
}
