using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  public static class TextSymbolUtils
  {
    // Two font variation settings are equal when they hold the same axes (tag and value) in the same order;
    // no settings and empty settings are alike.
    public static bool AreFontVariationsEqual(CIMFontVariation[] first, CIMFontVariation[] second)
    {
      int count = first?.Length ?? 0;
      if (count != (second?.Length ?? 0))
        return false;
      for (int i = 0; i < count; i++)
      {
        if (first[i]?.TagName != second[i]?.TagName || first[i]?.Value != second[i]?.Value)
          return false;
      }
      return true;
    }
  }
}
