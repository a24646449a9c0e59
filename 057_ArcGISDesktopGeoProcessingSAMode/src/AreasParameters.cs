namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The restricted areas' parameters, whose names SAModelsUtil's pieces import statically.
  /// </summary>
  internal static class AreasParameters
  {
    /// <summary>
    /// A restricted areas query row, as the model file keeps it (its "RestrictedQueries" and
    /// "RestrictedAppliedQueries" arrays are read back into these rows): a query row of the same kind
    /// as the validate query tab's (its layer, field, operator, value and conjunction).
    /// </summary>
    internal class RestrictedItemsQueryClause : ValidateSuitabilityQueryViewModel.ValidateSuitabilityQueryClause
    {
    }
  }
}
