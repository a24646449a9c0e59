/*
 * Declares enumerations for S-57 attribute value truncation and S-57 attribute types, and for
 * S-101 attribute value types; the first member of each (None, Enumerated, Real) is its default.
 */
using ArcGIS.Desktop.Maritime.S101;

namespace ArcGIS.Desktop.Maritime
{
    internal enum S57AttributeTruncation
    {
        None,
        Truncate,
        Round
    }

    internal enum S57AttributeType
    {
        Enumerated, List, Float, Integer, CodedString, FreeText, Other
    }
}

namespace ArcGIS.Desktop.Maritime.S101
{
    internal enum AttrValueTypes
    {
        Real,
        Enumeration,
        Text,
        S100_TruncatedDate,
        Boolean,
        Integer,
        URL,
        Time
    }
}
