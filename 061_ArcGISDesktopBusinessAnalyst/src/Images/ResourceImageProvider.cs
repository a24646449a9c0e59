using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.BusinessAnalyst.Images
{
  /// <summary>
  /// A class for providing resource icons.
  /// </summary>
  internal static class ResourceImageProvider
  {
    /// <summary>
    /// Base pack URI for theme-dependent icons. It is read on every access, so a theme change takes
    /// effect on the next lookup.
    /// </summary>
    private static string ImagesPath
    {
      get
      {
        if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark)
        {
          return "pack://application:,,,/ArcGIS.Desktop.Resources;component/darkimages/";
        }
        return "pack://application:,,,/ArcGIS.Desktop.Resources;component/images/";
      }
    }

    /// <summary>
    /// Retrieve the URI of the resource icon.
    /// </summary>
    /// <param name="iconFileName">Name of the icon.</param>
    /// <returns>string</returns>
    public static string GetImageUri(string iconFileName)
    {
      // Only names registered as application resources become a pack URI; any other string is
      // returned unchanged. For example, "Folder" in the light theme becomes
      // ".../component/images/Folder.png".
      return Application.Current.Resources.Contains(iconFileName) ? ImagesPath + iconFileName + ".png" : iconFileName;
    }

    /// <summary>
    /// Retrieve the System.Windows.Media.ImageSource of the resource icon.
    /// </summary>
    /// <param name="iconFileName">Name of the icon.</param>
    /// <returns>System.Windows.Media.ImageSource</returns>
    public static ImageSource GetImageSource(string iconFileName)
    {
      // Gives null when the key is missing or the resource is not an ImageSource.
      return Application.Current.Resources[iconFileName] as ImageSource;
    }

    /// <summary>
    /// Retrieve the System.Windows.Media.ImageSource of the image given its path or name.
    /// </summary>
    /// <param name="pathOrName">Path or name of the icon.</param>
    /// <returns>System.Windows.Media.ImageSource</returns>
    /// <remarks>
    /// Resource paths under the ArcGIS default resources are reduced to their file name
    /// without extension, which is then looked up as a resource key.
    /// </remarks>
    public static ImageSource GetImageByPathOrName(string pathOrName)
    {
      // A default-resource pack URI is reduced to its resource key, so ".../images/Folder.png"
      // becomes "Folder".
      if (pathOrName.Contains("pack://application:,,,/ArcGIS.Desktop.Resources", System.StringComparison.OrdinalIgnoreCase))
      {
        pathOrName = Path.GetFileNameWithoutExtension(pathOrName);
      }

      if (Application.Current.Resources.Contains(pathOrName))
      {
        return GetImageSource(pathOrName);
      }

      // Anything that is not a resource key must be an absolute URI. Otherwise the Uri constructor
      // throws.
      return new BitmapImage(new System.Uri(pathOrName));
    }
  }
}
