using System.IO;
using System.Linq;
using System.Windows.Media;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// Helpers of the image classification tools and of the tools that name their outputs the same
  /// way.
  /// </summary>
  internal static partial class ImageClassificationUtils
  {
    /// <summary>The name without the characters a file name can't hold.</summary>
    internal static string RemoveInvalidFileNameChars(string name)
    {
      if (string.IsNullOrEmpty(name))
        return name;
      var invalid = Path.GetInvalidFileNameChars();
      return new string(name.Where(c => !invalid.Contains(c)).ToArray());
    }

    /// <summary>The opaque colour of a class colour held as an integer (0xRRGGBB, as the class info gives it).</summary>
    internal static Color GetColorFromValue(int value)
    {
      return Color.FromRgb((byte)((value >> 16) & 0xFF), (byte)((value >> 8) & 0xFF), (byte)(value & 0xFF));
    }
  }
}
