/*
 * Data type of an ID field, with Undefined when unset.
 */
namespace ArcGIS.Desktop.Internal.Indoors
{
    internal enum IdFieldType
    {
        Undefined,
        String,
        Numeric,
        GUID,
        Date,
    }
}
