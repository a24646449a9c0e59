using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>A font: its family, style, type and variation settings.</summary>
    public class FontInfo
    {
      public FontInfo(string fontName, string fontStyle, FontType fontType, CIMFontVariation[] fontVariation)
      {
        FontName = fontName;
        FontStyle = fontStyle;
        FontType = fontType;
        FontVariation = fontVariation;
      }

      public string FontName { get; }
      public string FontStyle { get; }
      public FontType FontType { get; }
      public CIMFontVariation[] FontVariation { get; }
    }

    /// <summary>The default font of new text (its type and variations as the font list gives them); on the queued thread.</summary>
    public static FontInfo DefaultFontInfo
    {
      get
      {
        var (family, style) = MappingModule.Current.QueryDefaultFont();
        var info = ((IMappingSettingsInternal)MappingModule.Current).QueryFontInfo(family);
        return new FontInfo(family, style, info?.FontType ?? FontType.Unspecified, info?.FontVariations?.ToArray());
      }
    }

    /// <summary>Makes the font the default font of new text; on the queued thread.</summary>
    public static void SetDefaultFont(FontInfo fontInfo) =>
      MappingModule.Current.SetDefaultFont(fontInfo.FontName, fontInfo.FontStyle, fontInfo.FontType, fontInfo.FontVariation ?? Array.Empty<CIMFontVariation>());

    /// <summary>
    /// Makes the text symbol's own font (Tahoma Regular, as SymbolFactory's text symbols take it)
    /// the default font of new text again.
    /// </summary>
    public static System.Threading.Tasks.Task ResetDefaultFont() =>
      ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        var info = ((IMappingSettingsInternal)MappingModule.Current).QueryFontInfo("Tahoma");
        SetDefaultFont(new FontInfo("Tahoma", "Regular", info?.FontType ?? FontType.Unspecified, info?.FontVariations?.ToArray()));
      });
  }
}
