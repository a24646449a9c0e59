using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface for determining if a <see cref="IProjectOutput"/> is capable of producing
    /// its own <see cref="CIMDataConnection"/>.
    /// </summary>
    internal interface ICIMDataConnectionProjectOutput
    {
        /// <summary>
        /// Builds the output's own data connection instead of using a default one made from its
        /// path.
        /// </summary>
        Task<CIMDataConnection> GetDataConnectionAsync();

        string OutputPath { get; }
    }
}
