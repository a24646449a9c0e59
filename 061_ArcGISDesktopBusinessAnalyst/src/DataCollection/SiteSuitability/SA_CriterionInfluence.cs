namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Enums
{
  /// <summary>
  /// How a suitability criterion's values count towards a site's score (the engine's criterion
  /// influence, its members and values as the service contract gives them).
  /// </summary>
  public enum SA_CriterionInfluence
  {
    PositiveInfluence = 0,
    InverseInfluence = 1,
    UndefinedInfluence = 2
  }
}
