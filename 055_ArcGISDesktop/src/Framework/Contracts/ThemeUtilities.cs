using System;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// Addresses of the shared resource images for the application's theme: the dark theme takes the
  /// images of the resource assembly's DarkImages folder in place of those of its Images folder.
  /// </summary>
  public static class ThemeUtilities
  {
    private const string ImagesFolder = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/";
    private const string DarkImagesFolder = "pack://application:,,,/ArcGIS.Desktop.Resources;component/DarkImages/";

    private static bool IsDarkTheme => FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark;

    /// <summary>The pack address of the named image of the resource assembly, for the theme.</summary>
    public static string MakeThemeAwareIconPackUri(string iconName) => (IsDarkTheme ? DarkImagesFolder : ImagesFolder) + iconName;

    /// <summary>The address of the named image of the resource assembly, for the theme.</summary>
    public static Uri MakeThemeAwareIconUri(string iconName) => new Uri(MakeThemeAwareIconPackUri(iconName), UriKind.Absolute);

    /// <summary>The image path for the theme: in the dark theme an image of the resource assembly's Images folder is taken from DarkImages.</summary>
    public static string MakeThemeAwarePath(string path)
    {
      if (path == null || !IsDarkTheme || !path.StartsWith(ImagesFolder, StringComparison.OrdinalIgnoreCase))
        return path;
      return DarkImagesFolder + path.Substring(ImagesFolder.Length);
    }
  }
}
