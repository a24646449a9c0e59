namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Utils
{
    /// <summary>
    /// The dynamic observable record of the raster pages and tools, under the name their code uses.
    /// It is the second application's record, so that code which checks for that record accepts the
    /// records made here.
    /// </summary>
    public class ObservableDynamicObject : ArcGIS.Desktop.Internal.Drone2Map.ObservableDynamicObject
    {
    }
}
