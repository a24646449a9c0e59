using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Outputs that can produce a further output of a given derived type.
    /// </summary>
    internal interface IDerivedOutputCreator : IProjectOutput
    {
        /// <summary>
        /// Creates a <see cref="IProjectOutput"/> that is derived from the callee <see cref="IDerivedOutput"/>.
        /// </summary>
        /// <param name="derivedType"></param>        
        /// <param name="save">True if the <paramref name="project"/> should be saved upon creating the derived output</param>
        Task<IProjectOutput> CreateDerivedOutputAsync(IDroneProject project, ProjectProductTypeEnum derivedType, bool save = true);
    }
}
