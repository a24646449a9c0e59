/*
 * Two-way, untyped mapping between master list items and target list items.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.Behaviors
{
    internal interface IListItemConverter
    {
        Object Convert(Object masterListItem);
        Object ConvertBack(Object targetListItem);
    }
}
