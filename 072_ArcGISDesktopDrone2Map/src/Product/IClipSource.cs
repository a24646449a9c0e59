using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface denoting a <see cref="IProjectOutput"/> that is a source for clipped output
    /// </summary>
    internal interface IClipSource : IProjectOutput
    {
        /// <summary>
        /// Type of the clipped product derived from this source; recomputed, not serialized.
        /// </summary>
        [JsonIgnore]
        ProjectProductTypeEnum DerivedClippedProductType { get; }
    }
}
