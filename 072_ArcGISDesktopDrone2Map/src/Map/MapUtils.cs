using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Drone2Map.Base.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.Drone2Map.Map
{
    /// <summary>
    /// Helpers of the project's maps and their layers.
    /// </summary>
    internal class MapUtils
    {
        public static MapUtils Instance { get; } = new MapUtils();

        /// <summary>
        /// Draws the image centers layer's points as blue circles of the size (points), without
        /// outline, so the images' positions stand apart from the adjusted positions drawn over them.
        /// </summary>
        public Task SetImageCenterSymbologyAsync(FeatureLayer imageCentersLayer, double size)
        {
            if (imageCentersLayer == null)
                return Task.CompletedTask;
            return QueuedTask.Run(() =>
            {
                var marker = SymbolFactory.Instance.ConstructMarker(ColorFactory.Instance.CreateRGBColor(0, 112, 255, 100), size, SimpleMarkerStyle.Circle) as CIMVectorMarker;
                (marker?.MarkerGraphics?[0]?.Symbol as CIMPolygonSymbol)?.SetOutlineColor(CIMColor.NoColor());
                var symbol = SymbolFactory.Instance.ConstructPointSymbol(marker);
                imageCentersLayer.SetRenderer(new CIMSimpleRenderer { Symbol = symbol.MakeSymbolReference() });
            });
        }

        /// <summary>
        /// Runs on the worker thread. Validates the project's 2D map and, for a scene enabled
        /// project, its scene (each found by the URI its layers info keeps); a change in either is
        /// a change.
        /// </summary>
        public async Task<ValidationResponse> ValidateMapDataAsync(IMapSupportDroneProject project)
        {
            Drone2MapModule.EnsureWorkerThread();

            var response = new ValidationResponse();
            var layersInfos = project.IsSceneEnabledProject
                ? new[] { project.GetMapViewLayersInfo(), project.GetSceneViewLayersInfo() }
                : new[] { project.GetMapViewLayersInfo() };
            foreach (var layersInfo in layersInfos)
            {
                var mapUri = layersInfo?.MapUri;
                var map = string.IsNullOrWhiteSpace(mapUri) ? null : Drone2MapModule.MappingInternal?.FindMap(mapUri);
                if (map != null && (await project.ValidateMapAsync(map)).ChangesMade)
                {
                    response.ChangesMade = true;
                }
            }
            return response;
        }

        /// <summary>
        /// Shows zoom in and zoom out buttons over the map control (once: a control that already
        /// shows an overlay control keeps it).
        /// </summary>
        public void AddNavigationControlToMapControl(MapControl mapControl)
        {
            if (mapControl == null || mapControl.OverlayControl != null)
                return;
            var view = mapControl.GetMapControlView();
            var panel = new System.Windows.Controls.StackPanel
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                VerticalAlignment = System.Windows.VerticalAlignment.Top
            };
            panel.Children.Add(new Controls.MapButtonControl { Command = new Framework.RelayCommand(() => view.ZoomInFixed()) });
            panel.Children.Add(new Controls.MapButtonControl { Command = new Framework.RelayCommand(() => view.ZoomOutFixed()) });
            mapControl.OverlayControl = panel;
        }
    }
}
