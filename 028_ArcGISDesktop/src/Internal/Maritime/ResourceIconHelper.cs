using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>Icons of the shared resources assembly.</summary>
  internal static class ResourceIconHelper
  {
    /// <summary>
    /// The icon of the name (the file name without its .png) from the shared resources' images; with
    /// <paramref name="themed"/>, from their dark images while the dark theme is on.
    /// </summary>
    internal static ImageSource GetResourceIcon(string name, bool themed)
    {
      string folder = themed && FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "DarkImages" : "Images";
      return BitmapUtil.GetImageSource("pack://application:,,,/ArcGIS.Desktop.Resources;component/" + folder + "/" + name + ".png");
    }
  }
}
