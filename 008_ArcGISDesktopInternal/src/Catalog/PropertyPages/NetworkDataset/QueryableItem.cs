/*
 * Kinds and data type categories of queryable items; Field and All are the zero defaults.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum QueryableItemType
    {
        Field,
        Attribute,
        Parameter
    }

    public enum QueryableItemDataType
    {
        All,
        Numeric,
        Boolean,
        Text,
        Date,
        Shape,
        Other
    }
}
