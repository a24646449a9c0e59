namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>The inspect models' constants, which SACompareUtil.SaveComparisonResult.cs imports (using static) and of which it reads none.</summary>
    internal static class InspectModelsConstants
    {
    }
}
