using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The forms in which the feature visualization assistant calls members that stand under other forms.</summary>
  internal static class FeatureVisualizationAssistantCallForms
  {
    /// <summary>The payload formats under the names the assistant gives them.</summary>
    extension(CIMPayloadFormat)
    {
      public static CIMPayloadFormat Json => CIMPayloadFormat.JSON;
      public static CIMPayloadFormat Xml => CIMPayloadFormat.XML;
    }

    /// <summary>The renderer's dot density symbol, the polygon symbol that draws the background under the dots.</summary>
    extension(CIMDotDensityRenderer renderer)
    {
      public CIMSymbolReference BackgroundSymbol => renderer.DotDensitySymbol;
    }

    /// <summary>The object as the CIM's XML.</summary>
    public static string SerializeCartoXObject(this CIMObject value) => XmlUtil.SerializeCartoXObject(value);

    /// <summary>The statistics and breaks for a histogram, with the class gaps that the arguments ask for.</summary>
    public static IClassBreakResultInterop QueryDataStatisticsAndClassBreaksForHistogram(this IRendererService rendererService, ref GenerateClassBreaksArgs args) =>
      rendererService.QueryDataStatisticsAndClassBreaksForHistogram(ref args, args.showClassGaps, true);
  }

  /// <summary>A field of a dot density renderer: the symbol of its dots, its name and its label.</summary>
  internal class DotDensityItem
  {
    public CIMSymbolReference symbolRef;
    public string fieldName;
    public string fieldLabel;
  }
}
