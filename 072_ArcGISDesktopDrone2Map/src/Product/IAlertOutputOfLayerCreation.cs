/*
 * Passes a created layer, together with its project, to an output through SetLayer.
 */
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface IAlertOutputOfLayerCreation
    {
        void SetLayer(IMapSupportDroneProject project, Layer layer);
    }
}
