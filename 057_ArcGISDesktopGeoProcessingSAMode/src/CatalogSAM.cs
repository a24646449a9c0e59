namespace ArcGIS.Desktop.Internal.GeoProcessing.SAModels
{
  /// <summary>
  /// The catalog's names for the suitability modeler's items: a container file of suitability models (.sam) or of
  /// comparison models (.sac), and the models listed inside one. The project keeps the containers under TypeID
  /// (the key of their project container); the module takes a selected container as one that may be cut, copied
  /// or deleted by its type ID.
  /// </summary>
  internal static class CatalogSAM
  {
    internal const string TypeID = "SAM";

    internal const string ContainerId = "samodels";
    internal const string ComparisonContainerId = "sa_comparison_models";

    internal const string ModelTypeId = "samodel";
    internal const string ComparisonTypeId = "sa_comparison_model";

    internal const string ModelExtension = ".sam";
    internal const string ComparisonExtension = ".sac";
  }
}
