using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    /// <summary>A layer's URI in the dictionary form the engine's JSON takes (its project, map and layer), and that form's JSON text.</summary>
    internal static class LayerURIXtensions
    {
        internal static string ToJSONString(this IDictionary<string, object> json) => PortalUtils.ToJSONString(json);

        internal static IDictionary<string, object> ToJSON(this LayerURI xObj)
        {
            return new Dictionary<string, object>() {
                { "projectID" , xObj.ProjectID } ,
                { "mapURI" , xObj.MapURI } ,
                { "layerURI" , xObj.URI } };
        }
    }
}
