/*
 * Value records that pair a list of summary items with its statistics, and bundle lookup
 * collections with two style pairs for item processing.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Services
{
  /// <summary>
  /// Generated record equality compares SummaryCollection by reference, so results holding separate
  /// but equal lists are unequal.
  /// </summary>
  internal record struct SummaryTemporalItemsResult(IReadOnlyList<SummaryTemporalItem> SummaryCollection, SummaryTemporalItemStatistics Stats);

  /// <summary>
  /// Avg is a double, so a fractional mean survives.
  /// </summary>
  internal record struct SummaryTemporalItemStatistics(long Min, long Max, long Total, double Avg);

  /// <summary>
  /// Each HashSet value holds an object ID at most once per key.
  /// </summary>
  internal record struct ProcessingCollectionsForTemporalItems(Dictionary<string, HashSet<long>> MapMemberUri2SelectedItemOiDs,
                                                               HashSet<string> MapMemberUrisThatAreSelectable,
                                                               Dictionary<string, TimelineLaneMapMemberDataSourceProperties> TimelineLayerIdsToMapMemberDataSourceProperties,
                                                               (TimespanStyle modifiedChronoSymbol, TimespanStyle modifiedInitialSymbol) defaultTimespanStyle1 ,
                                                               (TimespanStyle modifiedChronoSymbol, TimespanStyle modifiedInitialSymbol)  defaultTimespanStyle2);
}
