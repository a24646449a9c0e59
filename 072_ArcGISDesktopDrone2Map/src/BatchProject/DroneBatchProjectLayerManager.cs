using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Drone2Map.Base.Model;
using ArcGIS.Desktop.Drone2Map.Map;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.BatchProject
{
    /// <summary>
    /// The project areas layer of a batch project in one view's map: the layer whose URI the view's
    /// layers info keeps.
    /// </summary>
    internal class DroneBatchProjectLayerManager
    {
        private readonly MapSupportDroneBatchProject _project;
        private readonly DroneBatchProjectMapLayersInfo _layersInfo;

        public DroneBatchProjectLayerManager(MapSupportDroneBatchProject project, DroneBatchProjectMapLayersInfo layersInfo)
        {
            _project = project;
            _layersInfo = layersInfo;
        }

        /// <summary>
        /// The view's map; null until one is set.
        /// </summary>
        public ArcGIS.Desktop.Mapping.Map Map { get; private set; }

        /// <summary>
        /// Binds the manager to the map and keeps the map's URI in the layers info.
        /// </summary>
        public Task SetMapAsync(ArcGIS.Desktop.Mapping.Map map)
        {
            Map = map;
            if (map != null)
            {
                _layersInfo.MapUri = map.URI;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The project areas layer as saved or in its toggled CIM URI form; null without a map or
        /// when the map holds no such layer.
        /// </summary>
        public Task<Layer> GetProjectAreasLayerAsync() => Task.FromResult(FindProjectAreasLayer());

        private Layer FindProjectAreasLayer()
        {
            var uri = _layersInfo.ProjectAreasLayerUri;
            if (Map == null || string.IsNullOrWhiteSpace(uri))
                return null;
            return Map.FindLayer(uri) ?? Map.FindLayer(LayerUtils.Instance.ToggleCIMUriFormat(uri));
        }

        /// <summary>
        /// Keeps the layers info to the map: a layer found only in the toggled URI form is kept under
        /// that form, and a layer that the map no longer holds is forgotten; either is a change.
        /// </summary>
        public Task<ValidationResponse> ValidateProjectAreasLayerAsync()
        {
            var response = new ValidationResponse();
            if (Map == null || string.IsNullOrWhiteSpace(_layersInfo.ProjectAreasLayerUri))
                return Task.FromResult(response);

            var layer = FindProjectAreasLayer();
            var uri = layer?.URI ?? string.Empty;
            if (uri != _layersInfo.ProjectAreasLayerUri)
            {
                _layersInfo.ProjectAreasLayerUri = uri;
                response.ChangesMade = true;
            }
            return Task.FromResult(response);
        }

        /// <summary>
        /// Zooms the view that shows the map to the project areas layer; nothing without the layer
        /// or such a view.
        /// </summary>
        public async Task ZoomToProjectAreaLayerAsync()
        {
            var layer = FindProjectAreasLayer();
            var mapView = GetMapView();
            if (layer != null && mapView != null)
            {
                await mapView.ZoomToAsync(layer);
            }
        }

        /// <summary>
        /// Opens (or shows) the project areas layer's table; the batch project then follows mouse
        /// downs on it. Null without the layer or when no table opens.
        /// </summary>
        public Task<ITablePane> ShowProjectAreasLayerAttributeTableAsync()
        {
            var layer = FindProjectAreasLayer();
            if (layer == null)
                return Task.FromResult<ITablePane>(null);

            var tablePane = Drone2MapModule.RunOnUIThread(() => TableManager.OpenTablePane(layer));
            if (tablePane != null)
            {
                _project.RegisterProjectTablePane(tablePane);
            }
            return Task.FromResult(tablePane);
        }

        /// <summary>
        /// Runs on the worker thread. Sets the project areas layer's renderer again, so the layer is
        /// drawn anew from its current features.
        /// </summary>
        public Task RefreshProjectAreasLayerRendererAsync()
        {
            if (FindProjectAreasLayer() is not FeatureLayer layer)
                return Task.CompletedTask;
            return QueuedTask.Run(() =>
            {
                var renderer = layer.GetRenderer();
                if (renderer != null)
                {
                    layer.SetRenderer(renderer);
                }
            });
        }

        /// <summary>
        /// A double click in the project areas table zooms the view to the selected project areas.
        /// </summary>
        public void BatchProjectMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2 || FindProjectAreasLayer() is not FeatureLayer layer || GetMapView() is not MapView mapView)
                return;

            QueuedTask.Run(() =>
            {
                var oids = layer.GetSelection()?.GetObjectIDs();
                if (oids != null && oids.Count > 0)
                {
                    mapView.ZoomToAsync(layer, oids);
                }
            });
        }

        private MapView GetMapView()
        {
            if (Map == null)
                return null;
            return FrameworkApplication.Panes.OfType<IMapPane>().Select(x => x.MapView)
                .FirstOrDefault(x => x?.Map != null && x.Map.URI == Map.URI);
        }
    }
}
