namespace ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources
{
    internal partial class SaModelsResources
    {
        /// <summary>The message shown when a comparison model cannot be removed from its container.</summary>
        public static string DeleteSAComparisonModelFailed => GetResourceString("DeleteSAComparisonModelFailed");
    }
}
