namespace ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources
{
    internal partial class SaModelsResources
    {
        /// <summary>The question asked before the comparison's run statistics are changed (and run again).</summary>
        public static string AlterStatsWarn => GetResourceString("AlterStatsWarn");

        /// <summary>The progress message while a comparison model is saved.</summary>
        public static string SavingComparisonModelMsg => GetResourceString("SavingComparisonModelMsg");
    }
}
