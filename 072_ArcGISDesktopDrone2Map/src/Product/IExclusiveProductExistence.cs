/*
 * Lists the product types that may not exist alongside this one, and keeps that list out of JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface IExclusiveProductExistence
    {
        [JsonIgnore]
        IReadOnlyList<ProjectProductTypeEnum> DisallowOtherTypes { get; }
    }
}
