using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>Has the engine load a WMS sublayer's legend for its default style.</summary>
    internal static Task QueryWMSSubLayerLegend(int repositoryID, string mapPath, string layerPath, Progressor progressor) =>
      QueryWMSSubLayerLegend(repositoryID, mapPath, layerPath, null, progressor);

    /// <summary>Has the engine load a WMS sublayer's legend for the named style (null: the default one).</summary>
    internal static Task QueryWMSSubLayerLegend(int repositoryID, string mapPath, string layerPath, string styleName, Progressor progressor) =>
      QueuedTask.Run(() => Current.MapAuthoringService.QueryWMSSubLayerLegend(repositoryID, mapPath, layerPath, styleName), progressor);
  }
}
