using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// Column counts of the two-dimensional arrays that the network analyst service fills, as their
  /// readers index them (the row count is the array's length over these).
  /// </summary>
  internal static class Constants
  {
    /// <summary>
    /// The renderer of the flow direction layer that the service adds to the map: the edges drawn
    /// as plain black lines, the service placing its direction arrows on them.
    /// </summary>
    internal static string FlowDirectionRendererXml => ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(new ArcGIS.Core.CIM.CIMSimpleRenderer
    {
      Symbol = ArcGIS.Desktop.Mapping.SymbolFactory.Instance.ConstructLineSymbol(ArcGIS.Desktop.Mapping.ColorFactory.Instance.BlackRGB, 1.5).MakeSymbolReference()
    });

    internal const int NumberOfColumnsInTracingPoint = 21;
    internal const int NumberOfColumnsInTraceFunctionResults = 7;
    internal const int NumberOfColumnsInNamedConfigurationsTracePane = 6;
    internal const int NumberOfColumnsInSavedTraceConfigurations = 6;
    internal const int NumberOfColumnsInCircuitInfo = 10;
    internal const int NumberOfColumnsInCircuitLocationFeature = 8;
    internal const int NumberOfColumnsInCircuitSectionInfo = 37;
  }
}
