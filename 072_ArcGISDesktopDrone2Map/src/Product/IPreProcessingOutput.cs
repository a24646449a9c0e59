using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface denoting a <see cref="IVectorProjectOutput"/> contains pre-processing data such as a <see cref="ProjectProductTypeEnum.PreProcessingAoI"/>
    /// </summary>
    internal interface IPreProcessingOutput : IProjectOutput
    {
        /// <summary>
        /// Checks the project for a shapefile used by surface reconstruction.
        /// </summary>
        bool HasSurfaceReconProjectShapeFile(IDroneProject project);
        Task<bool> ExistsAsync();

        /// <summary>
        /// When true, the output is to take the project's spatial reference; not serialized.
        /// </summary>
        [JsonIgnore]
        bool UseProjectSpatialReference { get; }
    }
}
