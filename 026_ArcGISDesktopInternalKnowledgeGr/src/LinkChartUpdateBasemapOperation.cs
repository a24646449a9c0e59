using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Replaces a link chart map's basemap layers with the basemap, or with the custom basemap item
  /// when one is given, through the engine's basemap update (on the worker thread).
  /// </summary>
  internal class LinkChartUpdateBasemapOperation
  {
    private readonly Map _linkChartMap;
    private readonly Basemap _basemap;
    private readonly string _customBasemapId;

    public LinkChartUpdateBasemapOperation(Map linkChartMap, Basemap basemap, string customBasemapId, Progressor progressor)
    {
      _linkChartMap = linkChartMap;
      _basemap = basemap;
      _customBasemapId = customBasemapId;
    }

    internal void InternalDo()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.MapAuthoringService.UpdateBasemapLayers(Project.Current.ID, _linkChartMap.URI, _basemap,
        string.IsNullOrEmpty(_customBasemapId) ? null : _customBasemapId);
    }
  }
}
