/*
 * Exposes a read-write search text string for a view model.
 */
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public interface ISupportSearch
    {
        string SearchText { get; set; }
    }
}
