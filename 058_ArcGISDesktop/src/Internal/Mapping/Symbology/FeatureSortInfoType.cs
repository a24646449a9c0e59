/*
 * Feature sort kinds; None is 0 and the default.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Symbology;

public enum FeatureSortInfoType
{
    None,
    Default,
    Field
}
