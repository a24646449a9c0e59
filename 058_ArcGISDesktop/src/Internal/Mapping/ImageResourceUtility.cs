using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>The application's images by their resource keys.</summary>
  internal static partial class ImageResourceUtility
  {
    /// <summary>The image the application's resources hold under the key; null when there is none (or no application).</summary>
    internal static ImageSource FindResourceImage(string resourceKey)
    {
      return Application.Current?.TryFindResource(resourceKey) as ImageSource;
    }
  }
}
