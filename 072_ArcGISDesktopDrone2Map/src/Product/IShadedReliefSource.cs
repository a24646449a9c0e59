/*
 * Names the shaded relief product type to generate, left out of JSON.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface IShadedReliefSource : IProjectOutput
    {
        [JsonIgnore]
        ProjectProductTypeEnum ShadedReliefToGenerate { get; }
    }
}
