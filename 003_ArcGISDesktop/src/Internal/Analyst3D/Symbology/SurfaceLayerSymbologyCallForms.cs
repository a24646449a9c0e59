using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  /// <summary>The mapping calls in the forms the surface symbolizers write them.</summary>
  internal static class SurfaceLayerSymbologyCallForms
  {
    /// <summary>The legend class's patch drawn for the color settings.</summary>
    internal static ImageSource QueryLegendPatchForColorSettings(this LegendClass legendClass, ColorManagementSettings colorSettings) =>
      Utilities.QueryLegendPatchForColorSettings(legendClass, colorSettings);

    /// <summary>The size of a symbol's patch; scaleToMapScale sizes it in real world units at the map's scale.</summary>
    internal static Task<(int Width, int Height)> QuerySymbolPatchSizeAsync(this IInternalMappingModule mappingModule, string symbolReferenceXML,
      bool scaleToMapScale, Progressor progressor) =>
      mappingModule.QuerySymbolPatchSizeAsync(symbolReferenceXML, scaleToMapScale, progressor, default, null);

    /// <summary>The symbol (CIM symbol reference XML) of one legend class of the layer for the renderer target.</summary>
    internal static Task<string> QueryLayerSymbolAsync(this IInternalMappingModule mappingModule, int repositoryID, string mapPath, string layerPath,
      int groupIndex, int classIndex, int symbolIndex, RendererTarget renderTarget, Progressor progressor) =>
      mappingModule.QueryLayerSymbolAsync(repositoryID, mapPath, layerPath, groupIndex, classIndex, symbolIndex, renderTarget, progressor);
  }
}
