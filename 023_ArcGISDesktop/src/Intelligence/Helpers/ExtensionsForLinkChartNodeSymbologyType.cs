using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Enums;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    /// <summary>
    /// The node symbology conversions of ExtensionsForLinkChart in the extension form the symbology page calls.
    /// </summary>
    internal static class ExtensionsForLinkChartNodeSymbologyType
    {
        internal static LinkChartSymbolizationSource GetCIMLinkChartSymbolizationSource(this LinkChartNodeSymbologyType symbologyType) =>
            ExtensionsForLinkChart.IntelLinkChartToCIMLinkChart.GetCIMLinkChartSymbolizationSource(symbologyType);

        internal static LinkChartNodeSymbologyType GetIntelLinkChartNodeSymbologyType(this LinkChartSymbolizationSource symbologyType) =>
            ExtensionsForLinkChart.SharedCIMAndMappingConversions.GetIntelLinkChartNodeSymbologyType(symbologyType);
    }
}
