using System.Windows.Media;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping;

public partial class StyleItemInternal
{
  /// <summary>The item's preview, drawn by SymbolUtil.BuildPreviews.</summary>
  public ImageSource PreviewImage { get; set; }

  /// <summary>The item's image in a gallery: its preview.</summary>
  public ImageSource Image => PreviewImage;

  /// <summary>The item's content drawn by the style service in the patch (the service takes no print setting).</summary>
  public IPreviewBufferInterop GeneratePreviewBuffer(PatchShapeArgs patchShapeArgs, bool prepareForPrint, IColorMgmtArgsInterop colorMgmtArgs) =>
    MappingModule.Current.StyleService.GenerateStyleItemPreviewBuffer(GetObject()?.ToXml(), null, ref patchShapeArgs, null, colorMgmtArgs, false, 0);
}
