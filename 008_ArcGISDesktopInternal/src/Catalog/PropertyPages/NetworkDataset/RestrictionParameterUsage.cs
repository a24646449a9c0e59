/*
 * Orientation and level of a restriction usage parameter domain; Invalid comes last, and
 * Prohibited and Low are the defaults.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum RestrictionUsageParameterDomainOrientation
    {
        Prohibited,
        Avoid,
        Prefer,
        Neutral,
        Invalid
    }

    public enum RestrictionUsageParameterDomainLevel
    {
        Low,
        Medium,
        High
    }
}
