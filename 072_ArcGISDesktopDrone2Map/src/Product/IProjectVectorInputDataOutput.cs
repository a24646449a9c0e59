using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface to denote a <see cref="IProjectOutput"/> denotes its data is created by an external tool,
    /// another product, or by user input, but must be repaired before consumption by the Reality Engine
    /// </summary>
    internal interface IProjectVectorInputDataOutput
    {
        /// <summary>
        /// Removes all features from the project vector data output
        /// </summary>
        /// <param name="project"></param>
        Task RemoveAllFeaturesAsync(IDroneProject project);

        /// <summary>
        /// Indicates whether the product needs to be repaired before its consumption by the Reality Engine.
        /// <para/>
        /// Normally, if the layer has a repair method defined, it will apply the Repair Geometry method to make its features valid before processing.
        /// </summary>
        [JsonIgnore]
        bool IsRepairBeforeProcessing { get; }
    }
}
