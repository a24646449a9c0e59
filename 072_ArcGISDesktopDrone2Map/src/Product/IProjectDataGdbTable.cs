using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// An interface denoting an object has a source in an FGDB table
    /// </summary>
    internal interface IProjectDataGdbTable : IProjectDataGdbEntity
    {
        /// <summary>
        /// Message used when this table is removed.
        /// </summary>
        string RemoveMessage { get; }
    }
}
