/*
 * Converts list items one way and back, with both sides typed as object.
 */
using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    interface IListItemConverter
    {
        object Convert(object masterListItem);
        object ConvertBack(object targetListItem);
    }
}
