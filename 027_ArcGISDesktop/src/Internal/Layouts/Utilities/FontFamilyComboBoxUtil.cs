using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// The font variation settings of the fonts that an inline text sketch reports: each font's
  /// settings come as the XML that Element writes into the sketch (SerializeCartoXObject of a
  /// CIMFontVariation array); an empty entry is a font without variations.
  /// </summary>
  internal static class FontFamilyComboBoxUtil
  {
    public static IEnumerable<CIMFontVariation[]> DeserializeFontVariations(IEnumerable<string> variations)
    {
      return (variations ?? Enumerable.Empty<string>()).Select(xml =>
        string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMArray<CIMFontVariation>(xml));
    }
  }
}
