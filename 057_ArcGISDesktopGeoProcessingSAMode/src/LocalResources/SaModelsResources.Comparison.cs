/*
 * Exposes the comparison's localized strings as static properties, each fetched through
 * GetResourceString on every read. Each key is a literal equal to its property's name, so renaming
 * a property does not rename its resource, and the two must be kept in step by hand.
 */
namespace ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources
{
    internal partial class SaModelsResources
    {
        /// <summary>The question asked before the comparison's run statistics are changed (and run again).</summary>
        public static string AlterStatsWarn => GetResourceString("AlterStatsWarn");

        /// <summary>The progress message while a comparison model is saved.</summary>
        public static string SavingComparisonModelMsg => GetResourceString("SavingComparisonModelMsg");

        // The comparison's statistics charts' titles, labels and headers (SAChartsUtil).
        public static string ExploreOverviewRegionLabel => GetResourceString("ExploreOverviewRegionLabel");
        /// <summary>
        /// These are the labels naming the histograms of the comparison's statistics, drawn by
        /// SAChartsUtil.
        /// </summary>
        public static string HistoSimAndDiffLabel => GetResourceString("HistoSimAndDiffLabel");
        public static string HistoSimilarWithHSLabel => GetResourceString("HistoSimilarWithHSLabel");
        public static string HistoSimilarWithLSLabel => GetResourceString("HistoSimilarWithLSLabel");
        public static string HistoClusterOfDiffLabel => GetResourceString("HistoClusterOfDiffLabel");
        public static string HistoSimAndDiffWithHSLabel => GetResourceString("HistoSimAndDiffWithHSLabel");
        public static string HistoSpatialAssocLabel => GetResourceString("HistoSpatialAssocLabel");
        public static string HistoChangeInSuitLabel => GetResourceString("HistoChangeInSuitLabel");
        public static string HistoRegionOverlapLabel => GetResourceString("HistoRegionOverlapLabel");
        /// <summary>
        /// These are the axis titles and the legend label of the change in suitability chart.
        /// </summary>
        public static string ChangeInSuitXAxisTitle => GetResourceString("ChangeInSuitXAxisTitle");
        public static string ChangeInSuitYAxisTitle => GetResourceString("ChangeInSuitYAxisTitle");
        public static string ChangeInSuitLegendLabel => GetResourceString("ChangeInSuitLegendLabel");
        /// <summary>
        /// These are the axis titles of the region overlap chart.
        /// </summary>
        public static string RegionOverlapXAxisTitle => GetResourceString("RegionOverlapXAxisTitle");
        public static string RegionOverlapYAxisTitle => GetResourceString("RegionOverlapYAxisTitle");
        /// <summary>
        /// These are the region overlap chart's headers, one each for model 1 only, model 2 only,
        /// and both models.
        /// </summary>
        public static string RegionOverlapModel1OnlyHdr => GetResourceString("RegionOverlapModel1OnlyHdr");
        public static string RegionOverlapModel2OnlyHdr => GetResourceString("RegionOverlapModel2OnlyHdr");
        public static string RegionOverlapModel1And2Hdr => GetResourceString("RegionOverlapModel1And2Hdr");
    }
}
