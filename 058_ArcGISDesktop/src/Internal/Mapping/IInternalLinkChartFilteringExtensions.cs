using System.Collections.Generic;
namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Extensions on the LinkChart object for filtering
  /// </summary>
  public interface IInternalLinkChartFilteringExtensions
  {
    #region LinkChart Properties

    /// <summary>
    /// Indicates if the link chart has any active filter groups
    /// </summary>
    bool HasEnabledFilterGroups { get; }

    /// <summary>
    /// Indicates if the link chart has any active filter groups
    /// and whether any contain enabled filters.
    /// </summary>
    bool HasEnabledFilterGroupsAndFilters { get; }

    /// <summary>
    /// Indicates if exclusion style filters exist in the link chart filter property
    /// </summary>
    bool HasExclusionFilters { get; }

    #endregion

    #region Filter retrieval

    /// <summary>
    /// Gets the filters referencing an entity
    /// </summary>
    /// <returns>IReadOnlyList of filters referencing the specifed entity</returns>
    IReadOnlyList<LinkChartFilter> FiltersForEntity(LinkChartEntity entity);

    /// <summary>
    /// Gets the filters referencing an entity
    /// </summary>
    /// <returns>IReadOnlyList of filters referencing the specifed entity</returns>
    IReadOnlyList<LinkChartFilter> FiltersForEntity(string entityId);

    #endregion


  }
}
