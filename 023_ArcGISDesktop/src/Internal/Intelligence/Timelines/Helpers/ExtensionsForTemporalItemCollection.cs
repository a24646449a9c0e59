#nullable disable
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Intelligence.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TimeRange = ArcGIS.Desktop.Internal.Intelligence.Timelines.Models.TimeRange;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers
{
  /// <summary>
  /// Each TimelineFilteredByEnum flag set on an item means that filter hides it; clearing every
  /// flag leaves it shown.
  /// </summary>
  internal static class ExtensionsForTemporalItemCollection
  {
    #region FilteredBy

    /// <summary>
    /// Updates the "FilteredBySelection" property of the Timeline items based on their IsSelected status
    /// </summary>
    /// <typeparam name="T"><see cref="TemporalItem"/></typeparam>
    /// <param name="temporalItems"><see cref="TemporalItem"/> to update</param>
    internal static void UpdateFilteredBySelection<T>(this List<T> temporalItems) where T : TemporalItem
    {
      // Selected items lose the Selection flag and the rest gain it, so with selection honored
      // only selected entries stay shown.
      _ = Parallel.ForEach(temporalItems, p =>
      {
        if (p.IsSelected)
        {
          p.IsFilteredBy = p.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Selection);
          return;
        }

        p.IsFilteredBy = p.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Selection);
      });
    }

    /// <summary>
    /// Clears the "FilteredBy" property for the specified <see cref="TimelineFilteredByEnum"/> of the Timeline items
    /// </summary>
    /// <typeparam name="T"><see cref="TemporalItem"/></typeparam>
    /// <param name="temporalItems"><see cref="TemporalItem"/> to update</param>
    /// <param name="filteredByEnum"><see cref="TimelineFilteredByEnum"/> to be removed</param>
    internal static void ClearFilteredBy<T>(this List<T> temporalItems, TimelineFilteredByEnum filteredByEnum) where T : TemporalItem
    {
      // Only the given flag is removed; any other filter flags an item carries stay in place.
      _ = Parallel.ForEach(temporalItems, p => p.IsFilteredBy = p.IsFilteredBy.ClearFilteredBy(filteredByEnum));
    }

    /// <summary>
    /// Sets the "FilteredBy" property for the specified <see cref="TimelineFilteredByEnum"/> of the Timeline items
    /// </summary>
    /// <typeparam name="T"><see cref="TemporalItem"/></typeparam>
    /// <param name="temporalItems"><see cref="TemporalItem"/> to update</param>
    /// <param name="filteredByEnum"><see cref="TimelineFilteredByEnum"/> to be added</param>
    internal static void SetFilteredBy<T>(this List<T> temporalItems, TimelineFilteredByEnum filteredByEnum) where T : TemporalItem
    {
      _ = Parallel.ForEach(temporalItems, p => p.IsFilteredBy = p.IsFilteredBy.SetFilteredBy(filteredByEnum));
    }

    /// <summary>
    /// Updates the "FilteredByRange" value of the temporal items based on list of OIDs for the corresponding CIMLayerRange definition
    /// </summary>
    /// <typeparam name="T"><see cref="TemporalItem"/></typeparam>
    /// <param name="temporalItems"><see cref="TemporalItem"/> to update</param>
    /// <param name="objectIDs">List of OIDs</param>
    /// <param name="layerRange"><see cref="CIMLayerRange"/></param>
    internal static void UpdateFilteredByRange<T>(this List<T> temporalItems, List<long> objectIDs, CIMLayerRange layerRange) where T : TemporalItem
    {
      // the range mainly corresponds to only one layer
      _ = Parallel.ForEach(temporalItems.Where(t => string.Equals(t.MapMemberDataSourceProperties.MapMemberUri, layerRange.LayerURI, StringComparison.OrdinalIgnoreCase)), p => p.IsFilteredBy = objectIDs.Contains(p.OID) ^ layerRange.IsExclusion
        ? p.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Range)
        : p.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Range));
    }

    /// <summary>
    /// Updates the "FilteredByRange" value of the temporal items based on list of OIDs for the corresponding CIMLayerRanges definition
    /// </summary>
    /// <typeparam name="T"><see cref="TemporalItem"/></typeparam>
    /// <param name="temporalItems"><see cref="TemporalItem"/> to update</param>
    /// <param name="objectIdsAndLayerRanges">List of OIDs</param>
    internal static void UpdateFilteredByRange<T>(this List<T> temporalItems, List<(List<long> OIDs, CIMLayerRange LayerRange)> objectIdsAndLayerRanges) where T : TemporalItem
    {
      // Ranges are applied in list order, so when two ranges target the same layer, the later one
      // decides that layer's items.
      foreach (var range in objectIdsAndLayerRanges)
      {
        temporalItems.UpdateFilteredByRange(range.OIDs, range.LayerRange);
      }
    }

    /// <summary>
    /// Updates the "FilteredByExtent" value of the temporal items based on the current MapView extent
    /// </summary>
    /// <typeparam name="T"><see cref="TemporalItem"/></typeparam>
    /// <param name="temporalItems"><see cref="TemporalItem"/> to update</param>
    /// <param name="layerURI2OIDs">Collection of layerUris and their corresponding OIDs in the current map extent</param>
    internal static void UpdateFilteredByExtent<T>(this List<T> temporalItems, List<MapMemberUriOidSet> layerURI2OIDs) where T : TemporalItem
    {
      // Every item starts hidden by extent and is shown again only if it intersects a layer's
      // OIDs, so items of layers missing from the list stay hidden.
      temporalItems.SetFilteredBy(TimelineFilteredByEnum.Extent);

      // No layers in the extent means every item remains filtered by extent.
      if (layerURI2OIDs.Count == 0)
      {
        return;
      }

      _ = Parallel.ForEach(layerURI2OIDs, layerUriWithOids =>
      {
        _ = Parallel.ForEach(temporalItems.Where(t => string.Equals(t.MapMemberDataSourceProperties.MapMemberUri, layerUriWithOids.MapMemberUri, StringComparison.OrdinalIgnoreCase)), p =>
       {
         if (p.Intersects(layerUriWithOids))
         {
           p.IsFilteredBy = p.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Extent);
         }
       });
      });
    }

    #endregion

    #region Selection

    /// <summary>
    /// Clears the selection of the Timeline items
    /// </summary>
    /// <typeparam name="T"><see cref="TemporalItem"/></typeparam>
    /// <param name="temporalItems"><see cref="TemporalItem"/> to update</param>
    internal static void ClearSelection<T>(this List<T> temporalItems) where T : TemporalItem
    {
      // A null list is accepted here and does nothing.
      if (temporalItems == null) { return; }

      _ = Parallel.ForEach(temporalItems, p =>
      {
        p.IsSelected = false;
        p.IsFilteredBy = p.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Selection);
      });
    }

    /// <summary>
    /// Sets the selection of Timeline items
    /// </summary>
    /// <typeparam name="T"><see cref="TemporalItem"/></typeparam>
    /// <param name="temporalItems"><see cref="TemporalItem"/> to update</param>
    /// <param name="selectionSet"><see cref="SelectionSet"/> to set selection</param>
    /// <param name="mapMemberUris">Set of layers to target selection</param>
    /// <param name="honorSelection">True to update filtered value</param>
    internal static void SetSelection<T>(this IReadOnlyList<T> temporalItems, SelectionSet selectionSet, IReadOnlyList<string> mapMemberUris, bool honorSelection) where T : TemporalItem
    {
      // Empty items, a null selection or no target layers leave selection and filters unchanged.
      if (temporalItems.Count < 1 || selectionSet == null || mapMemberUris.Count < 1) { return; }

      // An empty selection deselects every item but leaves the Selection filter flags as they
      // were.
      if (selectionSet.IsEmpty)
      {
        _ = Parallel.ForEach(temporalItems, temporalItem =>
        {
          temporalItem.IsSelected = false;
        });

        return;
      }

      // Only selection entries whose layer URI is in mapMemberUris are applied, matched ignoring
      // case; each one is offered to every item.
      _ = Parallel.ForEach(selectionSet.InternalIDSet.ToDictionary().Where(s => mapMemberUris.Any(l => string.Equals(l, s.Key.URI, StringComparison.OrdinalIgnoreCase))), item =>
      {
        _ = Parallel.ForEach(temporalItems, temporalItem =>
        {
          temporalItem.SetSelected(new MapMemberUriOidSet(item.Key.URI, item.Value));

          // Without honorSelection only IsSelected changes, so the Selection filter never hides an
          // entry.
          if (honorSelection)
          {
            temporalItem.IsFilteredBy = temporalItem.IsSelected ? temporalItem.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Selection) : temporalItem.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Selection);
          }
        });
      });
    }

    /// <summary>
    /// Selects summary items whose time spans overlap the given ranges; entries that are not
    /// summaries are skipped.
    /// </summary>
    internal static void SetTimeRangeSelection(this List<TemporalItem> temporalItems, IReadOnlyList<string> mapMemberUris, bool honorSelection, Dictionary<string, HashSet<TimeRange>> timeRangeDictionary)
    {
      if (temporalItems.Count < 1 || timeRangeDictionary == null || timeRangeDictionary.Count == 0 || mapMemberUris.Count < 1) { return; }

      // Nothing happens unless at least one target layer has ranges in the dictionary.
      if (!mapMemberUris.Any(timeRangeDictionary.ContainsKey)) { return; }

      _ = Parallel.ForEach(temporalItems, temporalItem =>
      {
        if (temporalItem is not SummaryTemporalItem summaryTemporalItem) { return; }

        // select all overlapping summaries
        summaryTemporalItem.SetSelected(timeRangeDictionary, true, true);

        if (honorSelection)
        {
          temporalItem.IsFilteredBy = temporalItem.IsSelected ? temporalItem.IsFilteredBy.ClearFilteredBy(TimelineFilteredByEnum.Selection) : temporalItem.IsFilteredBy.SetFilteredBy(TimelineFilteredByEnum.Selection);
        }
      });
    }

    #endregion

    /// <summary>
    /// Gathers each item's time ranges by key, then merges them with cachedTimeRanges according to
    /// the held modifier keys.
    /// </summary>
    internal static Dictionary<string, HashSet<TimeRange>> GetTimeRanges<T>(this IEnumerable<T> temporalItems, Dictionary<string, HashSet<TimeRange>> cachedTimeRanges, ModifierKeys keys) where T : TemporalItem
    {
      var timeDictionary = new Dictionary<string, HashSet<TimeRange>>();

      foreach (T temporalItem in temporalItems)
      {
        var ranges = temporalItem.GetTimeRanges();

        // Items with no ranges add no key, so a key appears only when some item has a range for
        // it.
        if (ranges.Count == 0)
        {
          continue;
        }

        foreach (KeyValuePair<string, HashSet<TimeRange>> timeSet in ranges)
        {
          if (timeDictionary.ContainsKey(timeSet.Key))
          {
            foreach (var rr in ranges[timeSet.Key])
            {
              if (!timeDictionary[timeSet.Key].Contains(rr))
              {
                timeDictionary[timeSet.Key].Add(rr);
              }
            }

            continue;
          }

          // The first item seen for a key supplies the set for that key; later items add their
          // ranges into it.
          timeDictionary.Add(timeSet.Key, timeSet.Value);
        }
      }

      // With no earlier ranges the modifier keys are ignored and the new ranges are returned as
      // they are.
      if (cachedTimeRanges == null || cachedTimeRanges.Count == 0)
      {
        return timeDictionary;
      }

      // Any other key combination, including none, returns only the new ranges and leaves
      // cachedTimeRanges unchanged.
      switch (keys)
      {
        // This branch reduces the newly gathered ranges to those cachedTimeRanges also holds and
        // leaves cachedTimeRanges unchanged.
        case ModifierKeys.Control | ModifierKeys.Shift:

          // intersect
          var removeKeys = new List<string>();
          foreach (KeyValuePair<string, HashSet<TimeRange>> timeSet in timeDictionary)
          {
            if (cachedTimeRanges.TryGetValue(timeSet.Key, out var rrSet))
            {
              var removeSet = new List<TimeRange>();

              foreach (var rr in timeSet.Value)
              {
                if (!rrSet.Contains(rr))
                {
                  removeSet.Add(rr);
                }
              }

              foreach (var rr in removeSet)
              {
                timeSet.Value.Remove(rr);
              }

              continue;
            }

            // Keys gathered now but absent from the cache are collected and removed after the
            // loop, because the dictionary being enumerated cannot be changed during enumeration.
            removeKeys.Add(timeSet.Key);
          }

          foreach (var kvp in removeKeys)
          {
            _ = timeDictionary.Remove(kvp);
          }

          break;
        // Union: cached ranges are added to the new sets, and keys only the cache holds are
        // carried over as they are.
        case ModifierKeys.Shift:
          // combine
          foreach (KeyValuePair<string, HashSet<TimeRange>> timeSet in cachedTimeRanges)
          {
            if (timeDictionary.TryGetValue(timeSet.Key, out var rrSet))
            {
              foreach (var rr in timeSet.Value)
              {
                rrSet.Add(rr);
              }

              continue;
            }

            timeDictionary.Add(timeSet.Key, timeSet.Value);
          }

          break;
        // Ranges found both in the cache and in the new set are removed from the cached set. The
        // returned new ranges are not reduced.
        case ModifierKeys.Control:
          // difference  
          foreach (KeyValuePair<string, HashSet<TimeRange>> timeSet in timeDictionary)
          {
            if (cachedTimeRanges.TryGetValue(timeSet.Key, out var rrSet))
            {
              // Matches are collected first and removed afterwards, so the set being read is never
              // changed during the loop.
              var removeSet = new List<TimeRange>();

              foreach (var rr in timeSet.Value)
              {
                if (rrSet.Contains(rr))
                {
                  removeSet.Add(rr);
                }
              }

              foreach (var rr in removeSet)
              {
                rrSet.Remove(rr);
              }
            }
          }

          break;
      }

      return timeDictionary;
    }
  }
}
