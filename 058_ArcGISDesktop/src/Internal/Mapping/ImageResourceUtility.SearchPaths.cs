using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal static partial class ImageResourceUtility
  {
    /// <summary>The image of the first of the paths whose file exists; null when none does.</summary>
    internal static ImageSource LoadImageFromSearchFilePaths(string[] filePaths)
    {
      foreach (string filePath in filePaths)
      {
        if (File.Exists(filePath))
          return new BitmapImage(new Uri(filePath, UriKind.Absolute));
      }
      return null;
    }
  }
}
