using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface with for product types with a setting that can be defined by the user
    /// <para>It is not advisable to create an implementatiion that requres getter/setter requirements
    /// to inherit from this, prefer an implementation that requires the shape/functionality required
    /// instead</para>
    /// </summary>
    internal interface IProductOutputLayerElevationTypeInfo
    {
        /// <summary>
        /// How the map layer of this output uses elevation; not serialized.
        /// </summary>
        [JsonIgnore]
        LayerElevationType LayerElevationType { get; }
    }
}
