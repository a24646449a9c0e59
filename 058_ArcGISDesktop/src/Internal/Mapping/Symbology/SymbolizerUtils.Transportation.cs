using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>The style item type that holds symbols of the reference's kind; Unknown for no symbol or another kind.</summary>
    public static StyleItemType GetStyleItemTypeFromSymbol(CIMSymbolReference symbolReference) => symbolReference?.Symbol switch
    {
      CIMPointSymbol => StyleItemType.PointSymbol,
      CIMLineSymbol => StyleItemType.LineSymbol,
      CIMPolygonSymbol => StyleItemType.PolygonSymbol,
      CIMTextSymbol => StyleItemType.TextSymbol,
      CIMMeshSymbol => StyleItemType.MeshSymbol,
      _ => StyleItemType.Unknown,
    };
  }
}
