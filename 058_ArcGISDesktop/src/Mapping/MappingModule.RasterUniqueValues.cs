using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>
    /// The unique values of the raster layer's value fields, one class a value colored from the ramp (none given: the
    /// classes come without colors, for their counts); beyond the engine's limit only when generateAllValues.
    /// </summary>
    internal static Task<IUniqueValueResultInterop> QueryRasterUniqueValuesAsync(int projectID, string mapPath, string layerPath,
      CIMColorRamp colorRamp, string[] valueFields, bool generateAllValues)
    {
      string colorRampXml = colorRamp == null ? null : XmlUtil.SerializeCartoXObject(colorRamp);
      return QueuedTask.Run(() => Current.RasterLayerService.QueryLayerUniqueValues(projectID, mapPath, layerPath, colorRampXml, valueFields, generateAllValues));
    }

    /// <summary>How many unique values the raster layer's field holds.</summary>
    internal static Task<long> QueryLayerUniqueValuesCountAsync(int projectID, string mapPath, string layerPath, string fieldName) =>
      QueuedTask.Run(() => Current.RasterLayerService.QueryLayerUniqueValuesCount(projectID, mapPath, layerPath, fieldName));

    /// <summary>
    /// The color a class of the engine's unique values is drawn in, read from its symbol XML (a color, or a symbol or symbol
    /// reference whose color is taken); null when the XML holds neither.
    /// </summary>
    internal static CIMColor GetColorFromSymbolXML(string symbolXml)
    {
      if (string.IsNullOrEmpty(symbolXml))
        return null;
      return XmlUtil.DeserializeCIMObject(symbolXml) switch
      {
        CIMColor color => color,
        CIMSymbolReference symbolReference => symbolReference.Symbol?.GetColor(),
        CIMSymbol symbol => symbol.GetColor(),
        _ => null
      };
    }

    /// <summary>The handle of a bitmap of the color (its XML) in the given patch size, as the active view's color settings draw it; 0 when none is drawn.</summary>
    internal Task<int> GenerateColorPreviewAsync(string colorXml, int patchHeight, int patchWidth) =>
      ArcGIS.Desktop.Internal.Mapping.Symbology.ColorEditorVM.GenerateColorPreviewAsync(colorXml, patchHeight, patchWidth, Progressor.None);
  }
}
