/*
 * Builds the fixed set of entries for an analysis gallery, each with an icon chosen to match the
 * current application theme. Each time LoadGalleryItems runs, it reads the theme once and asks
 * GDBHelper once for an images folder. It then assigns the inherited DefaultList a new array of 30
 * ICAPGalleryItem objects. Each entry pairs a localized caption and tooltip from
 * AnalysisGalleryViewRes with a dotted prefix.name string, an icon path and one of seven localized
 * group labels. The icon path is the folder plus a file name with an optional dark suffix. This
 * class keeps no state of its own, so everything it produces lives in DefaultList on
 * IntelGalleryBaseViewModel.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using System.IO;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;

namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    /// <summary>
    /// Declares no fields or constructors; its only behavior is the LoadGalleryItems override, and
    /// all of its output is handed over through the inherited DefaultList.
    /// </summary>
    internal class IntelAnalysisGalleryViewModel : IntelGalleryBaseViewModel
    {

        /// <summary>
        /// Rebuilds the list from scratch on every call: DefaultList is replaced, not appended to,
        /// so running it twice still leaves 30 entries, not 60. The theme and images folder are
        /// read at the moment of the call, and the icon paths are fixed into plain strings. A later
        /// theme switch leaves entries already built pointing at the old icon files until this
        /// method runs again.
        /// </summary>
        internal override void LoadGalleryItems()
        {
            // Suffix inserted into every icon file name just before the .png extension; the empty
            // string is the light default, so the base file name is used unchanged.
            string dark = "";
            // Only the Dark theme adds the suffix; any other ApplicationTheme value keeps the
            // plain name. For example, under Dark the Buffer entry's file becomes
            // GeoprocessingTool_Buffer_Analysis_dark.png, and under any other theme it is
            // GeoprocessingTool_Buffer_Analysis.png.
            if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark)
                dark = "_dark";

            // Fetched once and reused as the root of all 30 icon paths below. Path.Combine throws
            // ArgumentNullException if this is null, so the whole list would fail on the first
            // entry. An empty string leaves each path as just the bare file name.
            string imagesFolder = GDBHelper.GetElraVoGPImagesFolder();
            // Entries are grouped by their last argument in this order: Patterns (5), Exploratory
            // (5), Proximity (3), Movement (8), Temporal (3), Descriptive (4), Predictive (2), for
            // 30 in total, and this array order is exactly the order stored in DefaultList. Each
            // constructor call passes, in order, the caption, the dotted identifier string, the
            // icon path, the tooltip and the group label. Most icon files follow a
            // GeoprocessingTool_Name_suffix pattern. MultipleRingBuffer and
            // GenerateOriginDestinationLinks both use GeoprocessingToolbox_Analysis, and GWR uses
            // GeoprocessingToolbox_Stats, so replacing one of those image files changes every
            // entry that names it. Because the dark suffix is added to every name, a new entry
            // needs both its plain and _dark image in the folder for the path to name an existing
            // file under either theme.
            DefaultList = new object[]
            {
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.KernelDensityCaption,
                "sa.KernelDensity", 
                Path.Combine(imagesFolder,"GeoprocessingTool_KernelDensity_Sa" + dark + ".png"),  
                LocalResources.AnalysisGalleryViewRes.KernelDensityToolTip, 
                LocalResources.AnalysisGalleryViewRes.PatternsGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.OptimizedHotSpotAnalysisCaption, "stats.OptimizedHotSpotAnalysis", Path.Combine(imagesFolder,"GeoprocessingTool_HotSpots_Stats" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.OptimizedHotSpotAnalysisTooltip, LocalResources.AnalysisGalleryViewRes.PatternsGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.OptimizedOutlierAnalysisCaption, "stats.OptimizedOutlierAnalysis", Path.Combine(imagesFolder,"GeoprocessingTool_OptimizedOutlierAnalysis_stats" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.OptimizedOutlierAnalysisTooltip, LocalResources.AnalysisGalleryViewRes.PatternsGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.AggregatePointsCaption, "gapro.AggregatePoints", Path.Combine(imagesFolder,"GeoprocessingTool_AggregatePoints_geoanalytics" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.AggregatePointsTooltip, LocalResources.AnalysisGalleryViewRes.PatternsGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.DensityBasedClusteringCaption, "stats.DensityBasedClustering", Path.Combine(imagesFolder,"GeoprocessingTool_DensityBasedClustering_stats" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.DensityBasedClusteringTooltip, LocalResources.AnalysisGalleryViewRes.PatternsGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.BufferCaption, "analysis.Buffer", Path.Combine(imagesFolder,"GeoprocessingTool_Buffer_Analysis" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.BufferTooltip, LocalResources.AnalysisGalleryViewRes.ExploratoryGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.MultipleRingBufferCaption, "analysis.MultipleRingBuffer", Path.Combine(imagesFolder,"GeoprocessingToolbox_Analysis" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.MultipleRingBufferTooltip, LocalResources.AnalysisGalleryViewRes.ExploratoryGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.FindOverlapsCaption, "intelligence.FindOverlaps", Path.Combine(imagesFolder,"GeoprocessingTool_FindOverlaps_Intelligence" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.FindOverlapsTooltip, LocalResources.AnalysisGalleryViewRes.ExploratoryGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.GenerateCoverageAreasCaption, "intelligence.GenerateCoverageAreas", Path.Combine(imagesFolder,"GeoprocessingTool_GenerateCoverageAreas_Intelligence" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.GenerateCoverageAreasTooltip, LocalResources.AnalysisGalleryViewRes.ExploratoryGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.GenerateBlindSpotAreasCaption, "intelligence.GenerateBlindSpotAreas", Path.Combine(imagesFolder,"GeoprocessingTool_GenerateBlindSpotAreas_Intelligence" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.GenerateBlindSpotAreasTooltip, LocalResources.AnalysisGalleryViewRes.ExploratoryGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.NearCaption, "analysis.Near", Path.Combine(imagesFolder,"GeoprocessingTool_Near_Analysis" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.NearTooltip, LocalResources.AnalysisGalleryViewRes.ProximityGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.GenerateNearTableCaption, "analysis.GenerateNearTable", Path.Combine(imagesFolder,"GeoprocessingTool_GenerateNearTable_Analysis" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.GenerateNearTableTooltip, LocalResources.AnalysisGalleryViewRes.ProximityGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.GenerateOriginDestinationLinksCaption, "analysis.GenerateOriginDestinationLinks", Path.Combine(imagesFolder,"GeoprocessingToolbox_Analysis" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.GenerateOriginDestinationLinksTooltip, LocalResources.AnalysisGalleryViewRes.ProximityGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.JoinFeaturesCaption, "gapro.JoinFeatures", Path.Combine(imagesFolder,"GeoprocessingTool_JoinFeatures_geoanalytics" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.JoinFeaturesTooltip, LocalResources.AnalysisGalleryViewRes.MovementGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.FindCotravelersCaption, "intelligence.FindCotravelers", Path.Combine(imagesFolder,"GeoprocessingTool_FindCotravelers_Intelligence" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.FindCotravelersTooltip, LocalResources.AnalysisGalleryViewRes.MovementGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.CompareAreasCaption, "intelligence.CompareAreas", Path.Combine(imagesFolder,"GeoprocessingTool_CompareAreas_Intelligence" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.CompareAteasTooltip, LocalResources.AnalysisGalleryViewRes.MovementGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.FindMeetingLocationsCaption, "intelligence.FindMeetingLocations", Path.Combine(imagesFolder,"GeoprocessingTool_FindMeetingLocations_Intelligence" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.FindMeetingLocationsTooltip, LocalResources.AnalysisGalleryViewRes.MovementGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.ClassifyMovementEventsCaption, "intelligence.ClassifyMovementEvents", Path.Combine(imagesFolder,"GeoprocessingTool_ClassifyMovementEvents_Intelligence" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.ClassifyMovementEventsTooltip, LocalResources.AnalysisGalleryViewRes.MovementGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.FindFrequentedLocationsCaption, "intelligence.FindFrequentedLocations", Path.Combine(imagesFolder,"GeoprocessingTool_FindFrequentedLocations_Intelligence" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.FindFrequentedLocationsTooltip, LocalResources.AnalysisGalleryViewRes.MovementGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.FindDwellLocationsCaption, "gapro.FindDwellLocations", Path.Combine(imagesFolder,"GeoprocessingTool_FindDwellLocations_geoanalytics" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.FindDwellLocationsTooltip, LocalResources.AnalysisGalleryViewRes.MovementGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.TraceProximityEventsCaption, "gapro.TraceProximityEvents", Path.Combine(imagesFolder,"GeoprocessingTool_TraceProximityEvents_geoanalytics" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.TraceProximityEventsTooltip, LocalResources.AnalysisGalleryViewRes.MovementGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.SummarizePercentChangeCaption, "ca.SummarizePercentChange", Path.Combine(imagesFolder,"GeoprocessingTool_SummarizePercentChange_Ca" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.SummarizePercentChangeTooltip, LocalResources.AnalysisGalleryViewRes.TemporalGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.GenerateCallLinksCaption, "ca.GenerateCallLinks", Path.Combine(imagesFolder,"GeoprocessingTool_GenerateCallLinks_Ca" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.GenerateCallLinksTooltip, LocalResources.AnalysisGalleryViewRes.TemporalGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.FindSpaceTimeMatchesCaption, "ca.FindSpaceTimeMatches", Path.Combine(imagesFolder,"GeoprocessingTool_FindSpaceTimeMatches_Ca" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.FindSpaceTimeMatchesTooltip, LocalResources.AnalysisGalleryViewRes.TemporalGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.SummarizeWithinCaption, "analysis.SummarizeWithin", Path.Combine(imagesFolder,"GeoprocessingTool_SummarizeWithin_Analysis" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.SummarizeWithinTooltip, LocalResources.AnalysisGalleryViewRes.DescriptiveGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.SummaryStatisticsCaption, "analysis.Statistics", Path.Combine(imagesFolder,"GeoprocessingTool_Statistics_Analysis" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.SummaryStatisticsTooltip, LocalResources.AnalysisGalleryViewRes.DescriptiveGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.SummarizeIncidentCountCaption, "ca.SummarizeIncidentCount", Path.Combine(imagesFolder,"GeoprocessingTool_SummarizeIncidentCount_Ca" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.SummarizeIncidentCountTooltip, LocalResources.AnalysisGalleryViewRes.DescriptiveGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.EightyTwentyAnalysisCaption, "ca.EightyTwentyAnalysis", Path.Combine(imagesFolder,"GeoprocessingTool_EightyTwentyAnalysis_Ca" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.EightyTwentyAnalysisTooltip, LocalResources.AnalysisGalleryViewRes.DescriptiveGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.ForestBasedClassificationAndRegressionCaption, "stats.Forest", Path.Combine(imagesFolder,"GeoprocessingTool_Forest_stats" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.ForestBasedClassificationAndRegressionTooltip, LocalResources.AnalysisGalleryViewRes.PredictiveGroup),
                new ICAPGalleryItem(LocalResources.AnalysisGalleryViewRes.GeographicallyWeightedRegressionCaption, "stats.GWR", Path.Combine(imagesFolder,"GeoprocessingToolbox_Stats" + dark + ".png"), LocalResources.AnalysisGalleryViewRes.GeographicallyWeightedRegressionTooltip, LocalResources.AnalysisGalleryViewRes.PredictiveGroup),
            };
        }
    }
}
