using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
    /// <summary>
    /// Opens the replica tools' dialogs through the geoprocessing module.
    /// </summary>
    internal class GeoprocessingWrapper
    {
        public void OpenToolDialog(string toolName, string[] parameters)
        {
            Geoprocessing.OpenToolDialog(toolName, parameters);
        }
    }
}
