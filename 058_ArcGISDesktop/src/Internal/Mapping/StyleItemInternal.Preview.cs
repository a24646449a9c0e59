using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping;

public partial class StyleItemInternal
{
  /// <summary>The item's preview, drawn by SymbolUtil.BuildPreviews.</summary>
  public ImageSource PreviewImage { get; set; }
}
