/*
 * Exposes the product dependency sets for creation, kept out of JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface IDependencyOutput : IProjectOutput
    {
        [JsonIgnore]
        IReadOnlyList<ProductDependencySet> CreationDependencies { get; }
    }
}
