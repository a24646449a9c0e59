/*
 * Lets an item carry its own settable integer index.
 */
using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public interface ISupportItemIndex
    {
        int Index { get; set; }
    }
}
