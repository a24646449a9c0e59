using ArcGIS.Desktop.Drone2Map.GP;

namespace ArcGIS.Desktop.Drone2Map.Server.Model
{
    /// <summary>
    /// The result of the service definition upload tool.
    /// </summary>
    internal class UploadServiceResponse : GeoprocessingResponse
    {
        internal UploadServiceResponse(GeoprocessingResponse response) : base(response?.GpResult)
        {
        }
    }
}
