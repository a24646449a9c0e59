using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Output whose processing produces other products; both lists are recomputed, not serialized.
    /// </summary>
    internal interface IProcessingHost
    {
        /// <summary>
        /// List of products produced by this processing host
        /// </summary>
        [JsonIgnore]
        IReadOnlyList<ProjectProductTypeEnum> ProcessingHostList { get; }

        /// <summary>
        /// List of products that when enabled, will enable this processing host
        /// </summary>
        [JsonIgnore]
        IReadOnlyList<ProjectProductTypeEnum> ProcessingHostEnableTypes { get; }
    }
}
