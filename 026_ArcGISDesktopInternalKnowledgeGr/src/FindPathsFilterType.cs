using System.ComponentModel;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Types of display path filters.
  /// </summary>
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum FindPathsFilterType
  {
    #region Values
    /// <summary>
    /// Display the filter as include only
    /// </summary>
    [LocalizedCaption(Token = "Ffp_IncludeOnlyCaption")] IncludeOnly,

    /// <summary>
    /// Display the filter as exclude item
    /// </summary>
    [LocalizedCaption(Token = "Ffp_ExcludeCaption")] Exclude,

    /// <summary>
    /// Display the filter as mandatory path between origin and destination
    /// </summary>
    [LocalizedCaption(Token = "Ffp_MandatoryWaypointCaption")] MandatoryWaypoint,

    /// <summary>
    /// Display the filter as optional path between origin and destination
    /// </summary>
    [LocalizedCaption(Token = "Ffp_OptionalWaypointCaption")] OptionalWaypoint
    // No filter group chosen yet (the pane's start); no path filter is of it.
    , None = -1
    #endregion
  }
}
