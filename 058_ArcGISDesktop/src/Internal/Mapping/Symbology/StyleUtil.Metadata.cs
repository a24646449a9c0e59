using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class StyleUtil
  {
    /// <summary>The entries of a style's metadata that tell its color management (the keys are their names).</summary>
    public enum StyleMetadata
    {
      ColorModel = 563,
      RGBColorProfile = 564,
      CMYKColorProfile = 565
    }

    /// <summary>The value of the entry in the style's metadata, read through the style service; null without it.</summary>
    public static string GetStyleMetadata(string stylePath, StyleMetadata entry) =>
      ServiceManager.Find<IStyleService>()?.GetMetaData(stylePath, entry.ToString());
  }
}
