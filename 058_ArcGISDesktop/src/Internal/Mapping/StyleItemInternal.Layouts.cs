using System.Windows;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping;

public partial class StyleItemInternal
{
  /// <summary>
  /// The size of a style item kind's preview at a height: square for most kinds; with landscape,
  /// the kinds drawn as strips are wider (a scale bar four times its height, a legend item and a
  /// table frame field twice).
  /// </summary>
  public static Size GetImageSize(StyleItemType itemType, int size, bool landscape)
  {
    if (!landscape)
      return new Size(size, size);
    return itemType switch
    {
      StyleItemType.ScaleBar => new Size(size * 4, size),
      StyleItemType.LegendItem or StyleItemType.TableFrameField => new Size(size * 2, size),
      _ => new Size(size, size),
    };
  }
}
