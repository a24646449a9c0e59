namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>The inspect models' constants, which SACompareUtil.2.cs imports (using static) and of which it reads none.</summary>
    internal static class InspectModelsConstants
    {
    }
}
