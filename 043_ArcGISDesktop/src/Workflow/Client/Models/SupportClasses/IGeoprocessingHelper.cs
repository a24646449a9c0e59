using System.Threading.Tasks;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    /// <summary>
    /// Writes a job's location to a feature class of the project and gives the class's path; the
    /// location helper takes it through this contract so that tests can put their own in its place.
    /// </summary>
    internal interface IGeoprocessingHelper
    {
        Task<string> CreateFeatureClass(GeometryType geometryType, Geometry location, SpatialReference spatialReference);
    }
}
