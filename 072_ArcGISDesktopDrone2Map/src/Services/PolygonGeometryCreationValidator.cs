/*
 * Contract for asynchronously validating a catalog Item against a drone project, which yields a
 * preprocessing geometry validation result.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Project;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Services
{
    internal interface PolygonGeometryCreationValidator
    {
        public Task<PreprocessingGeometryCreationValidationResult> ValidateAsync(Item item, IDroneProject project);
    }
}
