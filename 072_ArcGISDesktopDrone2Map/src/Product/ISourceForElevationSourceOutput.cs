using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface denoting a rasterable output of a <see cref="IProjectOutput"/>
    /// is capable of producing output as an elevation source output, <see cref="IElevationSourceTaskUtility"/>
    /// </summary>
    internal interface ISourceForElevationSourceOutput : IProjectOutput
    {
        /// <summary>
        /// Rank of this output among candidates to become the elevation source; not serialized.
        /// </summary>
        [JsonIgnore]
        int ElevationSourcePriority { get; }
    }
}
