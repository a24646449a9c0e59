using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    internal partial class CRLastTreeItemViewModel
    {
        /// <summary>Zooms the internal view of the public map view (the active map view) to the matching layer's features.</summary>
        private void LayerToZoomTo(HashSet<Layer> mapLayers, MapView map, long[] oids) =>
            LayerToZoomTo(mapLayers, MapViewInternal.FromMapView(map), oids);
    }
}
