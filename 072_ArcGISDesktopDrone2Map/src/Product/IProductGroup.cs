/*
 * Exposes the group product type of a product, left out of JSON.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface IProductGroup
    {
        [JsonIgnore]
        ProjectProductTypeEnum GroupType { get; }
    }
}
