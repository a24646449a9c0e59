using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Symbol helpers of the symbology pages and the mapping module.
  /// </summary>
  public static partial class SymbolUtil
  {
    /// <summary>
    /// The preview of a symbol reference drawn in the given patch, through the style service. With
    /// fitSymbol the symbol is scaled to fill the patch.
    /// </summary>
    public static IPreviewBufferInterop GenerateStyleItemPreviewBuffer(string symbolXml, PatchShapeArgs patchShapeArgs, string highlightColorXml, bool fitSymbol, double transparency)
    {
      return MappingModule.Current.StyleService.GenerateStyleItemPreviewBuffer(symbolXml, null, ref patchShapeArgs, highlightColorXml, null, fitSymbol, transparency);
    }

    /// <summary>The preview of a symbol reference in a patch of the given size, with no highlight, opaque.</summary>
    public static IPreviewBufferInterop GenerateStyleItemPreviewBuffer(string symbolXml, int width, int height, bool fitSymbol)
    {
      return GenerateStyleItemPreviewBuffer(symbolXml, new PatchShapeArgs { patchWidth = width, patchHeight = height }, null, fitSymbol, 0);
    }

    /// <summary>The same preview drawn with the color management arguments given.</summary>
    public static IPreviewBufferInterop GenerateStyleItemPreviewBuffer(string symbolXml, PatchShapeArgs patchShapeArgs, string highlightColorXml, IColorMgmtArgsInterop colorMgmtArgs, bool fitSymbol, double transparency)
    {
      return MappingModule.Current.StyleService.GenerateStyleItemPreviewBuffer(symbolXml, null, ref patchShapeArgs, highlightColorXml, colorMgmtArgs, fitSymbol, transparency);
    }

    /// <summary>The preview of a symbol reference in a patch of the size (height first), drawn with the color management arguments, with no highlight, opaque.</summary>
    public static IPreviewBufferInterop GenerateStyleItemPreviewBuffer(string symbolXml, int height, int width, IColorMgmtArgsInterop colorMgmtArgs, bool fitSymbol) =>
      GenerateStyleItemPreviewBuffer(symbolXml, new PatchShapeArgs { patchHeight = height, patchWidth = width }, null, colorMgmtArgs, fitSymbol, 0);
  }
}
