namespace ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources
{
    internal partial class SaModelsResources
    {
        /// <summary>The name of the submodels' suitability layer, which a model made from submodels replaces.</summary>
        public static string SubmodelSuitability => GetResourceString("SubmodelSuitability");
    }
}
