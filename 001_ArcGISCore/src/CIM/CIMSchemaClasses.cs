using System;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>The effects of a feature layer.</summary>
  public class CIMFeatureLayerEffect : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(1643592541, 24074, 18257, 172, 89, 2, 251, 233, 218, 175, 220);
  }

  /// <summary>An air flow rate of a plume simulation.</summary>
  public class CIMAirFlowRate : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(326091894u, 48272, 19617, 134, 110, 186, 214, 91, 173, 164, 232);
  }

  /// <summary>The class styles of an annotation table.</summary>
  public class CIMAnnoClassStyleCollection : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMAnnoClassStyleCollection");
  }

  /// <summary>The base of feature tables, such as the annotation table.</summary>
  public abstract class CIMBasicFeatureTable : CIMDisplayTable
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMBasicFeatureTable");
  }

  /// <summary>A bookmark: a saved view of a map.</summary>
  public class CIMBookmark : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(3346382249u, 16557, 17366, 130, 152, 61, 199, 122, 103, 106, 254);
  }

  /// <summary>A datum transformation a map uses.</summary>
  public class CIMDatumTransform : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(660767849u, 62589, 19035, 165, 94, 210, 111, 6, 71, 178, 10);
  }

  /// <summary>A declination angle shown by a north arrow.</summary>
  public class CIMDeclination : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMDeclination");
  }

  /// <summary>How a loaded entity looks up one of several types.</summary>
  public class CIMKnowledgeGraphMultipleTypeLookup : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMKnowledgeGraphMultipleTypeLookup");
  }

  /// <summary>A connection to a server on the local network.</summary>
  public class CIMLANServerConnection : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMLANServerConnection");
  }

  /// <summary>A raster catalog layer.</summary>
  public class CIMRasterCatalogLayer : CIMObject
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMRasterCatalogLayer");
  }

  /// <summary>A symbol class of a restriction status renderer.</summary>
  public class CIMRestrictionStatusSymbolClass : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(3870716676u, 38530, 18596, 178, 14, 163, 2, 168, 236, 42, 86);
  }

  /// <summary>The base of the filters of a link chart.</summary>
  public abstract class CIMLinkChartFilter : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(711297363, 31804, 17913, 142, 249, 129, 162, 66, 199, 200, 197);
  }

  /// <summary>Filters every instance of a named type.</summary>
  public class CIMKnowledgeGraphNamedTypeFilterByType : CIMKnowledgeGraphNamedTypeFilter
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMKnowledgeGraphNamedTypeFilterByType");
  }
}
