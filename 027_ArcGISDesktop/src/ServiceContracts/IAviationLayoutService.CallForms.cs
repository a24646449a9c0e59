namespace ArcGIS.Desktop.Layouts.Ribbon
{
  /// <summary>
  /// The aviation layout service's queries in the shorter form the terrain obstacle profile button
  /// calls them: the centerline is read as a plain, uncurved line without path IDs, and no primary
  /// surface specification is given.
  /// </summary>
  internal static class AviationLayoutServiceCallForms
  {
    internal static string[] GetRunwayCenterlineValues(this ServiceContracts.IAviationLayoutService service, int repositoryID, string layoutPath,
      string mapFrameName, string layerPath, string runwayFieldName, string descriptionFieldName) =>
      service.GetRunwayCenterlineValues(repositoryID, layoutPath, mapFrameName, layerPath, runwayFieldName, descriptionFieldName, false, false);

    internal static string[] GetSpecificationValues(this ServiceContracts.IAviationLayoutService service, int repositoryID, string layoutPath,
      string mapFrameName, string layerPath, string runwayCenterline, string runwayFieldName, string descriptionFieldName, string descriptionQueryFieldName) =>
      service.GetSpecificationValues(repositoryID, layoutPath, mapFrameName, layerPath, runwayCenterline, runwayFieldName, descriptionFieldName,
        descriptionQueryFieldName, false, false);

    internal static string[] GetPointObstacleSources(this ServiceContracts.IAviationLayoutService service, int repositoryID, string layoutPath,
      string mapFrameName, string layerPath, string runwayCenterline, string primarySpec, string secondarySpec, string runwayFieldName,
      string descriptionFieldName, bool bPoint) =>
      service.GetPointObstacleSources(repositoryID, layoutPath, mapFrameName, layerPath, runwayCenterline, primarySpec, secondarySpec, null,
        runwayFieldName, descriptionFieldName, bPoint, false, false);
  }
}
