using ArcGIS.Desktop.Drone2Map.Server.Model;

namespace ArcGIS.Desktop.Drone2Map.Json
{
    /// <summary>
    /// A portal reply read only for its "error" object.
    /// </summary>
    internal class GenericJsonResponse
    {
        public ErrorResponse Error { get; set; }
    }
}
