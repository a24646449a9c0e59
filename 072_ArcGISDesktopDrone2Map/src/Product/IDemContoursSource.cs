using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface denoting a <see cref="IProjectOutput"/> that the contours it generates
    /// </summary>
    internal interface IDemContoursSource : IProjectOutput
    {
        /// <summary>
        /// Contour product made from this elevation output; not serialized.
        /// </summary>
        [JsonIgnore]
        ProjectProductTypeEnum ContourToGenerate { get; }
    }
}
