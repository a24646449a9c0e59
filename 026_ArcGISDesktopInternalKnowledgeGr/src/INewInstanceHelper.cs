using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// This interface is for helping with logic for things inside the graph that are new instances versus existing instances
    /// that have been pulled from database.
    /// </summary>
    interface INewInstanceHelper
    {
        /// <summary>
        /// Represents if this instance is a new instance or not.
        /// </summary>
        bool IsNewInstance { get; set; }

    }
}
