using ArcGIS.Desktop.Core;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// An interface denoting an object has a source in an FGDB entity with a base entity name of <see cref="EntityName"/>
    /// </summary>
    internal interface IProjectDataGdbEntity
    {
        /// <summary>
        /// The base name of the entity to create from, excluding suffixes that would create a unique entity e.g, if exporting a feature class, it would be the name before an underscore.
        /// <para>This name must match the name of the entity within the geodatabase exactly</para>
        /// </summary>
        [JsonIgnore]
        string EntityName { get; }
    }
}
