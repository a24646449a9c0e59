using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>
    /// The preview of one glyph of a font (a black character marker filling the patch), as the
    /// glyph picker shows it.
    /// </summary>
    public static IPreviewBufferInterop GenerateGlyphPreviewBuffer(string fontFamilyName, string fontStyleName, FontType fontType, CIMFontVariation[] fontVariationSettings,
      int characterIndex, int width, int height, double transparency)
    {
      var marker = (CIMCharacterMarker)SymbolFactory.Instance.ConstructMarker(characterIndex, fontFamilyName, fontStyleName, height, CIMColor.CreateRGBColor(0, 0, 0));
      marker.FontType = fontType;
      marker.FontVariationSettings = fontVariationSettings;
      var symbol = SymbolFactory.Instance.ConstructPointSymbol(marker);
      return GenerateStyleItemPreviewBuffer(symbol.MakeSymbolReference().ToXml(), new PatchShapeArgs { patchWidth = width, patchHeight = height }, null, true, transparency);
    }
  }
}
