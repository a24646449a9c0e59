using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    /// <summary>A toolbar of the configuration shown on the active map view (the view's ToolbarID names it).</summary>
    internal class ToolBarViewModel
    {
        private readonly string _toolBarID;

        public ToolBarViewModel(string toolBarID)
        {
            _toolBarID = toolBarID;
        }

        private static MapViewInternal ActiveMapView =>
            (FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule)?.ActiveMapView;

        /// <summary>Whether the active map view shows this toolbar.</summary>
        public bool IsVisible => ActiveMapView?.ToolbarID == _toolBarID;

        /// <summary>Shows this toolbar on the active map view; nothing without one.</summary>
        public void Show()
        {
            var mapView = ActiveMapView;
            if (mapView != null)
                mapView.ToolbarID = _toolBarID;
        }

        /// <summary>Takes this toolbar off the active map view; another toolbar shown there stays.</summary>
        public void Hide()
        {
            var mapView = ActiveMapView;
            if (mapView != null && mapView.ToolbarID == _toolBarID)
                mapView.ToolbarID = null;
        }
    }
}
