/*
 * Lets an output set a feature layer's renderer and rewrite drawing-info JSON text.
 */
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface ICustomSymbolizeOutput
    {
        void SetRenderer(FeatureLayer layer);
        string ModifyOnlineDrawingInfo(string drawingInfoJson);
    }
}
