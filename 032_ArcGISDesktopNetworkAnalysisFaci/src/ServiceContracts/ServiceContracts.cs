/*
 * Declares one delegate type: a parameterless callback that returns a bool.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;


namespace ServiceContracts
{
    /// <summary>
    /// Internal, so only code in this assembly can refer to it.
    /// </summary>
    internal delegate bool IsCancelled();
}
