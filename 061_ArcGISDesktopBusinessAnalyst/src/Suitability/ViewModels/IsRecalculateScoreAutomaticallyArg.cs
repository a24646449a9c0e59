namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels
{
  /// <summary>Tells that the pane's automatic score recalculation was switched on or off.</summary>
  internal delegate void IsRecalculateScoreAutomaticallyArg(SiteSuitabilityViewModel sender);
}
