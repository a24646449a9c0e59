/*
 * Turns a map selection into sets of time ranges keyed by map member URI, one set per layer,
 * covering the selected object IDs that have temporal data. One overload reads a prebuilt lookup
 * from URI-and-OID pairs to ranges. The other first inverts a list of summary temporal items into
 * a dictionary from URI-and-OID pairs to every range that names them. Both can limit the selection
 * to a list of timeline layer URIs. A layer whose selected OIDs match no range is left out of the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ArcGIS.Desktop.Internal.Intelligence.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Mapping;
using TimeRange = ArcGIS.Desktop.Internal.Intelligence.Timelines.Models.TimeRange;

namespace ArcGIS.Desktop.Intelligence.Timelines.Helpers
{
    internal static class ExtensionsForMapSelectionSet
    {
        internal static Dictionary<string, HashSet<TimeRange>> GetTimeRanges(this SelectionSet mapSelectionSet,
                                                                             ILookup<MapMemberUriAndOid, TimeRange> lookup,
                                                                             IReadOnlyList<string> timelineLayerUris = null)
        {
            // Flattens the selection into map members with their selected OIDs and hands the
            // lookup matching to GetTimeRangesImpl.
            return GetTimeRangesImpl(mapSelectionSet.InternalIDSet.ToDictionary(), lookup, timelineLayerUris);
        }

        internal static Dictionary<string, HashSet<TimeRange>> GetTimeRanges(this SelectionSet mapSelectionSet,
                                                                             IReadOnlyList<SummaryTemporalItem> summaryTemporalItems,
                                                                             IReadOnlyList<string> timelineLayerUris = null)
        {
            var timeRangeForLayerOid = new Dictionary<string, HashSet<TimeRange>>();
            var mapSelectionSetDict = mapSelectionSet.InternalIDSet.ToDictionary();

            // This is the primary data structure we interact with.
            // For map selections from *feature layers*, we look EXCLUSIVELY in this structure.
            Dictionary<MapMemberUriAndOid, HashSet<TimeRange>> mapMemberOidToTimeRanges = new();
            // Null items are skipped. Every other item adds its single time range to each
            // URI-and-OID pair it lists, so an OID named by two items ends up with both ranges.
            foreach (var summaryTemporalItem in summaryTemporalItems)
            {
                if (summaryTemporalItem == null)
                {
                    continue;
                }

                foreach (KeyValuePair<string, (bool, HashSet<long> OIDs)> kvp in summaryTemporalItem.MapMemberUri2Oids)
                {
                    foreach (var oid in kvp.Value.OIDs)
                    {
                        var key = new MapMemberUriAndOid(kvp.Key, oid);

                        if (!mapMemberOidToTimeRanges.TryGetValue(key, out var value))
                        {
                            value = new();
                            mapMemberOidToTimeRanges[key] = value;
                        }

                        value.Add(summaryTemporalItem.ItemTimeRange);
                    }
                }
            }

            // With a URI list, only selected members whose URI appears in it are matched; a null
            // list keeps the whole selection.
            var mapMemberOidCollection = timelineLayerUris != null
                                         ? mapSelectionSetDict.Where(p => timelineLayerUris.Contains(p.Key.URI))
                                         : mapSelectionSetDict as IEnumerable<KeyValuePair<MapMember, HashSet<long>>>;
            foreach (var entry in mapMemberOidCollection)
            {
                foreach (var oid in entry.Value)
                {
                    if (mapMemberOidToTimeRanges.TryGetValue(new(entry.Key.URI, oid), out var value))
                    {
                        // Ranges from several OIDs of the same layer merge into one set. For
                        // example, OID 3 with range A and OID 7 with ranges A and B give that
                        // layer {A, B}.
                        if (timeRangeForLayerOid.TryGetValue(entry.Key.URI, out var timeRangeForOid))
                        {
                            timeRangeForOid.UnionWith(value);
                        }
                        else
                        {
                            timeRangeForLayerOid.Add(entry.Key.URI, value);
                        }
                    }
                }
            }

            return timeRangeForLayerOid;
        }

        /// <summary>
        /// Matches each selected OID against the lookup and keeps only the first range listed for
        /// it, copied into a new range with the same start and end. A pair missing from the lookup
        /// yields an empty sequence, so FirstOrDefault returns null and that OID is skipped.
        /// </summary>
        private static Dictionary<string, HashSet<TimeRange>> GetTimeRangesImpl(Dictionary<MapMember, HashSet<long>> mapSelectionSetDict,
                                                                                ILookup<MapMemberUriAndOid, TimeRange> lookup,
                                                                                IReadOnlyList<string> timelineLayerUris = null)
        {
            var timeRangeForOid = new Dictionary<string, HashSet<TimeRange>>();

            var mapMemberOidCollection = timelineLayerUris != null
                                         ? mapSelectionSetDict.Where(p => timelineLayerUris.Contains(p.Key.URI))
                                         : mapSelectionSetDict as IEnumerable<KeyValuePair<MapMember, HashSet<long>>>;
            foreach (var entry in mapMemberOidCollection)
            {
                foreach (var oid in entry.Value)
                {
                    var value = lookup[new(entry.Key.URI, oid)];
                    var timeRange = value?.Cast<TimeRange?>().FirstOrDefault();
                    if (timeRange.HasValue)
                    {
                        // The first matching OID creates the layer's set, and later ones add to
                        // it, with equal ranges collapsing into one entry.
                        if (timeRangeForOid.TryGetValue(entry.Key.URI, out var timeRangeForSingleOid))
                        {
                            timeRangeForSingleOid.Add(new(timeRange.Value.Start, timeRange.Value.End));
                        }
                        else
                        {
                            timeRangeForOid.Add(entry.Key.URI, [new(timeRange.Value.Start, timeRange.Value.End)]);
                        }
                    }
                }
            }

            return timeRangeForOid;
        }
    }
}
