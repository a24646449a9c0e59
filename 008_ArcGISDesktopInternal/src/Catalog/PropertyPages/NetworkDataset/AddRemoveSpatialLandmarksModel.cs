/*
 * Sealed versions of two generic bases, both fixed to the spatial landmark guidance type. One is a
 * named toggle item grouped by that type, and the other is a named container of such items. Both
 * constructors pass their arguments to the base unchanged and add no members of their own.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    using ArcGIS.Desktop.Framework;

    /// <summary>
    /// Models a spatial landmark definition.
    /// </summary>
    public sealed class NamedToggleItemGroupedByGuidanceType : NamedToggleItemGroupedByTEnum<SpatialLandmarksGuidanceType>
    {
        public NamedToggleItemGroupedByGuidanceType(string name, SpatialLandmarksGuidanceType guidanceType, bool isActive)
            : base(name, guidanceType, isActive)
        {
        }
    }

    /// <summary>
    /// Models a grouped container of spatial landmark definitions.
    /// </summary>
    public sealed class ContainerOfNamedToggleItemGroupedByGuidanceType : ContainerOfNamedToggleItemOfTypeTAndGroupedByTEnum<NamedToggleItemGroupedByGuidanceType, SpatialLandmarksGuidanceType>
    {
        public ContainerOfNamedToggleItemGroupedByGuidanceType(string name, SpatialLandmarksGuidanceType category, NamedToggleItemGroupedByGuidanceType[] children)
            : base(name, category, children)
        {
        }
    }
}
