using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>The engine's preview patch (its handle) of the symbol XML at the size (height first), with the color settings (none: the engine's default); on the queued thread.</summary>
    public static int GenerateSymbolPreview(string symbolXml, int height, int width, IColorMgmtArgsInterop colorArgs = null) =>
      ArcGIS.Desktop.Mapping.MappingModule.Current.StyleService.GenerateSymbolPreview(symbolXml, height, width, colorArgs, 0);
  }
}
