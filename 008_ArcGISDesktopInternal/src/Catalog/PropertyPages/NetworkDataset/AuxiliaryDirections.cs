/*
 * Enums for directions name parts, landmark guidance kinds and how a source's directions are
 * queried.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum DirectionsNamePartType
    {
        None,
        PrefixDirection,
        PrefixType,
        BaseName,
        SuffixType,
        SuffixDirection,
        HighwayDirection,
        FullName,
        Language,
        NameClass
    }

    public enum SpatialLandmarksGuidanceType
    {
        Confirmation,   // continue
        Turn            // straight ahead or left at e.g. ...
    }

    /// <summary>
    /// Actual is the zero default, ahead of the two Force values.
    /// </summary>
    internal enum SourceDirectionsQueryType
    {
        Actual,
        ForceExists,
        ForceRemove
    }
}
