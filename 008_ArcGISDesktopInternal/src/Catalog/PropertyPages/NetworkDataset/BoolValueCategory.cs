/*
 * How a boolean value is worded: true/false or yes/no.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum BoolValueCategory
    {
        TrueFalse,
        YesNo
    }
}
