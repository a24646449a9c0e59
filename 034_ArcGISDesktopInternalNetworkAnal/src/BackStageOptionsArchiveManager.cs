/*
 * Keeps network-analysis backstage options in the application's saved settings and announces
 * changes through BackStageOptionsEvent. Property setters and AddModifiedFlags OR change bits into
 * a shared static bitmask. SaveAndNotify saves the settings, publishes one event if any bits are
 * set, and then clears them. BatchModify holds back saving while its callback runs, so several
 * edits lead to one save and one event. The class also builds symbol lookups for location point
 * and line graphics, and derives highlight marker arrays from each point marker using the map's
 * highlight color.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

using static ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology.NetworkLayersSymbologyUtils;
using static ArcGIS.Desktop.Mapping.ColorFactory;

using Settings = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Properties.Settings;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;

internal static class BackStageOptionsArchiveManager
{
    /// <summary>
    /// Set to true only while a BatchModify callback runs; during that time SaveAndNotify returns
    /// at once and any pending bits wait.
    /// </summary>
    private static bool _deferSave;
    /// <summary>
    /// Bitmask of BackStageEventArgFlags values gathered since the last publish; it becomes the
    /// event's Flags value.
    /// </summary>
    private static int flags;

    private static void SaveAndNotify()
    {
        if (_deferSave) { return; }

        Settings.Default.Save();

        // The settings are still saved when nothing is flagged, but no event is sent.
        if (flags == 0) { return; }

        BackStageOptionsEvent.Publish(new BackStageOptionsEventArgs(flags));
        // The mask is cleared only after publishing, so the next event reports only later changes.
        flags = 0;
    }

    internal static void AddModifiedFlags(BackStageEventArgFlags addFlags) => flags |= (int)addFlags;

    public static void BatchModify(Action callback)
    {
        try
        {
            _deferSave = true;
            callback?.Invoke();
        }
        finally
        {
            // The finally block lifts the deferral even if the callback throws, but the exception
            // then skips SaveAndNotify, so the flags stay pending.
            _deferSave = false;
        }
        SaveAndNotify();
    }

    internal static string DefaultNewAnalysisNetworkDataSourcePath
    {
        get => Settings.Default.DefaultNewAnalysisNetworkDataSourcePath;

        set
        {
            // A null value is stored as an empty string, and surrounding whitespace is removed
            // before the comparison.
            value = (value ?? string.Empty).Trim();

            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    // Resolves a relative path against the current directory, for example
                    // "data\net.gdb" becomes an absolute path. If the path is invalid, the trimmed
                    // text is kept as it is.
                    value = Path.GetFullPath(value);
                }
                catch {}
            }

            // An unchanged value sets no flag. The setter itself does not save or publish; here
            // that happens in SaveAndNotify at the end of BatchModify.
            if (value == Settings.Default.DefaultNewAnalysisNetworkDataSourcePath)
            {
                return;
            }

            Settings.Default.DefaultNewAnalysisNetworkDataSourcePath = value;
            flags |= (int)BackStageEventArgFlags.DefaultNetworkDataSourcePathChanged;
        }
    }

    /// <summary>
    /// Environment variables are expanded each time this is read, and the stored setting keeps the
    /// unexpanded text.
    /// </summary>
    internal static string ExpandedDefaultNewAnalysisNetworkDataSourcePath =>
        Environment.ExpandEnvironmentVariables(DefaultNewAnalysisNetworkDataSourcePath);

    internal record SymbolStoreSet(
        IReadOnlyDictionary<PointGraphicType, CIMVectorMarker> LookupVectorMarkers,
        IReadOnlyDictionary<PointGraphicType, CIMVectorMarker[]> LookupHighlightVectorMarkers,
        IReadOnlyDictionary<LineGraphicType, CIMSolidStroke> LookupSolidStrokes);

    /// <summary>
    /// Each point symbol is reduced to its first vector marker and each line symbol to its first
    /// solid stroke. The highlight markers are then derived from those point markers.
    /// </summary>
    internal static async Task<SymbolStoreSet> QueryLocationSymbolStoreSetAsync()
    {
        SymbologySettingsViewModel settingsMgr =
          await SymbologySettingsViewModel.CreateSymbologySettingsVM();

        IReadOnlyDictionary<PointGraphicType, CIMSymbolReference> lookupPointGraProf =
                  settingsMgr.LocationPointSymbolSet.QuerySymbolRefs();

        IReadOnlyDictionary<LineGraphicType, CIMSymbolReference> lookupLineGraProf =
                  settingsMgr.LocationLineSymbolSet.QuerySymbolRefs();

        Dictionary<PointGraphicType, CIMVectorMarker> lookupPointToVectorMarker =
        lookupPointGraProf.ToDictionary(kvp => kvp.Key, kvp => QueryFirstVectorMarker(kvp.Value.Symbol as CIMPointSymbol));

        IReadOnlyDictionary<PointGraphicType, CIMVectorMarker[]> lookupHighlightVectorMarkers =
        QueryHighlightPointSymbologySetComponent(lookupPointToVectorMarker);

        Dictionary<LineGraphicType, CIMSolidStroke> lookupLineToSolidStroke =
        lookupLineGraProf.ToDictionary(kvp => kvp.Key, kvp => QueryFirstSolidStroke(kvp.Value.Symbol as CIMLineSymbol));

        return new(lookupPointToVectorMarker, lookupHighlightVectorMarkers, lookupLineToSolidStroke);
    }

    /// <summary>
    /// Keeps the existing marker and stroke maps and rebuilds only the highlight arrays, so they
    /// use the current highlight color. A null set returns null.
    /// </summary>
    internal static SymbolStoreSet ConvertSymbolStoreSetToIncludeRefreshedHighlightComponent(
        SymbolStoreSet originalSymStoreSet)
    {
        if (originalSymStoreSet == default) { return default; }

        // update LookupHighlightVectorMarkers

        IReadOnlyDictionary<PointGraphicType, CIMVectorMarker> lookupPointToVectorMarker = originalSymStoreSet.LookupVectorMarkers;

        IReadOnlyDictionary<PointGraphicType, CIMVectorMarker[]> lookupHighlightVectorMarkers =
            QueryHighlightPointSymbologySetComponent(lookupPointToVectorMarker);

        IReadOnlyDictionary<LineGraphicType, CIMSolidStroke> lookupLineToSolidStroke = originalSymStoreSet.LookupSolidStrokes;

        return new(lookupPointToVectorMarker, lookupHighlightVectorMarkers, lookupLineToSolidStroke);
    }

    private static IReadOnlyDictionary<PointGraphicType, CIMVectorMarker[]> QueryHighlightPointSymbologySetComponent(
        IReadOnlyDictionary<PointGraphicType, CIMVectorMarker> lookupVectorMarkers)
    {
        // highlight color

        CIMColor highlightColor = NetworkAnalysisTransportationModule.MapSettings?.HighlightColor;

        // When MapSettings is missing or its highlight color has no color, the default highlight
        // color is used, and failing that, RGB (255, 255, 0) with alpha 100.
        if (!highlightColor.HasColor())
        {
            highlightColor =
            NetworkAnalysisTransportationModule.MapSettings?.DefaultHighlightColor ??
            Instance.CreateRGBColor(255, 255, 0, 100);
        }

        // A null marker map produces an empty dictionary instead of null.
        return
        lookupVectorMarkers?.ToDictionary(kvp => kvp.Key,
                                          kvp =>
                                          DefaultGraphicPointSymbolQuery.CreateHighlightVectorMarkers(kvp.Value, highlightColor)) ??
        new Dictionary<PointGraphicType, CIMVectorMarker[]>();
    }
}
