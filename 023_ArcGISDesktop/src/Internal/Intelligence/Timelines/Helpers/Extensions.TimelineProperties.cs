/*
 * Converts between the timeline scale enum and CIM time units, collects the map member URIs used
 * by a timeline's swimlane layers, and saves or loads per-key sets of time ranges as a JSON file
 * whose path comes from the map. UpdateSelectionSetBinaryReferenceAsync builds a fresh
 * selection-set URI from the timeline URI and asks the map for its file path. It writes the
 * dictionary there through WriteToSelectionSetBinaryReferenceAsync, registers the file with the
 * map, and stores the returned URI on the timeline when it differs.
 * ReadSelectionSetBinaryReferenceAsync resolves the stored URI to a path on the queued task and
 * deserializes that file, returning null when any step yields nothing or fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using TimeRange = ArcGIS.Desktop.Internal.Intelligence.Timelines.Models.TimeRange;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
// Framework.Utilities.EventLog below means the desktop framework's: this alias is found before ArcGIS.Desktop.Internal.Framework.
using Framework = ArcGIS.Desktop.Framework;

internal static class ExtensionsForTimeline
{
    /// <summary>
    /// Returned for every null timeline, so callers must not modify the set they get back.
    /// </summary>
    private static readonly HashSet<string> _emptyHashSet = [];

    /// <summary>
    /// Minute and QuarterHour map to the next finer unit (seconds, minutes), the other scales to
    /// their own unit, and FullExtent to Unknown. GetTimelineScaleType inverts each of these, so
    /// every defined scale survives a round trip. Undefined values throw.
    /// </summary>
    internal static esriTimeUnits GetEsriTimeUnits(this TimelineScaleType timelineScaleType)
    {
        switch (timelineScaleType)
        {
            case TimelineScaleType.Minute:
                return esriTimeUnits.esriTimeUnitsSeconds;
            case TimelineScaleType.QuarterHour:
                return esriTimeUnits.esriTimeUnitsMinutes;
            case TimelineScaleType.Hour:
                return esriTimeUnits.esriTimeUnitsHours;
            case TimelineScaleType.Day:
                return esriTimeUnits.esriTimeUnitsDays;
            case TimelineScaleType.Week:
                return esriTimeUnits.esriTimeUnitsWeeks;
            case TimelineScaleType.Month:
                return esriTimeUnits.esriTimeUnitsMonths;
            case TimelineScaleType.Year:
                return esriTimeUnits.esriTimeUnitsYears;
            case TimelineScaleType.Decade:
                return esriTimeUnits.esriTimeUnitsDecades;
            case TimelineScaleType.FullExtent:
                return esriTimeUnits.esriTimeUnitsUnknown;
            default:
                throw new ArgumentOutOfRangeException(nameof(timelineScaleType), timelineScaleType, null);
        }
    }

    /// <summary>
    /// Milliseconds fold into Minute and Centuries into Decade, so those two units do not
    /// round-trip: Centuries becomes Decade, which converts back to Decades.
    /// </summary>
    internal static TimelineScaleType GetTimelineScaleType(this esriTimeUnits timeUnits)
    {
        switch (timeUnits)
        {
            case esriTimeUnits.esriTimeUnitsUnknown:
                return TimelineScaleType.FullExtent;
            case esriTimeUnits.esriTimeUnitsMilliseconds:
            case esriTimeUnits.esriTimeUnitsSeconds:
                return TimelineScaleType.Minute;
            case esriTimeUnits.esriTimeUnitsMinutes:
                return TimelineScaleType.QuarterHour;
            case esriTimeUnits.esriTimeUnitsHours:
                return TimelineScaleType.Hour;
            case esriTimeUnits.esriTimeUnitsDays:
                return TimelineScaleType.Day;
            case esriTimeUnits.esriTimeUnitsWeeks:
                return TimelineScaleType.Week;
            case esriTimeUnits.esriTimeUnitsMonths:
                return TimelineScaleType.Month;
            case esriTimeUnits.esriTimeUnitsYears:
                return TimelineScaleType.Year;
            case esriTimeUnits.esriTimeUnitsDecades:
            case esriTimeUnits.esriTimeUnitsCenturies:
                return TimelineScaleType.Decade;
            default:
                throw new ArgumentOutOfRangeException(nameof(timeUnits), timeUnits, null);
        }
    }

    /// <summary>
    /// A null swimlane or null layer list contributes nothing. Each layer's data source URIs are
    /// flattened and duplicates dropped, keeping first-seen order. A null timeline yields an empty
    /// array.
    /// </summary>
    internal static IReadOnlyList<string> GetMapMemberURIs(this ArcGIS.Desktop.Internal.Mapping.Timeline? timeline)
    {
        if (timeline is null)
        {
            return Array.Empty<string>();
        }

        return timeline.Swimlanes
            .SelectMany(timelineMappingSwimlane => timelineMappingSwimlane?.TimelineLayers ?? Enumerable.Empty<TimelineLayer>(),
                        (timelineMappingSwimlane, timelineLayer) => new
                        {
                            timelineMappingSwimlane,
                            timelineLayer
                        })
            .SelectMany(a => a.timelineLayer.InternalDataSourceMapMembers(true),
                        (a, mapMemberUri) => mapMemberUri)
            .Distinct()
            .ToArray();
    }

    /// <summary>
    /// Same traversal as GetMapMemberURIs, built into a new set per call, except that a null
    /// timeline gets the shared _emptyHashSet.
    /// </summary>
    internal static HashSet<string> GetMapMemberURIsAsHashSet(this ArcGIS.Desktop.Internal.Mapping.Timeline? timeline)
    {
        if (timeline is null)
        {
            return _emptyHashSet;
        }

        return timeline.Swimlanes
            .SelectMany(timelineMappingSwimlane => timelineMappingSwimlane?.TimelineLayers ?? Enumerable.Empty<TimelineLayer>(),
                        (timelineMappingSwimlane, timelineLayer) => new
                        {
                            timelineMappingSwimlane,
                            timelineLayer
                        })
            .SelectMany(a => a.timelineLayer.InternalDataSourceMapMembers(true),
                        (a, mapMemberUri) => mapMemberUri)
            .ToHashSet();
    }

    /// <summary>
    /// Uses the de-duplicated URI list, so each URI is resolved once.
    /// </summary>
    internal static Task<IReadOnlyList<MapMember>> GetMapMembersAsync(this ArcGIS.Desktop.Internal.Mapping.Timeline timeline) =>
        timeline.GetMapMemberURIs().GetMapMembersForURIsAsync();

    internal static Task UpdateSelectionSetBinaryReferenceAsync(
        this ArcGIS.Desktop.Internal.Mapping.Timeline timeline,
        Dictionary<string, HashSet<TimeRange>> timeRanges)
    {
        // The pattern also rejects a null timeline; nothing is written unless the selection set is
        // flagged dirty.
        if (timeline is not { IsSelectionSetDirty: true })
        {
            return Task.CompletedTask;
        }

        // Map, URI and current selection set URI are snapshotted before queuing; the equality
        // check near the end compares against this snapshot, not a fresh read.
        Map map = timeline.Map;
        string timelineURI = timeline.URI;
        string? currentTimelineSelectionSetURI = timeline.SelectionSetURI;
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Debug, $"current SS uri = {currentTimelineSelectionSetURI}");
        return QueuedTask.Run(async () =>
        {
            if (map is not IInternalMap internalMap)
            {
                return;
            }

            // A random part is added on each call, so every save targets a new file name rather
            // than overwriting the previous one.
            string selectionSetURI = TimelineUriToSelectionSetUri(timelineURI);
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Debug, $"new generated uri = {selectionSetURI}");
            string timelineSelectionSetTempFilePath = internalMap.GetTimelineSelectionSetPath(selectionSetURI);
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Debug, $"new path = {timelineSelectionSetTempFilePath}");
            if (!string.IsNullOrWhiteSpace(currentTimelineSelectionSetURI))
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Debug, $"old path = {internalMap.GetTimelineSelectionSetPath(currentTimelineSelectionSetURI)}");
            }
            // An empty path means the map gave no file for the new URI; the timeline keeps its old
            // URI.
            if (string.IsNullOrWhiteSpace(timelineSelectionSetTempFilePath))
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Error, "Failed to generate timeline selection set binary reference for managed use.");
                return;
            }

            // Write failures are logged inside and not rethrown, so CreateTimelineSelectionSet
            // still runs after a failed write.
            await WriteToSelectionSetBinaryReferenceAsync(timelineSelectionSetTempFilePath, timeRanges);
            string? newSelectionSetURI = internalMap.CreateTimelineSelectionSet(timelineSelectionSetTempFilePath);
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Debug, $"{nameof(newSelectionSetURI)} = {newSelectionSetURI}");
            if (string.IsNullOrWhiteSpace(newSelectionSetURI))
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Error, "Failed to save timeline selection set binary reference after write.");
                return;
            }

            // The URI is set only when the created URI differs from the current one, so an
            // unchanged reference is not assigned again.
            if (string.Equals(currentTimelineSelectionSetURI, newSelectionSetURI))
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(Framework.Utilities.EventLog.EventType.Debug, $"Timeline selection set binary reference URI matches existing value");
                return;
            }

            ((IInternalTimeline)timeline).SetSelectionSetURI(newSelectionSetURI);
        });
    }

    /// <summary>
    /// Serializes timeRanges as JSON. It returns without writing when the path has no directory
    /// part, and FileMode.Create truncates any existing file. The inner catch logs open and
    /// serialization failures, the outer one directory-creation failures; neither rethrows.
    /// </summary>
    private static async Task WriteToSelectionSetBinaryReferenceAsync(string selectionSetBinRef, Dictionary<string, HashSet<TimeRange>> timeRanges)
    {
        try
        {
            string? directory = Path.GetDirectoryName(selectionSetBinRef);
            if (string.IsNullOrWhiteSpace(directory))
            {
                return;
            }
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            try
            {
                await using var fileStream = new FileStream(selectionSetBinRef, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                await JsonSerializer.SerializeAsync(fileStream, timeRanges);
            }
            catch (Exception ex)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(WriteToSelectionSetBinaryReferenceAsync));
            }
        }
        catch (Exception ex)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(WriteToSelectionSetBinaryReferenceAsync));
        }
    }

    /// <summary>
    /// Returns null when the timeline has no selection set URI, the map is not an IInternalMap, the
    /// path lookup throws (logged), the file cannot be opened (not logged) or the JSON is invalid
    /// (logged). Only the path lookup runs on the queued task; reading continues off it.
    /// </summary>
    internal static async Task<Dictionary<string, HashSet<TimeRange>>?> ReadSelectionSetBinaryReferenceAsync(this ArcGIS.Desktop.Internal.Mapping.Timeline timeline)
    {         
        if (string.IsNullOrWhiteSpace(timeline.SelectionSetURI))
        {
            return null;
        }

        var selectionSetBinFilePath = "";
        try
        {
            // SelectionSetURI is read again inside the queued task, so a change between the check
            // above and this call is picked up here.
            selectionSetBinFilePath = await QueuedTask.Run(() => timeline.Map is IInternalMap internalMap
                                                     ? internalMap.GetTimelineSelectionSetPath(timeline.SelectionSetURI)
                                                     : string.Empty);
        }
        catch (Exception ex)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(ReadSelectionSetBinaryReferenceAsync));
        }

        if (string.IsNullOrWhiteSpace(selectionSetBinFilePath))
        {
            return null;
        }


        Dictionary<string, HashSet<TimeRange>>? returnDictionary = null;
        try
        {
            // Open failures such as a missing file fall to the empty outer catch and return null
            // without a log entry.
            await using var fileStream = new FileStream(selectionSetBinFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                returnDictionary = await JsonSerializer.DeserializeAsync<Dictionary<string, HashSet<TimeRange>>>(fileStream);
            }
            catch (Exception ex)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(ReadSelectionSetBinaryReferenceAsync));
            }
        }
        catch (Exception)
        {
        }

        return returnDictionary;
    }

    /// <summary>
    /// Keeps the text from the last slash on, provided that slash is not at index 0, then swaps
    /// ".json" for an underscore, a random token and ".xml". Example: "a/b/t1.json" has its last
    /// slash at index 3, giving "/t1.json", then "/t1_&lt;token&gt;.xml", and finally
    /// "CIMPATH=timelineselectionset/t1_&lt;token&gt;.xml". Without a slash no separator is added:
    /// "t1.json" gives "CIMPATH=timelineselectionsett1_&lt;token&gt;.xml". Null gives
    /// "CIMPATH=timelineselectionset".
    /// </summary>
    internal static string TimelineUriToSelectionSetUri(string? timelineURI)
    {
        string returnURI = timelineURI ?? "";

        int lastIndexOfslash = returnURI.LastIndexOf("/");
        if (lastIndexOfslash > 0)
            returnURI = returnURI.Substring(lastIndexOfslash, returnURI.Length- lastIndexOfslash) ?? "";

        // Path.GetRandomFileName returns an 8.3-style name; removing its dot leaves an
        // 11-character token. Replace builds the replacement once, so every ".json" occurrence
        // gets the same token, and input without ".json" gets none.
        returnURI = returnURI.Replace(".json", "_" + Path.GetRandomFileName().Replace(".", "") + ".xml");
        return "CIMPATH=timelineselectionset" + returnURI;
    }
}
